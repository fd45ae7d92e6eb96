/*
 * Drives an XBee module through a serial port base class and tracks the module's operation mode,
 * identity, network node list and transmit settings. Each constructor subscribes the same seven
 * handlers. When the port opens, DetectingOperationMode tries API mode first and falls back to
 * transparent command mode. It then reads the firmware version and serial number and calls
 * RefreshNetwork to fill the node list. The private XDM event handlers pass packets, samples, node
 * identifications and route records on to the matching user handler fields, some of them filtered
 * by the sender's IEEE address. The frame helpers build and check API frames: a start delimiter, a
 * two-byte length, the frame data and a checksum chosen so that the data bytes plus the checksum
 * sum to 0xFF.
 */
using System;
using System.Text;

namespace Fentetor.ZigBee {
	public partial class XBeeDeviceManager : XBeeSerialPort {

		#region Constants

		/// <summary>
		/// GetFrame writes this byte at index 0 of every frame it builds. The checksum routines
		/// skip it by starting at index 3.
		/// </summary>
		private const byte StartDelimiter = 0x7E;					// Start delimiter used in API operation mode.
		private const byte NoAck = 0x00;							// Byte used as there is no acknowledgment.
		private const byte CR = 0x0D;								// Carriage return.
		/// <summary>
		/// Zero is a valid Timeout value, because the setter rejects only negative values.
		/// </summary>
		public const int InfiniteTimeout = 0;						// The method will never timeout.

		#endregion

		#region Private variables

		/// <summary>
		/// Written through XDMDestAddr, which also updates XDMDestNwkAddr, so the two addresses
		/// stay a matching pair.
		/// </summary>
		internal ulong XDMDestIEEEAddr;
		private byte XDMBroadcastRadius;
		/// <summary>
		/// The shown code only ever sets this to the Multicast_Packet value or to 0x00, through
		/// MulticastTransmissionEnable.
		/// </summary>
		private byte XDMTxOptions;
		private bool XDMRemoteATCmdEnable;
		private bool XDMExplicitAddressingEnable;
		private bool XDMAPIOptions;
		/// <summary>
		/// The module's own serial number, read in DetectingOperationMode. The receive, IO sample
		/// and route record handlers compare sender addresses against it.
		/// </summary>
		private ulong XDMIEEEAddress;
		private FrameIdModeEnum XDMFrameIdMode;

		private byte[]	XBeeRspFrame;
		private bool	WaitXBeeRsp;

		/// <summary>
		/// Null until a RefreshNetwork call completes its discovery; after that, each call replaces
		/// the whole array. XDMDestAddr searches it to resolve extended addresses.
		/// </summary>
		private Node[] NetworkNodes;
		private bool XDMLoopback;
		private bool XDMUploading;

		private XDMModemStatusEventHandler XDMModemStatusHandler;
		private XDMReceivePacketEventHandler XDMReceivePacketHandler;
		private XDMIOSampleEventHandler XDMIOSampleHandler;
		private XDMSensorSampleEventHandler XDMSensorSampleHandler;
		private XDMNodeIdentificationEventHandler XDMNodeIdentificationHandler;
		private XDMRouteRecordEventHandler XDMRouteRecordHandler;
		/// <summary>
		/// User handlers. The private XDM handlers below call these only when they are non-null.
		/// </summary>
		private ModemStatusEventHandler ModemStatusHandler;
		private ReceivePacketEventHandler ReceivePacketHandler;
		private IOSampleEventHandler IOSampleHandler;
		private NodeIdentificationEventHandler NodeIdentificationHandler;
		private RouteRecordEventHandler RouteRecordHandler;

		#endregion

		#region Private constants

		private const byte NULL = 0x00;
		private const byte SOH = 0x01;
		private const byte EOT = 0x04;
		private const byte ACK = 0x06;
		private const byte NAK = 0x15;
		private const byte CAN = 0x18;
		private const byte C = 0x43;	// Capital "C".

		private const byte Padding = 0xFF;

		#endregion

		#region Private variables with default values

		private int XDMTimeout = 1000;
		/// <summary>
		/// The default 0xFFFE is the same value the XDMDestAddr setter assigns for the broadcast
		/// address.
		/// </summary>
		private ushort XDMDestNwkAddr = 0xFFFE;
		internal byte XDMSourceEP = 0xE8;
		internal byte XDMDestEP = 0xE8;
		internal ushort XDMClusterId = 0x0011;
		internal ushort XDMProfileId = 0xC105;
		/// <summary>
		/// 0x02 agrees with the default XDMApplyChangesEnable of true. The ApplyChangesEnable
		/// setter switches this byte between 2 and 0.
		/// </summary>
		private byte XDMRemoteATCmdOptions = 0x02;
		private bool XDMApplyChangesEnable = true;

		internal FirmwareEnum XDMFirmware = FirmwareEnum.ZB;
		/// <summary>
		/// Starting at 0xFF means the first NewFrameIdentifier call in Autoincrement mode wraps to
		/// 0x00 and then increments, returning 1.
		/// </summary>
		private byte XDMFrameId = 0xFF;
		private System.Random XDMRandom = new Random();
		private System.Text.Encoding XDMEncoding = System.Text.Encoding.ASCII;
		private HelperMethods XDMHelperMethods = new HelperMethods();

		#endregion
		//--------------------------------------------------------------------------------
		#region Constructors

		public XBeeDeviceManager(string XBeePortName)
			: base(XBeePortName) {
				// DetectingOperationMode runs whenever the base raises XBeeSerialPortOpen. The
				// other constructors repeat these same seven subscriptions, so any change here has
				// to be made in all three.
				XBeeSerialPortOpen += new XBeeSerialPort.XBeeSerialPortOpenEventHandler(DetectingOperationMode);
				XBeeFrameReceived += new XBeeSerialPort.XBeeFrameReceivedEventHandler(XBeeReceiveFrame);
				XDMModemStatus += new XDMModemStatusEventHandler(XBeeDeviceManagerModemStatus);
				XDMReceivePacket += new XDMReceivePacketEventHandler(XBeeDeviceManagerReceivePacket);
				XDMIOSample += new XDMIOSampleEventHandler(XBeeDeviceManagerIOSample);
				XDMNodeIdentification += new XDMNodeIdentificationEventHandler(XBeeDeviceManagerNodeIdentification);
				XDMRouteRecord += new XDMRouteRecordEventHandler(XBeeDeviceManagerRouteRecord);
		}

		public XBeeDeviceManager(string XBeePortName, XBeeSerialPort.BaudRateEnum XBeeBaudRate)
			: base(XBeePortName, XBeeBaudRate) {
				XBeeSerialPortOpen += new XBeeSerialPort.XBeeSerialPortOpenEventHandler(DetectingOperationMode);
				XBeeFrameReceived += new XBeeSerialPort.XBeeFrameReceivedEventHandler(XBeeReceiveFrame);
				XDMModemStatus += new XDMModemStatusEventHandler(XBeeDeviceManagerModemStatus);
				XDMReceivePacket += new XDMReceivePacketEventHandler(XBeeDeviceManagerReceivePacket);
				XDMIOSample += new XDMIOSampleEventHandler(XBeeDeviceManagerIOSample);
				XDMNodeIdentification += new XDMNodeIdentificationEventHandler(XBeeDeviceManagerNodeIdentification);
				XDMRouteRecord += new XDMRouteRecordEventHandler(XBeeDeviceManagerRouteRecord);
		}

		public XBeeDeviceManager(string XBeePortName, XBeeSerialPort.BaudRateEnum XBeeBaudRate, XBeeSerialPort.ParityEnum XBeeParity)
			: base(XBeePortName, XBeeBaudRate, XBeeParity) {
				XBeeSerialPortOpen += new XBeeSerialPort.XBeeSerialPortOpenEventHandler(DetectingOperationMode);
				XBeeFrameReceived += new XBeeSerialPort.XBeeFrameReceivedEventHandler(XBeeReceiveFrame);
				XDMModemStatus += new XDMModemStatusEventHandler(XBeeDeviceManagerModemStatus);
				XDMReceivePacket += new XDMReceivePacketEventHandler(XBeeDeviceManagerReceivePacket);
				XDMIOSample += new XDMIOSampleEventHandler(XBeeDeviceManagerIOSample);
				XDMNodeIdentification += new XDMNodeIdentificationEventHandler(XBeeDeviceManagerNodeIdentification);
				XDMRouteRecord += new XDMRouteRecordEventHandler(XBeeDeviceManagerRouteRecord);
		}

		#endregion
		//--------------------------------------------------------------------------------
		#region Properties

		public int Timeout {
			get {
				return XDMTimeout;
			}
			set {
				// Negative values throw and leave the current timeout unchanged. Zero is accepted
				// and equals InfiniteTimeout.
				if (value < 0) {
					throw new ArgumentOutOfRangeException("Timeout", "Timeout. The timeout value is less than zero.");
				} else {
					XDMTimeout = value;
				}
			}
		}

		public FrameIdModeEnum FrameIdentifierMode {
			get {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("FrameIdentifierMode. This property is only supported in API operation mode.");
				} else {
					return XDMFrameIdMode;
				}
			}
			set {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("FrameIdentifierMode. This property is only supported in API operation mode.");
				} else {
					if (Enum.IsDefined(typeof(FrameIdModeEnum), value)) {
						XDMFrameIdMode = value;
						// Entering Autoincrement or Random mode seeds a new identifier.
						// Random.Next has an exclusive upper bound, so the seed is in 1..255 and
						// never 0. Constant mode keeps the current identifier.
						if (value != FrameIdModeEnum.Constant) {
							XDMFrameId = (byte)XDMRandom.Next(1, 256);
						}
					} else {
						throw new ArgumentOutOfRangeException("FrameIdentifierMode", "Value is out of legal range.");
					}
				}
			}
		}

		public byte FrameIdentifier {
			get {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("FrameIdentifier. This property is only supported in API operation mode.");
				} else {
					return XDMFrameId;
				}
			}
			set {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("FrameIdentifier. This property is only supported in API operation mode.");
				} else {
					// In the other modes NewFrameIdentifier generates the identifier, so a manual
					// value is only accepted in Constant mode.
					if (XDMFrameIdMode == FrameIdModeEnum.Constant) {
						XDMFrameId = value;
					} else {
						throw new InvalidOperationException("FrameIdentifier. The specified operation is only available with constant frame ID mode.");
					}
				}
			}
		}

		internal ulong XDMDestAddr {
			get {
				return XDMDestIEEEAddr;
			}
			set {
				// The coordinator and broadcast addresses map straight to their network addresses
				// without a node lookup.
				if (value == 0x0000000000000000) {	// Coordinator.
					XDMDestNwkAddr = 0x0000;
					XDMDestIEEEAddr = value;
				} else {
					if (value == 0x000000000000FFFF) {	// Broadcast.
						XDMDestNwkAddr = 0xFFFE;
						XDMDestIEEEAddr = value;
					} else {
						// Any address other than the coordinator or broadcast address is resolved
						// by a linear search for its network address.
						bool Found = false;

						// Any other address must appear in the last discovered node list; before
						// a discovery has succeeded there is none, and no address is found.
						foreach (Node Node in NetworkNodes ?? new Node[0]) {
							if (Node.IEEEAddress == value) {
								XDMDestNwkAddr = Node.NetworkAddress;
								Found = true;
								break;	// Quit loop.
							}
						}

						if (Found == false) {
							// The exception is thrown before either field is written, so both
							// destination addresses keep their previous values.
							throw new Exception("The device have an invalid extended address.");
						}

						XDMDestIEEEAddr = value;
					}
				}
			}
		}

		internal bool RemoteATCmdEnable {
			get {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("RemoteATCommandEnable. This property is only supported in API operation mode.");
				} else {
					return XDMRemoteATCmdEnable;
				}
			}
			set {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("RemoteATCommandEnable. This property is only supported in API operation mode.");
				} else {
					XDMRemoteATCmdEnable = value;
				}
			}
		}

		public bool ExplicitAddressingEnable {
			get {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("ExplicitAddressingEnable. This property is only supported in API operation mode.");
				} else {
					return XDMExplicitAddressingEnable;
				}
			}
			set {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("ExplicitAddressingEnable. This property is only supported in API operation mode.");
				} else {
					XDMExplicitAddressingEnable = value;
				}
			}
		}

		public bool ApplyChangesEnable {
			get {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("ApplyChangesEnable. This property is only supported in API operation mode.");
				} else {
					return XDMApplyChangesEnable;
				}
			}
			set {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("ApplyChangesEnable. This property is only supported in API operation mode.");
				} else {
					XDMApplyChangesEnable = value;

					if (XDMApplyChangesEnable == true) {
						// The remote AT command option byte follows this flag: true gives 2, false
						// gives 0.
						XDMRemoteATCmdOptions = 2;
					} else {
						XDMRemoteATCmdOptions = 0;
					}
				}
			}
		}

		public byte BroadcastRadius {
			get {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("BroadcastRadius. This property is only supported in API operation mode.");
				} else {
					return XDMBroadcastRadius;
				}
			}
			set {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("BroadcastRadius. This property is only supported in API operation mode.");
				} else {
					XDMBroadcastRadius = value;
				}
			}
		}

		public bool MulticastTransmissionEnable {
			get {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("MulticastTransmissionEnable. This property is only supported in API operation mode.");
				} else {
					// Reports true only when the options byte equals the Multicast_Packet value
					// exactly.
					if (XDMTxOptions == (byte)TransmitOptionsEnum.Multicast_Packet) {
						return true;
					} else {
						return false;
					}
				}
			}
			set {
				if (OperationMode == OperationModeEnum.Transparent) {
					throw new NotSupportedException("MulticastTransmissionEnable. This property is only supported in API operation mode.");
				} else {
					if (value == true) {
						XDMTxOptions = (byte)TransmitOptionsEnum.Multicast_Packet;
					} else {
						XDMTxOptions = 0x00;
					}
				}
			}
		}

		public Node[] Network {
			get {
				// Returns the stored array itself, not a copy. It is null before the first
				// successful discovery.
				return NetworkNodes;
			}
		}

		#endregion
		//--------------------------------------------------------------------------------
		#region Event handlers

		#region Modem status event handler

		/// <summary>
		/// Modem status.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		/// <param name="Status">Status.</param>
		private void XBeeDeviceManagerModemStatus(XBeeDeviceManager Sender, Fentetor.ZigBee.ModemStatusEnum Status) {
			// Forwards the status unchanged, with this instance as the sender.
			if (ModemStatusHandler != null) {
				ModemStatusHandler(this, Status);
			}
		}

		#endregion

		#region Receive packet event handler

		private void XBeeDeviceManagerReceivePacket(XBeeDeviceManager Sender, ulong? IEEEAddress, ushort? NwkAddress, byte? SourceEndPoint, byte? DestinationEndPoint, ushort? ClusterID, ushort? ProfileID, ReceiveOptionsEnum? Options, byte[] ReceivedData) {
			// Packets from this module's own address are treated as echoes and not passed on.
			// Transparent mode gives no sender address, so its data is passed on.
			if (ReceivePacketHandler != null) {
				// Not an echo reception.
				if (XDMIEEEAddress != IEEEAddress) {
					ReceivePacketHandler(this, ReceivedData);
				}
			}
		}

		#endregion

		#region IO sample event handler

		private void XBeeDeviceManagerIOSample(XBeeDeviceManager Sender, ulong IEEEAddress, ushort NwkAddress, ReceiveOptionsEnum Options, byte NumberOfSamples, ushort? DigitalMask, byte? AnalogMask, ushort? DigitalSamples, ushort[] AnalogSamples) {
			// Unlike received packets, samples are forwarded only when the sender address equals
			// this module's own address. The network address is dropped.
			if ((IOSampleHandler != null) && (XDMIEEEAddress == IEEEAddress)) {
				IOSampleHandler(this, Options, NumberOfSamples, DigitalMask, AnalogMask, DigitalSamples, AnalogSamples);
			}
		}

		#endregion

		#region Node identification event handler

		private void XBeeDeviceManagerNodeIdentification(XBeeDeviceManager Sender, ReceiveOptionsEnum Options, ulong IEEEAddress, ushort NwkAddress, string NodeIdentifier, ushort Parent, NodeTypeEnum DeviceType, SourceEventEnum SourceEvent, ushort ProfileID, ushort ManufacturerID, uint? DeviceTypeID) {
			if (NodeIdentificationHandler != null) {
				// Forwards every field unchanged and does no address filtering.
				NodeIdentificationHandler(this, Options, IEEEAddress, NwkAddress, NodeIdentifier, Parent, DeviceType, SourceEvent, ProfileID, ManufacturerID, DeviceTypeID);
			}
		}

		#endregion

		#region Route record event handler

		private void XBeeDeviceManagerRouteRecord(XBeeDeviceManager Sender, ulong IEEEAddress, ushort NwkAddress, ReceiveOptionsEnum Options, byte NumberAddresses, ushort[] Addresses) {
			if (RouteRecordHandler != null) {
				// Like the IO sample handler, this forwards only records whose address equals the
				// module's own address. The network address is dropped.
				if (XDMIEEEAddress == IEEEAddress) {
					RouteRecordHandler(this, Options, NumberAddresses, Addresses);
				}
			}
		}

		#endregion

		#endregion
		//--------------------------------------------------------------------------------
		#region Private methods

		/// <summary>
		/// Detects operation mode.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		private void DetectingOperationMode(XBeeSerialPort Sender) {
			// Any exception from the API probes falls through to the transparent attempt. If that
			// attempt throws, or EnterCommandMode returns false, a generic exception replaces the
			// original one.
			try {
				// Trying to communicate with XBee device in API operation mode.
				OperationMode = OperationModeEnum.API;

				APIMode();	//  Checking API mode.
				APIOptions();	// Checking API options.
			} catch {
				// Trying to communicate with XBee device in transparent operation mode.
				try {
					OperationMode = OperationModeEnum.Transparent;

					if (EnterCommandMode() == false) {
						throw new Exception("Unable to communicate with XBee device manager.");
					}
				} catch {
					throw new Exception("Unable to communicate with XBee device manager.");
				}
			}

			try {
				// The mask keeps only the top four bits of the version word. For example, 0x21A7
				// becomes 0x2000 before the cast to FirmwareEnum.
				XDMFirmware = (FirmwareEnum)(FirmwareVersion() & 0xF000);
				// Must be read before any handler filtering by XDMIEEEAddress can match this
				// module's own address.
				XDMIEEEAddress = SerialNumber();

				// Downloads the XBee network.
				RefreshNetwork();
			} catch {
				throw new Exception("Unable to communicate with XBee device manager.");
			}
		}

		/// <summary>
		/// Downloads the XBee network.
		/// </summary>
		public void RefreshNetwork() {
			// Sets option bit 0x02 for the duration of the discovery, then restores it. For
			// example, options 0x01 are written as 0x03, discovery runs, and 0x01 is written back.
			// Options that already have the bit, such as 0x03, are never rewritten. If discovery
			// throws, the restore step is skipped and the bit stays set.
			try {
				// Saves the network discovery options.
				byte NDOptions = NetworkDiscoveryOptions();

				// If option bit 0x02 is not set...
				if ((NDOptions & 0x02) != 0x02) {
					// ... sets it.
					NetworkDiscoveryOptions((byte)(NDOptions | 0x02));
				}

				// Downloads the XBee network.
				Node[] Nodes = NodeDiscover();

				// The node list is replaced only after discovery returns, so a failed discovery
				// keeps the previous list.
				NetworkNodes = Nodes;

				// If option bit 0x02 was not set...
				if ((NDOptions & 0x02) != 0x02) {
					// ... restores the network discovery options.
					NetworkDiscoveryOptions(NDOptions);
				}
			} catch {
				// Every failure, including failures from the option reads and writes, is rethrown
				// as this generic exception and the inner exception is discarded.
				throw new Exception("RefreshNetwork. Error.");
			}
		}

		/// <summary>
		/// Calculates a new frame identifier.
		/// </summary>
		/// <returns>The new frame identifier.</returns>
		private byte NewFrameIdentifier() {
			// Autoincrement gives the sequence 254, 255, 1, 2 and skips 0. Random draws from
			// 1..255. Constant returns the stored identifier unchanged.
			if (XDMFrameIdMode == FrameIdModeEnum.Autoincrement) {
				if (XDMFrameId == 0xFF) {
					XDMFrameId = 0x00;	// 0x00 does not generate a response frame.
				}

				XDMFrameId++;
			} else if (XDMFrameIdMode == FrameIdModeEnum.Random) {
				XDMFrameId = (byte)XDMRandom.Next(1, 256);
			}

			return XDMFrameId;
		}

		/// <summary>
		/// Frame structure.
		/// </summary>
		private byte[] GetFrame(byte[] FrameData) {
			// The length field is big-endian. For 300 data bytes, index 1 is 1 and index 2 is 44,
			// and the whole frame is 304 bytes long.
			if (FrameData == null) {
				throw new ArgumentNullException("FrameData", "GetFrame. FrameData is a null reference.");
			} else if (FrameData.Length == 0) {
				throw new ArgumentException("GetFrame. FrameData cannot be empty.");
			} else {
				// Start delimiter byte + MSB length byte + LSB length byte + Frame data bytes + Checksum byte.
				byte[] Frame = new byte[3 + FrameData.Length + 1];

				Frame[0] = StartDelimiter;	// Start delimiter byte.
				Frame[1] = (byte)(FrameData.Length / 256);	// MSB length byte.
				Frame[2] = (byte)(FrameData.Length % 256);	// LSB length byte.
				Array.Copy(FrameData, 0, Frame, 3, FrameData.Length);	// Frame type byte + Frame data bytes.
				// Must run after Array.Copy, because CalculateChecksum sums indices 3 through
				// Length-2, which are exactly the copied data bytes. The checksum slot itself is
				// never read.
				Frame[Frame.Length - 1] = CalculateChecksum(Frame);	// Checksum byte.

				return Frame;
			}
		}

		/// <summary>
		/// Frame data.
		/// </summary>
		private byte[] GetFrameData(byte[] Frame) {
			// Reverses GetFrame by dropping the three header bytes and the trailing checksum. A
			// frame shorter than four bytes makes the size negative, and the allocation then
			// throws.
			if (Frame == null) {
				throw new ArgumentNullException("Frame", "GetFrameData. Frame is a null reference.");
			} else if (Frame.Length == 0) {
				throw new ArgumentException("GetFrameData. Frame cannot be empty.");
			} else {
				// Frame type byte + Frame data bytes = Frame - (Start delimiter byte + MSB length byte + LSB length byte) - Checksum byte.
				byte[] FrameData = new byte[Frame.Length - 3 - 1];

				Array.Copy(Frame, 3, FrameData, 0, FrameData.Length);	// Frame type byte + Frame data bytes.

				return FrameData;
			}
		}

		/// <summary>
		/// Get fram checksum.
		/// </summary>
		private byte CalculateChecksum(byte[] Frame) {
			if (Frame == null) {
				throw new ArgumentNullException("Frame", "CalculateChecksum. Frame is a null reference.");
			} else if (Frame.Length == 0) {
				throw new ArgumentException("CalculateChecksum. Frame cannot be empty.");
			} else if (Frame.Length < 4) {
				throw new ArgumentException("CalculateChecksum. Frame length must be 4 or more.");
			} else {
				// The byte cast makes the sum wrap modulo 256. For example, the data bytes 0x08,
				// 0x01, 0x4E, 0x44 sum to 0x9B, giving a checksum of 0xFF - 0x9B = 0x64.
				byte Sum = 0;

				// Frame type byte + Frame data bytes.
				// MSB length byte + LSB length byte -> not used in checksum.
				for (int i = 3; i < Frame.Length - 1; i++) {
					Sum = (byte)(Sum + Frame[i]);
				}

				return (byte)(0xFF - Sum);
			}
		}

		/// <summary>
		/// Verifies a API frame with his checksum included.
		/// </summary>
		/// <param name="Frame">API frame with his checksum included.</param>
		/// <exception cref="System.ArgumentNullException">Exception if Frame parameter is null.</exception>
		/// <exception cref="System.ArgumentException">Exception if Frame length is too short.</exception>
		private bool VerifyChecksum(byte[] Frame) {
			if (Frame == null) {
				throw new ArgumentNullException("Frame", "VerifyChecksum. Frame is a null reference.");
			} else if (Frame.Length == 0) {
				throw new ArgumentException("VerifyChecksum. Frame cannot be empty.");
			} else if (Frame.Length < 3) {
				throw new ArgumentException("VerifyChecksum. Frame length must be 3 or more.");
			} else {
				// Unlike CalculateChecksum, the loop includes the last byte. Continuing the
				// example above, 0x9B plus the checksum 0x64 gives 0xFF, so the method returns
				// true. A three-byte frame passes the length check but sums nothing, so it returns
				// false.
				byte Sum = 0;

				// Frame type byte + Frame data bytes + Checksum byte.
				// Start delimiter byte + MSB length byte + LSB length byte -> not used in checksum.
				for (int i = 3; i < Frame.Length; i++) {
					Sum = (byte)(Sum + Frame[i]);
				}

				if (Sum == 0xFF) {
					return true;
				} else {
					return false;
				}
			}
		}

		#endregion
	}
}
