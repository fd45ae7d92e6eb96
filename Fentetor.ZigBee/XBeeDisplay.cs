using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Fentetor.ZigBee
{
	/// <summary>
	/// Defines the class types of XBee Display Device.
	/// </summary>
	/// <remarks>
	/// <para>The functionalities your RF Xbee Display LCD module supports vary depending 
	/// on the firmware ran on the device. Refer to the latest device firmware
	/// specification for a complete listing of commands and responses supported
	/// by this device.</para>
	/// </remarks>
	public class XBeeDisplay : XBeeDevice
	{
		/// <summary>
		/// API frame types for RF Xbee Display LCD Device.
		/// </summary>
		private enum FrameTypeEnum : byte
		{ 
			Fw_Req = 0x01,
			Fw_Rsp = 0x02,
			Reset = 0x03,
			Status_Req = 0x04,
			Status_Rsp = 0x05,
			Set_Clear = 0x06,
			Leds_Req = 0x07,
			Leds_Rsp = 0x08,
			Leds_Set = 0x09,
			Switches_Req = 0x0A,
			Switches_Rsp = 0x0B,
			Backlight_Set = 0x0C,
			Power_Mode = 0x0D,
			Invert_Set = 0x0E,
			Cursor_Go_To = 0x0F,
			Display_Set = 0x10,
			Write_Tile = 0x12,
			Wriye_Tile_XY = 0x13,
			Contrast_Req = 0x16,
			Contrast_Rsp = 0x17,
			Contrast_Set = 0x18,
		}

		/// <summary>
		/// API status bit, from Fw_Rsp and Status_Rsp in RF Xbee Display LCD Device.
		/// </summary>
		private enum StatusBitsEnum : byte
		{
			Pow_Con_Ena = 0x01,
			Batt_Low = 0x02,
			Disp_Inv = 0x04,
			Back_On = 0x08,
			Disp_On = 0x10,
			Watc_Exp = 0x40,
			Last_Cmd_Err = 0x80,
		}

		private const int LargeWidth = 128; // Screen Width, pixels (from positions 0 to 127.)
		private const int LargeHeight = 64; // Screen Height, pixels (from positions 0 to 63.)

		private XBeeDeviceManager XDXBeeDeviceManager; // XBee Device manager.
		private ulong XDIEEEAddress; // XBee Device IEEE address.
		private bool WaitDisplayRsp; // Flag for the state of response.
		private int XDTimeout = 1000; // Time in milliseconds to wait Display response. Default 1000 ms.
		private byte[] DisplayFrame; // Response frame from last API command.

		/// <summary>
		/// Response request type for RF Xbee Display LCD module device.
		/// </summary>
		/// <remarks>
		/// Use the <see cref="XBeeDisplay.StatusResponseRequest"/> property to get or set 
		/// the status response type.
		/// </remarks>
		public enum StatusReqEnum : byte
		{
			///<summary>
			/// No response requested.
			///</summary>
			No_Status_Rsp_Req = 0x00,
			///<summary>
			/// Status response requested.
			///</summary>
			Status_Rsp_Req = 0x80,
		}

		/// <summary>
		/// This value is used to select to Color code.
		/// </summary>
		public enum ColorEnum
		{
			///<summary>
			/// Black color.
			///</summary>
			Black = 0,
			///<summary>
			/// White color.
			///</summary>
			White = 1,
		}

		/// <summary>
		/// This value is used to Alingment Info Bmp.
		/// </summary>
		public enum AlingmentEnum
		{
			///<summary>
			/// Enumeration value for left alignment.
			///</summary>
			Left = 0,
			///<summary>
			/// Enumeration value for center alignment.
			///</summary>
			Center = 1,
			///<summary>
			/// Enumeration value for right alignment.
			///</summary>
			Right = 2,
			///<summary>
			/// adjust the content to left and upper alignment.
			///</summary>
			Top_Left = 3,
			///<summary>
			/// adjust the content to center and upper alignment.
			///</summary>
			Top_Center = 4,
			///<summary>
			/// adjust the content to right and upper alignment.
			///</summary>
			Top_Right = 5,
			///<summary>
			/// adjust the content to left and bottom alignment.
			///</summary>
			Bottom_Left = 6,
			///<summary>
			/// adjust the content to center and bottom alignment.
			///</summary>
			Bottom_Center = 7,
			///<summary>
			/// adjust the content to right and bottom alignment.
			///</summary>
			Bottom_Right = 8,
		}

		/// <summary>
		/// This value is to select the screen area for invert.
		/// </summary>
		public enum AreaEnum
		{
			///<summary>
			/// Select the left half screen.
			///</summary>
			Half_Left = 0,
			///<summary>
			/// Select the right half screen.
			///</summary>
			Half_Right = 1,
			///<summary>
			/// Select the up half screen.
			///</summary>
			Half_Up = 2,
			///<summary>
			/// Select the bottom half screen.
			///</summary>
			Half_Bottom = 3,
			///<summary>
			/// Select the left upper quarter screen.
			///</summary>
			Top_Left = 4,
			///<summary>
			/// Select the right upper quarter screen.
			///</summary>
			Top_Right = 5,
			///<summary>
			/// Select the left bottom quarter screen.
			///</summary>
			Bottom_Left = 6,
			///<summary>
			/// Select the right bottom quarter screen.
			///</summary>
			Bottom_Right = 7,
			///<summary>
			/// Select all screen.
			///</summary>
			All = 8,
		}

		/// <summary>
		/// XBee Display constructor for the class <see cref="XBeeDisplay"/>.
		/// </summary>
		/// <param name="DeviceManager">XBee Device CoordinatorManager.</param>
		/// <param name="IEEEAddress">RF sensor device address.</param>
		public XBeeDisplay(XBeeDeviceManager DeviceManager, ulong IEEEAddress) : base(DeviceManager, IEEEAddress)
		{
			// Initialize XBee attributes.
			XDXBeeDeviceManager = DeviceManager;
			XDIEEEAddress = IEEEAddress;

			// Call the event manager for Data Indicator.
			this.ReceivePacket += new XBeeDevice.ReceivePacketEventHandler(XBeeDisplayReceivePacket); 
		}

		/// <summary>
		/// Time in milliseconds to wait Response From Display. Default 1000 ms.
		/// </summary>
		public int Timeout
		{
			get
			{
				return XDTimeout;
			}
			set
			{
				// 0 is accepted and makes APIDisplay wait for a reply with no limit.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("Timeout", "The timeout value should be more than zero.");
				}
				else
				{
					XDTimeout = value;
				}
			}
		}
		
		/// <summary>
		/// Get the Display Screen.
		/// </summary>
		public Bitmap DisplayScreen
		{
			get
			{
				// Returns a copy, so callers cannot change the buffer behind RefreshDisplay's
				// back.
				return new Bitmap(FrameBuffer);
			}
		}

		private StatusReqEnum XDStatusReq;
		/// <summary>
		/// Get or Set the Response Request Type.
		/// </summary>
		/// <value>
		/// [True]: For Response Requested. <br />
		/// [False]: For No Response Requested.
		/// </value>
		public StatusReqEnum StatusResponseRequest
		{
			get
			{
				return XDStatusReq;
			}
			set
			{
				if (Enum.IsDefined(typeof(StatusReqEnum), value))
				{
					XDStatusReq = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException("StatusResponseRequest", "StatusResponseRequest value was out of legal range.");
				}
			}
		}

		/// <summary>
		/// Display API General Frame.
		/// </summary>
		/// <param name="StatusReq">
		/// Response request type for RF Xbee Display LCD module device: <br />
		/// [True]: For Response Requested. <br />
		/// [False]: For No Response Requested.</param>
		/// <param name="CommandId">Identifier for the command.</param>
		/// <param name="Parameter">Data field.</param>
		/// <returns>Array with response frame.
		/// <list type="bullet">
		/// <listheader>
		/// <item>	<description> Returns: </description></item>
		/// </listheader>
		/// <item>	<description> Response :</description></item>
		/// </list>
		/// </returns>
		private byte[] APIDisplay(StatusReqEnum StatusReq, FrameTypeEnum CommandId, byte[] Parameter)
		{
			// Save coordinator transmit parameters
			byte tempBroadcastRadius = XDXBeeDeviceManager.BroadcastRadius;
			bool tempEnableMulticast = XDXBeeDeviceManager.MulticastTransmissionEnable;
			bool tempEnableExplicit = XDXBeeDeviceManager.ExplicitAddressingEnable;
			ulong tempXDMDestAddr = XDXBeeDeviceManager.XDMDestAddr;
			// Turn off coordinator transmit parameters
			XDXBeeDeviceManager.BroadcastRadius = 0;
			XDXBeeDeviceManager.MulticastTransmissionEnable = false;
			XDXBeeDeviceManager.ExplicitAddressingEnable = false;
			// Frames go only to this module's IEEE address, whatever destination the manager had
			// before.
			XDXBeeDeviceManager.XDMDestAddr = XDIEEEAddress;
			XBeeDeviceManager.FrameIdModeEnum tempFrameIdentifierMode = XDXBeeDeviceManager.FrameIdentifierMode;
			XDXBeeDeviceManager.FrameIdentifierMode = XBeeDeviceManager.FrameIdModeEnum.Constant;
			byte tempFrameIdentifier = XDXBeeDeviceManager.FrameIdentifier;
			XDXBeeDeviceManager.FrameIdentifier = 0;

			byte[] XDData = null;

			try
			{
				// Apply the API Display command
				byte[] XDDisplayFrame = new byte[1 + Parameter.Length];
				// The top bit of the command byte asks the module for a status reply.
				// StatusReqEnum.Status_Rsp_Req is 0x80 and every FrameTypeEnum value is below
				// 0x80, so OR-ing them never collides. Example: Leds_Set with a request gives
				// 0x89.
				XDDisplayFrame[0] = (byte)((byte)CommandId | (byte)StatusReq);
				Array.Copy(Parameter, 0, XDDisplayFrame, 1, Parameter.Length);
				// The flag is set before Transmit. A reply that arrives during the send is then
				// not lost by clearing the flag afterwards.
				WaitDisplayRsp = true;
				// The deadline is taken before transmitting, so the send time counts against the
				// timeout.
				DateTime TimeOut = DateTime.Now.AddMilliseconds(XDTimeout);
				XDXBeeDeviceManager.Transmit(XDDisplayFrame);

				// Wait until a response was received
				if (!(StatusReq == StatusReqEnum.Status_Rsp_Req || 
					CommandId == FrameTypeEnum.Fw_Req || 
					CommandId == FrameTypeEnum.Status_Req ||
					CommandId == FrameTypeEnum.Leds_Req ||
					CommandId == FrameTypeEnum.Switches_Req ||
					CommandId == FrameTypeEnum.Contrast_Req))
				{
					System.Threading.Thread.Sleep(25);
				}
				else
				{
					// A Timeout of 0 waits with no limit. Any packet from this device clears the
					// flag, whatever its type. Callers therefore check the first byte of the
					// returned frame.
					while (WaitDisplayRsp && ((DateTime.Now < TimeOut) || (XDTimeout == 0)))
					{
						System.Threading.Thread.Sleep(10);
					}

					if (!WaitDisplayRsp)
					{
						XDData = DisplayFrame;
					}
					else
					{
						// The TimeoutException passes through the finally block, so manager
						// settings are restored even on timeout. Callers wrap it with their own
						// message prefix.
						throw new TimeoutException("Timeout exceed with no response.");
					}
				}
			}
			finally
			{			
				// Restore coordinator transmit parameters
				XDXBeeDeviceManager.FrameIdentifier = tempFrameIdentifier;
				XDXBeeDeviceManager.FrameIdentifierMode = tempFrameIdentifierMode;
				XDXBeeDeviceManager.ExplicitAddressingEnable = tempEnableExplicit;
				XDXBeeDeviceManager.MulticastTransmissionEnable = tempEnableMulticast;				
				XDXBeeDeviceManager.BroadcastRadius = tempBroadcastRadius;
				XDXBeeDeviceManager.XDMDestAddr = tempXDMDestAddr;							
			}
	
			// Returns null when no reply was awaited. Callers index into it only when a status
			// reply was requested.
			return XDData;
		}

		/// <summary>
		/// Display API General Frame.
		/// </summary>
		/// <param name="StatusReq">
		/// Response request type for RF Xbee Display LCD module device: <br />
		/// [True]: For Response Requested. <br />
		/// [False]: For No Response Requested.
		/// </param>
		/// <param name="CommandId">Identifier for the command.</param>
		/// <returns>Array with response frame.
		/// <list type="bullet">
		/// <listheader>
		/// <item>	<description> Returns: </description></item>
		/// </listheader>
		/// <item>	<description> Response :</description></item>
		/// </list>
		/// </returns>
		private byte[] APIDisplay(StatusReqEnum StatusReq, FrameTypeEnum CommandId)
		{
			return APIDisplay(StatusReq, CommandId, new byte[0]);
		}

		#region Status Commands

		/// <summary>
		/// Display state.
		/// </summary>
		/// <param name="Status">Status Information Parameter from Request Firmware Version command response 
		/// or Status information.</param>
		/// <returns>
		/// <para>Returns: DisplayStatus. State of Status Information Parameter. </para>
		/// </returns>
		public DisplayStatus StatusInformation(byte Status)
		{
			DisplayStatus BitStatus = new DisplayStatus();

			// Each flag is tested against its own mask. Bit 0x20 has no mapping and is ignored.
			if ((Status & (byte)StatusBitsEnum.Pow_Con_Ena) == 0x01)	BitStatus.PowerControlEnabled = true;
			else BitStatus.PowerControlEnabled = false;

			if ((Status & (byte)StatusBitsEnum.Batt_Low) == 0x02)	BitStatus.BatteryLow = true;
			else BitStatus.BatteryLow = false;

			if ((Status & (byte)StatusBitsEnum.Disp_Inv) == 0x04) BitStatus.DisplayInverted = true;
			else BitStatus.DisplayInverted = false;

			if ((Status & (byte)StatusBitsEnum.Back_On) == 0x08) BitStatus.BacklightOn = true;
			else BitStatus.BacklightOn = false;

			if ((Status & (byte)StatusBitsEnum.Disp_On) == 0x10) BitStatus.DisplayOn = true;
			else BitStatus.DisplayOn = false;

			if ((Status & (byte)StatusBitsEnum.Watc_Exp) == 0x40) BitStatus.WatchdogExpired = true;
			else BitStatus.WatchdogExpired = false;

			if ((Status & (byte)StatusBitsEnum.Last_Cmd_Err) == 0x80) BitStatus.LastCmdError = true;
			else BitStatus.LastCmdError = false;

			return BitStatus;
		}

		/// <summary>
		/// Request firmware version for display.
		/// </summary>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command firmware version included 
		/// [CmdRsp] byte array and [StatusRsp] byte type if response was requested.</para>
		/// </returns>
		public DisplayResponse DisplayFirmwareVersion()
		{
			try
			{
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Fw_Req);
				// Fw_Rsp carries two version bytes. The status byte follows at offset 3 only when
				// a status reply was requested.
				if (XDData[0] == (byte)FrameTypeEnum.Fw_Rsp)
				{
					DisplayResponse FirmwareVersion = new DisplayResponse();
					FirmwareVersion.CmdRsp = new byte[2];
					System.Array.Copy(XDData, 1, FirmwareVersion.CmdRsp, 0, 2);
					// Status Response if applied
					if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
					{
						FirmwareVersion.StatusRsp = XDData[3];
					}
					return FirmwareVersion;
				}
				else
				{
					throw new System.Exception("Invalid API Identifier Frame.");
				}
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Firmware Version. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Firmware Version. " + exc.Message);
			}
		}

		/// <summary>
		/// Display request status.
		/// </summary>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command display status included [StatusRsp] 
		/// byte type.</para>
		/// <para>Use <see cref="XBeeDisplay.StatusInformation(byte)"/> to get a DisplayStatus variable.</para>
		/// </returns>
		public DisplayResponse Status()
		{
			try
			{
				// Status always uses no-request, because Status_Rsp itself carries the status byte
				// at offset 1.
				byte[] XDData = APIDisplay(StatusReqEnum.No_Status_Rsp_Req, FrameTypeEnum.Status_Req);
				if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
				{
					DisplayResponse Status = new DisplayResponse();
					Status.StatusRsp = XDData[1];
					return Status;
				}
				else
				{
					throw new System.Exception("Invalid API Identifier Frame.");
				}
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Status Information. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Status Information. " + exc.Message);
			}
		}

		/// <summary>
		/// Request LEDs status.
		/// </summary>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command LEDs Status included 
		/// [CmdRsp] byte array and [StatusRsp] byte type if response was requested.</para>
		/// </returns>
		public DisplayResponse LedsStatus()
		{
			try
			{
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Leds_Req);
				if (XDData[0] == (byte)FrameTypeEnum.Leds_Rsp)
				{
					DisplayResponse LedsStatus = new DisplayResponse();
					LedsStatus.CmdRsp = new byte[2];
					System.Array.Copy(XDData, 1, LedsStatus.CmdRsp, 0, 2);
					// Status Response if applied
					if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
					{
						LedsStatus.StatusRsp = XDData[3];
					}
					return LedsStatus;
				}
				else
				{
					throw new System.Exception("Invalid API Identifier Frame.");
				}
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Leds Status. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Leds Status. " + exc.Message);
			}
		}

		/// <summary>
		/// Request switches status.
		/// </summary>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command switches status included 
		/// [CmdRsp] byte array and [StatusRsp] byte type if response was requested.</para>
		/// </returns>
		public DisplayResponse SwitchesStatus()
		{
			try
			{
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Switches_Req);
				// Switches and contrast replies carry one data byte, so the status byte, if
				// requested, sits at offset 2.
				if (XDData[0] == (byte)FrameTypeEnum.Switches_Rsp)
				{
					DisplayResponse SwitchesStatus = new DisplayResponse();
					SwitchesStatus.CmdRsp = new byte[1];
					System.Array.Copy(XDData, 1, SwitchesStatus.CmdRsp, 0, 1);
					// Status Response if applied
					if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
					{
						SwitchesStatus.StatusRsp = XDData[2];
					}
					return SwitchesStatus;
				}
				else
				{
					throw new System.Exception("Invalid API Identifier Frame.");
				}
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Switches Status. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Switches Status. " + exc.Message);
			}
		}

		/// <summary>
		/// Request contrast status.
		/// </summary>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command contrast status included 
		/// [CmdRsp] byte array and [StatusRsp] byte type if response was requested.</para>
		/// </returns>
		public DisplayResponse ContrastStatus()
		{
			try
			{
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Contrast_Req);
				if (XDData[0] == (byte)FrameTypeEnum.Contrast_Rsp)
				{
					DisplayResponse ContrastStatus = new DisplayResponse();
					ContrastStatus.CmdRsp = new byte[1];
					System.Array.Copy(XDData, 1, ContrastStatus.CmdRsp, 0, 1);
					// Status Response if applied
					if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
					{
						ContrastStatus.StatusRsp = XDData[2];
					}
					return ContrastStatus;
				}
				else
				{
					throw new System.Exception("Invalid API Identifier Frame.");
				}
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Contrast Status. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Contrast Status. " + exc.Message);
			}
		}
		#endregion // Status Commands 

		#region Setup Commands 

		/// <summary>
		/// Restarts the display device while reloading the Xbee Device software.
		/// </summary>
		public void DisplayReset()
		{
			APIDisplay(StatusReqEnum.No_Status_Rsp_Req, FrameTypeEnum.Reset);
			// Set all pixels to not inverted state
			OldFrameBuffer = new byte[1024];
		}

		/// <summary>
		/// Set Display ready to use.
		/// </summary>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command display status included [StatusRsp] 
		/// byte type.</para>
		/// <para>Use <see cref="XBeeDisplay.StatusInformation(byte)"/> function to get a DisplayStatus variable.</para>
		/// </returns>
		public DisplayResponse SetDisplay()
		{
			try
			{
				// Set_Clear with parameter 1 is the set variant. The local buffer is then made all
				// black, which GetTiles packs as every byte 0xFF.
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Set_Clear, new byte[1] { 0x01 });
				// Clear Buffers
				Graphics g = Graphics.FromImage(FrameBuffer);
				g.Clear(Color.Black);
				g.Dispose();
				// The reference is set to all 0xFF to match the all-black buffer. The next refresh
				// sends only tiles that change after this call.
				for (int i = 0; i < OldFrameBuffer.Length; i++) { OldFrameBuffer[i] = 0xFF; }
				DisplayResponse Status = new DisplayResponse();
				// With no status requested, APIDisplay returns null, and the empty DisplayResponse
				// is returned unchanged.
				if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
					     Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Set Display. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Set Display. " + exc.Message);
			}
		}

		/// <summary>
		/// Clear Display.
		/// </summary>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command display status included [StatusRsp] 
		/// byte type.</para>
		/// <para>Use <see cref="XBeeDisplay.StatusInformation(byte)"/> function to get a DisplayStatus variable.</para>
		/// </returns>
		public DisplayResponse ClearDisplay()
		{
			try
			{
				// Set_Clear with parameter 0. The new Bitmap starts fully transparent, which
				// GetTiles packs as 0. The zeroed reference matches it, so nothing is resent until
				// something is drawn.
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Set_Clear, new byte[1] { 0x00 });
				// Clear screen and Buffers
				FrameBuffer = new Bitmap(LargeWidth, LargeHeight);
				OldFrameBuffer = new byte[1024];
				DisplayResponse Status = new DisplayResponse();
				if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
						Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Clear Display. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Clear Display. " + exc.Message);
			}
		}

		/// <summary>
		/// Turn On or Turn Off the LEDs and Set photo diode gain from Communicator.
		/// </summary>
		/// <param name="LedsStatusByte">
		/// Turn on the LEDs with the 4 MSB combined with the photo diode gain 
		/// to set two LSB (Gain). Example: led1.OnOff=true; led2.OnOff=true; 
		/// Gain=Communicator.APIDisplay.PhotoLightSens.High_2 => 
		/// TurnLeds=Communicator.APIDisplay.Led1.On+Communicator.APIDisplay.Led2.On+
		/// Communicator.APIDisplay.PhotoLightSens.High_2.</param>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command leds status included [StatusRsp] 
		/// byte type.</para>
		/// <para>Use <see cref="XBeeDisplay.StatusInformation(byte)"/> function to get a DisplayStatus variable.</para>
		/// </returns>
		public DisplayResponse Leds(byte LedsStatusByte)
		{
			try
			{
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Leds_Set, new byte[1] { LedsStatusByte });
				DisplayResponse Status = new DisplayResponse();
				if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
						Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Leds. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Leds. " + exc.Message);
			}
		}

		/// <summary>
		/// Turn On or Turn Off the LEDs and Set photo diode gain from Communicator, 
		/// it allow blink LEDs if "Watch Dog" enable.
		/// </summary>
		/// <param name="LedsStatusByte">
		/// <para>Turn on the LEDs with the 4 MSB combined with the photo diode gain 
		/// to set two LSB (Gain). Example: led1.OnOff=true; led2.OnOff=true; 
		/// Gain=Communicator.APIDisplay.PhotoLightSens.High_2 => 
		/// TurnLeds=Communicator.APIDisplay.Led1.On+Communicator.APIDisplay.Led2.On+
		/// Communicator.APIDisplay.PhotoLightSens.High_2.</para> 
		/// Note: The "Power-Up Led State" must be configured to Leds On and "Daylight Mode" is On if 
		/// you want blink the LEDs when "Watch Dog" is On. </param>
		/// <param name="LedsBlinkMask">
		/// <para>Byte to blink any led with the four four MSB combined to select the 
		/// LEDs to blink when Watch Dog is On. Example: Blink2=true, Blink3=true => 
		/// BlinkLeds=Communicator.APIDisplay.Led2.Blink+Communicator.APIDisplay.Led3.Blink.</para>
		/// Note: The "Watch Dog" must configure to On and "Rx Wait Timeout" must be a non-zero number.
		/// </param>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command leds status included [StatusRsp] 
		/// byte type.</para>
		/// <para>Use <see cref="XBeeDisplay.StatusInformation(byte)"/> function to get a DisplayStatus variable.</para>
		/// </returns>
		public DisplayResponse Leds(byte LedsStatusByte, byte LedsBlinkMask)
		{
			try
			{
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Leds_Set, new byte[2] { LedsStatusByte, LedsBlinkMask });
				DisplayResponse Status = new DisplayResponse();
				if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
						Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Leds. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Leds. " + exc.Message);
			}
		}

		/// <summary>
		/// Set contrast from Communicator.
		/// </summary>
		/// <param name="ContrastStatusByte">
		/// Contrast Status Byte from 0x00 (Min Contrast) to 0x3F (Max Contrast).</param>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command contrast status included [StatusRsp] 
		/// byte type.</para>
		/// <para>Use <see cref="XBeeDisplay.StatusInformation(byte)"/> function to get a DisplayStatus variable.</para>
		/// </returns>
		public DisplayResponse Contrast(byte ContrastStatusByte)
		{
			// Contrast is 6 bits, 0x00 to 0x3F. Anything above that is rejected before any frame
			// is sent.
			if (ContrastStatusByte > 0x3F)
			{
				throw new ArgumentOutOfRangeException("ContrastStatusByte", "ContrastStatusByte value was out of legal range 0x00-0x3F.");
			}
			else
			{
				try
				{
					byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Contrast_Set, new byte[1] { ContrastStatusByte });
					DisplayResponse Status = new DisplayResponse();
					if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
					{
						if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
						{
							Status.StatusRsp = XDData[1];
						}
						else
						{
							throw new System.Exception("Invalid API Identifier Frame.");
						}
					}
					return Status;
				}
				catch (TimeoutException Texc)
				{
					throw new TimeoutException("Contrast. " + Texc.Message);
				}
				catch (System.Exception exc)
				{
					throw new System.Exception("Contrast. " + exc.Message);
				}
			}
		}

		/// <summary>
		/// Turn On or Turn Off Backlight from Communicator.
		/// </summary>
		/// <param name="Enable">
		/// <para>[true]: Turn On Backlight. <br />
		/// [false]: Turn Off Backlight.</para>
		/// </param>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command status backlight status included [StatusRsp] 
		/// byte type.</para>
		/// <para>Use <see cref="XBeeDisplay.StatusInformation(byte)"/> function to get a DisplayStatus variable.</para>
		/// </returns>
		public DisplayResponse Backlight(bool Enable)
		{
			try
			{
				byte[] XDData = new byte[0];
				if (Enable)
				{
					XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Backlight_Set, new byte[1] { 0x01 });
				}
				else
				{
					XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Backlight_Set, new byte[1] { 0x00 });
				}
				DisplayResponse Status = new DisplayResponse();
				if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
						Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Backlight. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Backlight. " + exc.Message);
			}
		}

		/// <summary>
		/// Change the Display sleep mode.
		/// </summary>
		/// <param name="PowerControl">
		/// <para>Turn switched power only to sleep state ('false') when Sleep is selected. Turn 
		/// switched power completely off to save power ('true') when Sleep is selected.</para>
		/// <para>NOTE: Need to set PC0 to Switched PGM I/O behavior (D5 = 5)</para>
		/// </param>
		/// <param name="Sleep">
		/// <para>'true': Put the display to sleep ('Display_On' = 'false'). When invert 
		/// ('Display_Inv' = 'true') then will appear dark. 'false': Power up the display 
		/// ('Display_On' = 'true'). When invert ('Display_Inv' = 'true') then will woke 
		/// up correctly.</para>
		/// <para>NOTE: This command must be disabled to Power Control and Sleep mode work 
		/// simultaneously.</para>
		/// </param>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command status power mode included [StatusRsp] 
		/// byte type.</para>
		/// <para>Use <see cref="XBeeDisplay.StatusInformation(byte)"/> function to get a DisplayStatus variable.</para>
		/// </returns>
		public DisplayResponse PowerMode(bool PowerControl, bool Sleep)
		{
			try
			{
				// Sleeping with power control cuts the module's switched power, so no reply is
				// requested or awaited for value 3. The flag that is checked below is this local
				// copy, not the property.
				StatusReqEnum TempXDStatusReq = XDStatusReq;
				byte PowerMode = 0;
				if (PowerControl) PowerMode = 1;
				// Bit 0 is power control and bit 1 is sleep. Example: PowerControl=true and
				// Sleep=true give 0x03.
				if (Sleep) PowerMode = (byte)(PowerMode | 0x02);
				if (PowerMode == 0x03) TempXDStatusReq = StatusReqEnum.No_Status_Rsp_Req;
				byte[] XDData = APIDisplay(TempXDStatusReq, FrameTypeEnum.Power_Mode, new byte[1] { PowerMode });
				DisplayResponse Status = new DisplayResponse();
				if (TempXDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
						Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Power Mode. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Power Mode. " + exc.Message);
			}
		}

		/// <summary>
		/// Turn On or Turn Off Invert Display from Communicator.
		/// </summary>
		/// <param name="Enable">
		/// <para>true: Invert screen. false: Normal screen.</para>
		/// <para>Warning: NEAR-ZERO CURRENT FUNCTION. NOTE: This command chipset dependency. 
		/// Please, check the new revision chipset (other characteristics). 
		/// Warning: NEAR-ZERO CURRENT FUNCTION.</para>
		/// </param>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command Display Invert included [StatusRsp] 
		/// byte type.</para>
		/// <para>Use <see cref="XBeeDisplay.StatusInformation(byte)"/> function to get a DisplayStatus variable.</para>
		/// </returns>
		public DisplayResponse Invert(bool Enable)
		{
			try
			{
				byte[] XDData = new byte[0];
				if (Enable)
				{
					XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Invert_Set, new byte[1] { 0x01 });
				}
				else
				{
					XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Invert_Set, new byte[1] { 0x00 });
				}
				DisplayResponse Status = new DisplayResponse();
				if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
						Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Invert. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Invert. " + exc.Message);
			}
		}

		/// <summary>
		/// Set cursor position for display.
		/// </summary>
		/// <param name="x">x: Specifies the designated x coordinate. Valid range from 0 to 127.</param>
		/// <param name="row">row: Specifies the designated row coordinate. Valid range from 0 to 7.</param>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command GoTo X/Y included [StatusRsp] 
		/// byte type.</para>
		/// </returns>
		private DisplayResponse GoTo(int x, int row)
		{
			// Set X/Y range 
			if (x >= LargeWidth)
			{
				throw new ArgumentOutOfRangeException("x", "x value was out of legal range 0-127.");
			}
			else if (row >= 8)
			{
				throw new ArgumentOutOfRangeException("Row", "Row value was out of legal range 0-7.");
			}
			try
			{
				byte[] Xy = new byte[2];
				Xy[0] = (byte)x;
				Xy[1] = (byte)row;
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Cursor_Go_To, Xy);
				DisplayResponse Status = new DisplayResponse();
				if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
						Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Go To x/y. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Go To x/y. " + exc.Message);
			}
		}

		/// <summary>
		/// Show Screen Buffer or blank screen 
		/// </summary>
		/// <param name="Enable">
		/// <para>'true': Set the contents of the display to show LCD buffer. 
		/// 'false': clears the display, the buffer contents are unaffected.</para>
		/// </param>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command display status included [StatusRsp] 
		/// byte type.</para>
		/// <para>Use <see cref="XBeeDisplay.StatusInformation(byte)"/> function to get a DisplayStatus variable.</para>
		/// </returns>
		public DisplayResponse Display(bool Enable)
		{
			try
			{
				byte[] XDData = new byte[0];
				if (Enable)
				{
					XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Display_Set, new byte[1] { 0x01 });
				}
				else
				{
					XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Display_Set, new byte[1] { 0x00 });
				}
				DisplayResponse Status = new DisplayResponse();
				if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
						Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Display. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Display. " + exc.Message);
			}
		}
		#endregion // Setup Commands

		#region Output Commands 

		/// <summary>
		/// Sends one Write_Tile frame with no address. The caller keeps it within 32 bytes.
		/// </summary>
		private DisplayResponse WriteTilesPrivate(byte[] Tiles)
		{
			try
			{
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Write_Tile, Tiles);
				DisplayResponse Status = new DisplayResponse();
				if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
					     Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (TimeoutException Texc)
			{
				throw new TimeoutException("Write Tiles. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Write Tiles. " + exc.Message);
			}
		}

		/// <summary>
		/// Sends raw tile bytes. The length must be a multiple of 8 (whole tiles), and each frame
		/// carries at most 32 bytes, which is four tiles.
		/// </summary>
		private DisplayResponse WriteTiles(byte[] Tiles)
		{
			if ((Tiles.Length % 8) != 0)
			{
				throw new ArgumentException("Write Tiles. Tiles must be multiple of 8.");
			}
			else
			{
				if (Tiles.Length <= 32)
				{
					return WriteTilesPrivate(Tiles);
				}
				else
				{
					// Tiles.Length / 32 is integer division, so this is the count
					// of full 32-byte frames. Any remainder goes out in the block below. Example:
					// 40 bytes makes one frame of 32 and then one of 8.
					int NumberOfFrames = Tiles.Length / 32;
					byte[] part = new byte[32];
					DisplayResponse Status = new DisplayResponse();
					for (int i = 0; i < NumberOfFrames; i++)
					{
						Array.Copy(Tiles, i * 32, part, 0, 32);
						Status = WriteTilesPrivate(part);
					}
					if (Tiles.Length > (NumberOfFrames * 32))
					{
						part=new byte[Tiles.Length - (NumberOfFrames * 32)];
						Array.Copy(Tiles, NumberOfFrames * 32, part, 0, part.Length);
						Status = WriteTilesPrivate(part);
					}
					return Status;
				}
			}

		}

		/// <summary>
		/// Display text at x, y.
		/// </summary>
		/// <param name="x">x: Specifies the designated x coordinate. Valid range from 0 to 127.</param>
		/// <param name="row">row: Specifies the designated row coordinate. Valid range from 0 to 7.</param>
		/// <param name="Tiles">
		/// Tiles: The ASCII characters to be displayed. There are no restrictions on the value of these bytes.</param>
		/// <returns>
		/// <para>Returns: DisplayResponse. Response Command TilesXY included [StatusRsp] 
		/// byte type.</para>
		/// </returns>
		private DisplayResponse WriteTilesPrivate(int x, int row, byte[] Tiles)
		{
			try
			{
				// The length is Tiles.Length + 2 to make room for the column and row bytes at the
				// front.
				byte[] XY = new byte[Tiles.Length + 2]; // Display X and Y
				XY[0] = (byte)x; // Display X
				XY[1] = (byte)row; // Display Y
				// Copy Tiles in array datas
				Array.Copy(Tiles, 0, XY, 2, Tiles.Length);
				byte[] XDData = APIDisplay(XDStatusReq, FrameTypeEnum.Wriye_Tile_XY, XY);
				DisplayResponse Status = new DisplayResponse();
				if (XDStatusReq == StatusReqEnum.Status_Rsp_Req)
				{
					if (XDData[0] == (byte)FrameTypeEnum.Status_Rsp)
					{
						Status.StatusRsp = XDData[1];
					}
					else
					{
						throw new System.Exception("Invalid API Identifier Frame.");
					}
				}
				return Status;
			}
			catch (System.TimeoutException Texc)
			{
				throw new TimeoutException("Write Tiles x/y. " + Texc.Message);
			}
			catch (System.Exception exc)
			{
				throw new System.Exception("Write Tiles x/y. " + exc.Message);
			}
		}

		/// <summary>
		/// Writes tiles at a pixel column and tile row, splitting them into 32-byte frames. Each
		/// later frame's address is computed from the previous one.
		/// </summary>
		private DisplayResponse WriteTiles(int x, int row, byte[] Tiles)
		{
			// Test X/Y output
			if (x >= LargeWidth)
			{
				throw new ArgumentOutOfRangeException("x", "Write Tiles x/y. x value was out of legal range 0-127.");
			}
			// Test the range of select row
			else if (row >= 8)
			{
				throw new ArgumentOutOfRangeException("Row", "Write Tiles x/y. Row value was out of legal range 0-7.");
			}
			// Test the tiles length
			else if ((Tiles.Length % 8) != 0)
			{
				throw new ArgumentException("Write Tiles x/y. Tiles must be multiple of 8.");
			}
			else
			{
				if (Tiles.Length <= 32)
				{
					return WriteTilesPrivate(x, row, Tiles);
				}
				else
				{
					// As in the other overload, this counts full 32-byte frames only. The
					// remainder is sent after the loop.
					int NumberOfFrames = Tiles.Length / 32;
					byte[] part = new byte[32];
					DisplayResponse Status = new DisplayResponse();
					Array.Copy(Tiles, part, 32);
					Status = WriteTilesPrivate(x, row, part);
					int Xindex = x;
					int Yindex = row;
					// Write tiles
					for (int i = 1; i < NumberOfFrames; i++)
					{
						// 32 bytes are 4 tiles, which is 32 pixel columns, so each frame starts 32
						// columns further on. Past column 127 it wraps to the next row. Example:
						// x=112 moves to 144, which wraps to 16 on row+1. After row 7 it goes back
						// to row 0.
						Xindex += 32;
						if (Xindex >= LargeWidth)
						{
							Xindex -= LargeWidth;
							Yindex++;
						}
						if (Yindex > 7) Yindex = 0;
						Array.Copy(Tiles, (i * 32), part, 0, 32);
						Status = WriteTilesPrivate(Xindex, Yindex, part);
					}
					if (Tiles.Length > (NumberOfFrames * 32))
					{
						Xindex += 32;
						if (Xindex >= LargeWidth)
						{
							Xindex -= LargeWidth;
							Yindex++;
						}
						if (Yindex > 7) Yindex = 0;
						part = new byte[Tiles.Length - (NumberOfFrames * 32)];
						Array.Copy(Tiles, NumberOfFrames * 32, part, 0, part.Length);
						Status = WriteTilesPrivate(Xindex, Yindex, part);
					}
					return Status;
				}
			}
		}
		#endregion // Output Commands

		#region Private Methods and Events

		/// <summary>
		/// Runs on the receive path, not on the thread waiting in APIDisplay. The frame is stored
		/// before the flag is cleared, so the waiting loop sees the new frame once the flag reads
		/// false.
		/// </summary>
		private void XBeeDisplayReceivePacket(XBeeDevice sender, byte? SourceEndpoint, byte? DestinationEndpoint, ushort? ClusterID, ushort? ProfileID, ReceiveOptionsEnum? Options, byte[] ReceivedData)
		{
			DisplayFrame = ReceivedData;
			WaitDisplayRsp = false;
		}

		/// <summary>
		/// Silently ignores points off the screen, so shapes may extend past the edges. A positive
		/// Stroke paints a filled disk of that radius instead of one pixel.
		/// </summary>
		private void PrivateSetPixel(Point P, int Stroke)
		{
			if (P.X < 0 || P.X >= LargeWidth || P.Y < 0 || P.Y >= LargeHeight) return;
			if (Stroke > 0)
				DrawCircle(P, Stroke, 0, true, ColorEnum.Black);
			else
				FrameBuffer.SetPixel(P.X, P.Y, Color.Black);
		}

		private void PrivateClearPixel(Point P, int Stroke)
		{
			if (P.X < 0 || P.X >= LargeWidth || P.Y < 0 || P.Y >= LargeHeight) return;
			if (Stroke > 0)
				DrawCircle(P, Stroke, 0, true, ColorEnum.White);
			else
				FrameBuffer.SetPixel(P.X, P.Y, Color.White);
		}

		/// <summary>
		/// Packs the 128x64 buffer into the display's tile layout: 8 rows of 16 tiles, each tile 8
		/// bytes, 1024 bytes in all. Each byte is one pixel row of a tile, with the leftmost pixel
		/// in the most significant bit. Only an exact Color.Black sets a bit. White and a
		/// never-painted transparent pixel both give 0.
		/// </summary>
		private byte[] GetTiles(Bitmap bmp)
		{
			int index = 0;
			byte[] Tiles = new byte[1024];
			for (int y = 0; y < 8; y++)
			{
				for (int x = 0; x < 16; x++)
				{
					for (int j = 0; j < 8; j++)
					{
						for (int i = 7; i >= 0; i--)
						{
							// i runs from 7 down to 0, so column x*8+0 lands in bit 7 and column
							// x*8+7 in bit 0. Example: tile x=2, row j=3 with only pixel (16,3)
							// black gives byte 0x80 at index 2*8+3 = 19.
							Color pixel = bmp.GetPixel((x * 8) + 7 - i, (y * 8) + j);
							if (pixel.ToArgb() == Color.Black.ToArgb()) Tiles[index] += (byte)Math.Pow(2d, i);
						}
						index++;
					}
				}
			}
			return Tiles;
		}

		/// <summary>
		/// Sends only the tiles that differ from the last frame sent. Runs of changed tiles are
		/// merged into one write, so a long changed stretch costs fewer radio frames.
		/// OldFrameBuffer must always hold what the panel shows, or tiles are skipped or resent.
		/// </summary>
		private void RefreshDisplay()
		{
			byte[] NewFrameBuffer=GetTiles(FrameBuffer); byte MapData = 0;
			int Xtop = 0, Ytop = 0, index = 0;
			for (int j = 0; j < 8; j++) // Rows
			{
				for (int i = 0; i < 16; i++) // Columns
				{
					for (int k = 0; k < 8; k++)
					{
						// Tile (row j, column i) starts at byte j*128 + i*8, because one tile row
						// is 16 tiles * 8 bytes = 128 bytes. The loop stops at the first differing
						// byte, so MapData is nonzero only when the tile changed.
						MapData = (byte)(OldFrameBuffer[j * LargeWidth + i * 8 + k] ^ NewFrameBuffer[j * LargeWidth + i * 8 + k]);
						if (MapData != 0) break;
					}
					// index is bumped on both branches, so after each tile it equals j*16 + i + 1.
					// The pending run is the tiles from Ytop*16+Xtop up to index.
					if (MapData != 0)
					{
						MapData = 0;
						index++;
					}
					else
					{
						// An unchanged tile ends the pending run. The run is flushed starting at
						// pixel column Xtop*8 of row Ytop, and the run start then moves just past
						// this tile.
						if (index != Ytop * 16 + Xtop)
						{
							byte[] part = new byte[(index - (Ytop * 16 + Xtop)) * 8];
							Array.Copy(NewFrameBuffer, Ytop * LargeWidth + Xtop * 8, part, 0, part.Length);
							WriteTiles(Xtop * 8, Ytop, part);
						}
						Xtop = i + 1;
						Ytop = j;
						// A run start past column 15 wraps to column 0 of the next row. A run can
						// therefore span rows, and WriteTiles continues the address onto the
						// following row.
						if (Xtop >= 16)
						{
							Xtop = 0;
							Ytop++;
						}
						index++;
					}
				}
			}
			// Flushes a run that reaches the last tile of the screen, because no unchanged tile
			// came after it to trigger the flush.
			if (index != Ytop * 16 + Xtop)
			{
				byte[] part = new byte[(index - (Ytop * 16 + Xtop)) * 8];
				Array.Copy(NewFrameBuffer, Ytop * LargeWidth + Xtop * 8, part, 0, part.Length);
				WriteTiles(Xtop * 8, Ytop, part);
			}
			// The new frame becomes the reference only after every write has been sent. If a write
			// throws, the old reference is kept, and the next refresh sends those tiles again.
			OldFrameBuffer = NewFrameBuffer;
		}

		#endregion

		#region Graphics

		/// <summary>
		/// BitmapInfo Struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct BitmapInfo
		{
			public uint Size;
			public int Width;
			public int Height;
			public short Planes;
			public short BitCount;
			public uint Compression;
			public uint SizeImage;
			public int XPelsPerMeter;
			public int YPelsPerMeter;
			public uint ClrUsed;
			public uint ClrImportant;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
			public uint[] Colors;
		};

		#region API Methods for Graphics

		//Create a Compatible Device Context
		[DllImport("user32.dll")]
		private static extern IntPtr GetDC(IntPtr hwnd);

		[DllImport("gdi32.dll")]
		private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hbmp);

		//non persistant DIB
		[DllImport("gdi32.dll")]
		private static extern IntPtr CreateDIBSection(IntPtr hdc, ref BitmapInfo bmi, uint usage, out IntPtr bits, IntPtr hSection, uint dwOffset);

		[DllImport("gdi32.dll")]
		private static extern int BitBlt(IntPtr hdcDst, int xDst, int yDst, int wDst, int hDst, IntPtr hdcSrc, int xSrc, int ySrc, int rop);

		[DllImport("gdi32.dll")]
		private static extern int DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		[DllImport("user32.dll")]
		private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

		#endregion API Methods for Graphics

		/// <summary>
		/// Screen Buffer: LCD 128x64.
		/// </summary>
		private Bitmap FrameBuffer = new Bitmap(LargeWidth, LargeHeight);

		private byte[] OldFrameBuffer = new byte[1024];

		/// <summary>
		/// Set a pixel.
		/// </summary>
		/// <param name="P">Number of pixel.</param>
		/// <param name="Stroke">Size stroke.</param>
		public void SetPixel(Point P, int Stroke)
		{
			// Unlike the private variant, the public call rejects off-screen points with an
			// exception.
			if (P.X < 0 || P.X >= LargeWidth || P.Y < 0 || P.Y >= LargeHeight) throw new ArgumentOutOfRangeException("The point is out of the Display screen.");
			if (Stroke > 0)
				DrawCircle(P, Stroke, 0, true, ColorEnum.Black);
			else
			{
				FrameBuffer.SetPixel(P.X, P.Y, Color.Black);
				RefreshDisplay();
			}
		}

		/// <summary>
		/// Clear a pixel.
		/// </summary>
		/// <param name="P">Number of pixel.</param>
		/// <param name="Stroke">Number of row.</param>
		public void ClearPixel(Point P, int Stroke)
		{
			if (P.X < 0 || P.X >= LargeWidth || P.Y < 0 || P.Y >= LargeHeight) throw new ArgumentOutOfRangeException("The point is out of the Display screen.");
			if (Stroke > 0)
				DrawCircle(P, Stroke, 0, true, ColorEnum.White);
			else
			{
				FrameBuffer.SetPixel(P.X, P.Y, Color.White);
				RefreshDisplay();
			}
		}

		/// <summary>
		/// Draw line.
		/// </summary>
		/// <param name="P0">Starting point</param>
		/// <param name="P1">Ending point</param>
		/// <param name="Stroke">Narrow stroke</param>
		/// <param name="Color">Color</param>
		public void DrawLine(Point P0, Point P1, int Stroke, ColorEnum Color)
		{
			// Bresenham line. Steep lines have x and y swapped so the loop always steps along the
			// longer axis, and the endpoints are ordered so x increases. Points are swapped back
			// when plotted.
			bool steep = Math.Abs(P1.Y - P0.Y) > Math.Abs(P1.X - P0.X);
			if (steep)
			{
				P0 = new Point(P0.Y, P0.X);
				P1 = new Point(P1.Y, P1.X);
			}
			if (P0.X > P1.X)
			{
				Point auxP = new Point(P0.X, P0.Y);
				P0 = new Point(P1.X, P1.Y);
				P1 = new Point(auxP.X, auxP.Y);
			}
			int deltax = P1.X - P0.X;
			int deltay = Math.Abs(P1.Y - P0.Y);
			// Starting the error at deltax/2 centres the y steps. Example: (0,0) to (10,3) steps y
			// at x=2, 5 and 9.
			int error = deltax / 2;
			int ystep = -1;
			int y = P0.Y;
			if (P0.Y < P1.Y)
				ystep = 1;

			for (int x = P0.X; x <= P1.X; x++)
			{
				if (steep)
				{
					if (Color == ColorEnum.Black)
						PrivateSetPixel(new Point(y, x), Stroke);
					else
						PrivateClearPixel(new Point(y, x), Stroke);
				}
				else
				{
					if (Color == ColorEnum.Black)
						PrivateSetPixel(new Point(x, y), Stroke);
					else
						PrivateClearPixel(new Point(x, y), Stroke);
				}

				error -= deltay;
				if (error < 0)
				{
					y += ystep;
					error += deltax;
				}
			}
			// A single refresh runs after the whole line is drawn, apart from the per-pixel
			// refreshes that a positive Stroke causes.
			RefreshDisplay();
		}

		/// <summary>
		/// Draw For a number of pixels Radius, marked by the Center Point P0.
		/// </summary>
		/// <param name="P0">Center Point</param>
		/// <param name="Radius">Radius</param>
		/// <param name="Stroke">Stroke</param>
		/// <param name="Fill">Fill</param>
		public void DrawCircle(Point P0, int Radius, int Stroke, bool Fill, ColorEnum Color)
		{
			// Midpoint circle. Only one octant is computed and it is mirrored eight ways. deltaX
			// and deltaY hold the running second differences, so the loop needs only additions.
			int error = 1 - Radius;
			int deltaX = 1;
			int deltaY = -2 * Radius;
			int x = 0;
			int y = Radius;

			if (Color == ColorEnum.Black)
			{
				// The four axis points are plotted before the loop, because the loop starts at
				// x=1.
				PrivateSetPixel(new Point(P0.X, P0.Y + Radius), Stroke);
				PrivateSetPixel(new Point(P0.X, P0.Y - Radius), Stroke);
				PrivateSetPixel(new Point(P0.X + Radius, P0.Y), Stroke);
				PrivateSetPixel(new Point(P0.X - Radius, P0.Y), Stroke);
			}
			else
			{
				PrivateClearPixel(new Point(P0.X, P0.Y + Radius), Stroke);
				PrivateClearPixel(new Point(P0.X, P0.Y - Radius), Stroke);
				PrivateClearPixel(new Point(P0.X + Radius, P0.Y), Stroke);
				PrivateClearPixel(new Point(P0.X - Radius, P0.Y), Stroke);
			}


			if (Fill)
			{
				// With Fill, the horizontal and vertical diameters are painted first. The loop
				// then fills spans for each mirrored x and y.
				for (int i = P0.X - y; i <= P0.X + y; i++)
				{
					if (Color == ColorEnum.Black)
						PrivateSetPixel(new Point(i, P0.Y), Stroke);
					else
						PrivateClearPixel(new Point(i, P0.Y), Stroke);
				}

				for (int i = P0.Y - y; i <= P0.Y + y; i++)
				{
					if (Color == ColorEnum.Black)
						PrivateSetPixel(new Point(P0.X, i), Stroke);
					else
						PrivateClearPixel(new Point(P0.X, i), Stroke);
				}
			}

			while (x < y)
			{
				if (error >= 0)
				{
					y--;
					deltaY += 2;
					error += deltaY;
				}
				x++;
				deltaX += 2;
				error += deltaX;

				if (Color == ColorEnum.Black)
				{
					PrivateSetPixel(new Point(P0.X + x, P0.Y + y), Stroke);
					PrivateSetPixel(new Point(P0.X - x, P0.Y + y), Stroke);
					PrivateSetPixel(new Point(P0.X + x, P0.Y - y), Stroke);
					PrivateSetPixel(new Point(P0.X - x, P0.Y - y), Stroke);
					PrivateSetPixel(new Point(P0.X + y, P0.Y + x), Stroke);
					PrivateSetPixel(new Point(P0.X - y, P0.Y + x), Stroke);
					PrivateSetPixel(new Point(P0.X + y, P0.Y - x), Stroke);
					PrivateSetPixel(new Point(P0.X - y, P0.Y - x), Stroke);
				}
				else
				{
					PrivateClearPixel(new Point(P0.X + x, P0.Y + y), Stroke);
					PrivateClearPixel(new Point(P0.X - x, P0.Y + y), Stroke);
					PrivateClearPixel(new Point(P0.X + x, P0.Y - y), Stroke);
					PrivateClearPixel(new Point(P0.X - x, P0.Y - y), Stroke);
					PrivateClearPixel(new Point(P0.X + y, P0.Y + x), Stroke);
					PrivateClearPixel(new Point(P0.X - y, P0.Y + x), Stroke);
					PrivateClearPixel(new Point(P0.X + y, P0.Y - x), Stroke);
					PrivateClearPixel(new Point(P0.X - y, P0.Y - x), Stroke);
				}

				if (Fill)
				{
					for (int i = P0.X - y; i <= P0.X + y; i++)
					{
						if (Color == ColorEnum.Black)
						{
							// Fill spans use stroke 0 so the interior is painted pixel by pixel,
							// without extra disks or refreshes.
							PrivateSetPixel(new Point(i, P0.Y + x), 0);
							PrivateSetPixel(new Point(i, P0.Y - x), 0);
						}
						else
						{
							PrivateClearPixel(new Point(i, P0.Y + x), 0);
							PrivateClearPixel(new Point(i, P0.Y - x), 0);
						}
					}

					for (int i = P0.Y + x; i <= P0.Y + y; i++)
					{
						if (Color == ColorEnum.Black)
						{
							PrivateSetPixel(new Point(P0.X - x, i), 0);
							PrivateSetPixel(new Point(P0.X + x, i), 0);
						}
						else
						{
							PrivateClearPixel(new Point(P0.X - x, i), 0);
							PrivateClearPixel(new Point(P0.X + x, i), 0);
						}
					}

					for (int i = P0.Y - y; i <= P0.Y - x; i++)
					{
						if (Color == ColorEnum.Black)
						{
							PrivateSetPixel(new Point(P0.X - x, i), 0);
							PrivateSetPixel(new Point(P0.X + x, i), 0);
						}
						else
						{
							PrivateClearPixel(new Point(P0.X - x, i), 0);
							PrivateClearPixel(new Point(P0.X + x, i), 0);
						}
					}
				}
			}

			RefreshDisplay();
		}

		/// <summary>
		/// Draw a rectangle of Width x Height pixels and place its 
		/// upper left corner in the P0 allows decorating the 
		/// rectangle border with a Stroke.
		/// </summary>
		/// <param name="P0">Upper left corner</param>
		/// <param name="Width">Width</param>
		/// <param name="Height">Height</param>
		/// <param name="Stroke">Stroke</param>
		/// <param name="Fill">Fullfilled rectangle</param>
		public void DrawRectangle(Point P0, int Width, int Height, int Stroke, bool Fill, ColorEnum Color)
		{
			Graphics g = Graphics.FromImage(FrameBuffer);
			if (Color == ColorEnum.Black)
				g.DrawRectangle(new Pen(Brushes.Black, (Stroke * 2) + 1), P0.X, P0.Y, Width - 1, Height - 1);
			else
				g.DrawRectangle(new Pen(Brushes.White, (Stroke * 2) + 1), P0.X, P0.Y, Width - 1, Height - 1);

			if (Fill)
			{
				// Fill is drawn after the border with the same colour and covers the inner half of
				// the pen.
				if (Color == ColorEnum.Black)
					g.FillRectangle(new SolidBrush(System.Drawing.Color.Black), P0.X, P0.Y, Width, Height);
				else
					g.FillRectangle(new SolidBrush(System.Drawing.Color.White), P0.X, P0.Y, Width, Height);

			}
			g.Dispose();
			RefreshDisplay();
		}

		/// <summary>
		/// Draw an oval of Width x Height pixels and place its 
		/// upper left corner in the P0 allows decorating the 
		/// oval border with a Stroke.
		/// </summary>
		/// <param name="P0">Upper left corner</param>
		/// <param name="Width">Width</param>
		/// <param name="Height">Height</param>
		/// <param name="Stroke">Stroke</param>
		/// <param name="Fill">Ellipse filling</param>
		public void DrawEllipse(Point P0, int Width, int Height, int Stroke, bool Fill, ColorEnum Color)
		{
			// Semi-axes come from integer halves, so an odd size loses a pixel. Example: Width 21
			// gives a=10. Sizes under 2 draw nothing.
			int a = Width / 2; // a
			int b = Height / 2; // b
			int x = P0.X + a; // Center
			int y = P0.Y + b; // Center
			int cache = 0;

			if (a <= 0 || b <= 0)
				return;

			for (int k = 0; k <= a; k++)
			{
				// Half-height of the ellipse at horizontal offset k. Example: a=10, b=5, k=6 gives
				// 5*sqrt(1-0.36) = 4.
				int hold = (int)Math.Round(b * Math.Sqrt(1 - Math.Pow((float)k / (float)a, 2d)), 1);
				// While the height still equals b, the top point is plotted one pixel inward,
				// giving a flat cap rather than a single peak.
				if (hold != b)
				{
					if (hold < cache)
					{
						// When the height drops by more than one pixel between neighbouring
						// columns, the vertical run between them is plotted so the outline has no
						// gaps.
						if (cache - hold > 1)
						{
							for (int i = hold; i <= cache; i++)
							{
								if (Color == ColorEnum.Black)
								{
									PrivateSetPixel(new Point(x + k, y + i), Stroke);
									PrivateSetPixel(new Point(x + k, y - i), Stroke);
									PrivateSetPixel(new Point(x - k, y + i), Stroke);
									PrivateSetPixel(new Point(x - k, y - i), Stroke);
								}
								else
								{
									PrivateClearPixel(new Point(x + k, y + i), Stroke);
									PrivateClearPixel(new Point(x + k, y - i), Stroke);
									PrivateClearPixel(new Point(x - k, y + i), Stroke);
									PrivateClearPixel(new Point(x - k, y - i), Stroke);
								}

								if (Fill)
								{
									for (int j = 0; j <= k; j++)
									{
										if (Color == ColorEnum.Black)
										{
											PrivateSetPixel(new Point(x + j, y + i), 0);
											PrivateSetPixel(new Point(x + j, y - i), 0);
											PrivateSetPixel(new Point(x - j, y + i), 0);
											PrivateSetPixel(new Point(x - j, y - i), 0);
										}
										else
										{
											PrivateClearPixel(new Point(x + j, y + i), 0);
											PrivateClearPixel(new Point(x + j, y - i), 0);
											PrivateClearPixel(new Point(x - j, y + i), 0);
											PrivateClearPixel(new Point(x - j, y - i), 0);
										}
									}
								}
							}
						}
						else
						{
							if (Color == ColorEnum.Black)
							{
								PrivateSetPixel(new Point(x + k, y + hold), Stroke);
								PrivateSetPixel(new Point(x + k, y - hold), Stroke);
								PrivateSetPixel(new Point(x - k, y + hold), Stroke);
								PrivateSetPixel(new Point(x - k, y - hold), Stroke);
							}
							else
							{
								PrivateClearPixel(new Point(x + k, y + hold), Stroke);
								PrivateClearPixel(new Point(x + k, y - hold), Stroke);
								PrivateClearPixel(new Point(x - k, y + hold), Stroke);
								PrivateClearPixel(new Point(x - k, y - hold), Stroke);
							}
						}
					}
					else
					{
						if (Color == ColorEnum.Black)
						{
							PrivateSetPixel(new Point(x + k, y + hold), Stroke);
							PrivateSetPixel(new Point(x + k, y - hold), Stroke);
							PrivateSetPixel(new Point(x - k, y + hold), Stroke);
							PrivateSetPixel(new Point(x - k, y - hold), Stroke);
						}
						else
						{
							PrivateClearPixel(new Point(x + k, y + hold), Stroke);
							PrivateClearPixel(new Point(x + k, y - hold), Stroke);
							PrivateClearPixel(new Point(x - k, y + hold), Stroke);
							PrivateClearPixel(new Point(x - k, y - hold), Stroke);
						}
					}

					if (Fill)
					{
						for (int j = 0; j <= k; j++)
						{
							if (Color == ColorEnum.Black)
							{
								PrivateSetPixel(new Point(x + j, y + hold), 0);
								PrivateSetPixel(new Point(x + j, y - hold), 0);
								PrivateSetPixel(new Point(x - j, y + hold), 0);
								PrivateSetPixel(new Point(x - j, y - hold), 0);
							}
							else
							{
								PrivateClearPixel(new Point(x + j, y + hold), 0);
								PrivateClearPixel(new Point(x + j, y - hold), 0);
								PrivateClearPixel(new Point(x - j, y + hold), 0);
								PrivateClearPixel(new Point(x - j, y - hold), 0);
							}
						}
					}
				}
				else
				{
					if (Color == ColorEnum.Black)
					{
						PrivateSetPixel(new Point(x + k, y + hold - 1), Stroke);
						PrivateSetPixel(new Point(x + k, y - hold + 1), Stroke);
						PrivateSetPixel(new Point(x - k, y + hold - 1), Stroke);
						PrivateSetPixel(new Point(x - k, y - hold + 1), Stroke);
					}
					else
					{
						PrivateClearPixel(new Point(x + k, y + hold - 1), Stroke);
						PrivateClearPixel(new Point(x + k, y - hold + 1), Stroke);
						PrivateClearPixel(new Point(x - k, y + hold - 1), Stroke);
						PrivateClearPixel(new Point(x - k, y - hold + 1), Stroke);
					}
				}
				// cache keeps the previous column's height for the gap check.
				cache = hold;
			}
			RefreshDisplay();
		}

		/// <summary>
		/// Draws a triangle using the points provided (P0, P1, P2) allows 
		/// decorating and painting its border with Stroke and Fill.
		/// </summary>
		/// <param name="P0">Point 0</param>
		/// <param name="P1">Point 1</param>
		/// <param name="P2">Point 2</param>
		/// <param name="Stroke">Stroke</param>
		/// <param name="Fill">Fill</param>
		public void DrawTriangle(Point P0, Point P1, Point P2, int Stroke, bool Fill, ColorEnum Color)
		{
			Graphics g = Graphics.FromImage(FrameBuffer);

			if (Color == ColorEnum.Black)
				g.DrawPolygon(new Pen(Brushes.Black, (Stroke * 2) + 1), new Point[3] { new Point(P0.X, P0.Y), new Point(P1.X, P1.Y), new Point(P2.X, P2.Y) });
			else
				g.DrawPolygon(new Pen(Brushes.White, (Stroke * 2) + 1), new Point[3] { new Point(P0.X, P0.Y), new Point(P1.X, P1.Y), new Point(P2.X, P2.Y) });

			if (Fill)
			{
				if (Color == ColorEnum.Black)
					g.FillPolygon(new SolidBrush(System.Drawing.Color.Black), new Point[3] { new Point(P0.X, P0.Y), new Point(P1.X, P1.Y), new Point(P2.X, P2.Y) });
				else
					g.FillPolygon(new SolidBrush(System.Drawing.Color.White), new Point[3] { new Point(P0.X, P0.Y), new Point(P1.X, P1.Y), new Point(P2.X, P2.Y) });
			}

			g.Dispose();
			RefreshDisplay();
		}

		/// <summary>
		/// Draw a text, from the P0 corner can select the Font, Size and Font style; 
		/// faces like Regular, Bold, Italic, or Bold Italic. 
		/// </summary>
		/// <param name="Text">Text</param>
		/// <param name="TextFont">Font Name..</param>
		/// <param name="P0">Upper left corner. Text position</param>
		/// <param name="Color">Color</param>
		public void DrawText(string Text, Font TextFont, Point P0, ColorEnum Color)
		{
			// The text bitmap spans from P0 to the screen edge, so text past the right or bottom
			// edge is clipped. P0 must lie inside the screen, or the size is zero or negative.
			Bitmap bmp = new Bitmap(LargeWidth - P0.X, LargeHeight - P0.Y);
			// Required size
			Graphics g = Graphics.FromImage(bmp);
			if (Color == ColorEnum.Black)
			{
				// The background is painted in the opposite colour so the helper below can key it
				// out when transparency is wanted.
				g.Clear(System.Drawing.Color.White);
				g.DrawString(Text, TextFont, Brushes.Black, new RectangleF(0, 0, bmp.Width, bmp.Height));
			}
			else
			{
				g.Clear(System.Drawing.Color.Black);
				g.DrawString(Text, TextFont, Brushes.White, new RectangleF(0, 0, bmp.Width, bmp.Height));
			}
			g.Dispose();
			DrawText(bmp, P0, true, Color);
		}

		/// <summary>
		/// Draw a text area and adjust a text, from the P0 corner can select the Font, Size and Font style; 
		/// faces like Regular, Bold, Italic, or Bold Italic.
		/// </summary>
		/// <param name="Text"></param>
		/// <param name="TextFont"></param>
		/// <param name="P0"></param>
		/// <param name="Width"></param>
		/// <param name="Height"></param>
		public void DrawText(string Text, Font TextFont, Point P0, int Width, int Height, bool Transparent, ColorEnum Color)
		{
			Bitmap bmp = new Bitmap(Width, Height);
			// Required size
			Graphics g = Graphics.FromImage(bmp);
			if (Color == ColorEnum.Black)
			{
				g.Clear(System.Drawing.Color.White);
				g.DrawString(Text, TextFont, Brushes.Black, new Rectangle(0, 0, Width, Height));
			}
			else
			{
				g.Clear(System.Drawing.Color.Black);
				g.DrawString(Text, TextFont, Brushes.White, new Rectangle(0, 0, Width, Height));
			}
			g.Dispose();
			DrawText(bmp, P0, Transparent, Color);
		}

		/// <summary>
		/// Draw a text, from the corner in a text area can select the Font, Size and 
		/// Font faces Regular, Bold, Italic, or Bold Italic. Can adjust the text to 
		/// the left, to the right of the corner and to center the area of text.
		/// </summary>
		/// <param name="Text">Text</param>
		/// <param name="TextFont">Font Name..</param>
		/// <param name="P0">Corner text area position</param>
		/// <param name="Width">Width area text</param>
		/// <param name="Height">Height area text</param>
		/// <param name="HorizontalAlignment">Horizontal alignment text</param>
		public void DrawText(string Text, Font TextFont, Point P0, int Width, int Height, StringAlignment HorizontalAlignment, bool Transparent, ColorEnum Color)
		{
			StringFormat Format = new StringFormat();
			Format.Alignment = HorizontalAlignment;
			Bitmap bmp = new Bitmap(Width, Height);
			// Required size
			Graphics g = Graphics.FromImage(bmp);
			if (Color == ColorEnum.Black)
			{
				g.Clear(System.Drawing.Color.White);
				g.DrawString(Text, TextFont, Brushes.Black, new Rectangle(0, 0, Width, Height), Format);
			}
			else
			{
				g.Clear(System.Drawing.Color.Black);
				g.DrawString(Text, TextFont, Brushes.White, new Rectangle(0, 0, Width, Height), Format);
			}
			g.Dispose();
			DrawText(bmp, P0, Transparent, Color);
		}

		/// <summary>
		/// Draw a text, from the corner in a text area can select the Font, Size and Font faces Regular, 
		/// Bold, 
		/// Italic, or Bold Italic. Can adjust the text to the left, to the right of the corner and to center
		/// the area of text, also, can adjust the text to the upper corner, 
		/// to the lower corner and to center the area of text.
		/// </summary>
		/// <param name="Text">Text</param>
		/// <param name="TextFont">Font Name..</param>
		/// <param name="P0">Corner text area position</param>
		/// <param name="Width">Width area text</param>
		/// <param name="Height">Height area text</param>
		/// <param name="HorizontalAlignment">Horizontal alignment text</param>
		/// <param name="VerticalAlignment">Vertical alignment text</param>
		public void DrawText(string Text, Font TextFont, Point P0, int Width, int Height, StringAlignment HorizontalAlignment, StringAlignment VerticalAlignment, bool Transparent, ColorEnum Color)
		{
			StringFormat Format = new StringFormat();
			Format.Alignment = HorizontalAlignment;
			Format.LineAlignment = VerticalAlignment;
			Bitmap bmp = new Bitmap(Width, Height);
			// Required size
			Graphics g = Graphics.FromImage(bmp);
			if (Color == ColorEnum.Black)
			{
				g.Clear(System.Drawing.Color.White);
				g.DrawString(Text, TextFont, Brushes.Black, new Rectangle(0, 0, Width, Height), Format);
			}
			else
			{
				g.Clear(System.Drawing.Color.Black);
				g.DrawString(Text, TextFont, Brushes.White, new Rectangle(0, 0, Width, Height), Format);
			}
			g.Dispose();
			DrawText(bmp, P0, Transparent, Color);
		}

		/// <summary>
		/// Renders Bmp through a 1-bit DIB so anti-aliased text snaps to pure black or white before
		/// it is copied into the frame buffer. Bmp is the callers' text bitmap and is disposed here.
		/// </summary>
		private void DrawText(Bitmap Bmp, Point P0, bool Transparent, ColorEnum Color)
		{
			Bitmap monoBmp;
			BitmapInfo bmi = new BitmapInfo();

			// 40 is the size of the BITMAPINFOHEADER part. The palette has 2 entries, index 0
			// black (zeroed) and index 1 white.
			bmi.Size = 40;
			// The DIB is the full screen size, so anything in Bmp beyond 128x64 is dropped.
			bmi.Width = LargeWidth;
			bmi.Height = LargeHeight;
			bmi.Planes = 1;
			bmi.BitCount = 1;
			bmi.ClrUsed = 2;
			bmi.ClrImportant = 2;
			bmi.Colors = new uint[256];
			bmi.Colors[1] = 0x00FFFFFF;

			IntPtr hb = Bmp.GetHbitmap();

			IntPtr screenDC = GetDC(IntPtr.Zero);
			IntPtr sourceDC = CreateCompatibleDC(screenDC);
			SelectObject(sourceDC, hb);

			IntPtr bitsPtr;
			IntPtr dib = CreateDIBSection(IntPtr.Zero, ref bmi, 0, out bitsPtr, IntPtr.Zero, 0);

			IntPtr dibDC = CreateCompatibleDC(screenDC);
			SelectObject(dibDC, dib);

			// 0x00CC0020 is SRCCOPY. Blitting into the 1-bit DIB makes GDI map each source pixel
			// to the nearest palette colour.
			BitBlt(dibDC, 0, 0, Bmp.Width, Bmp.Height, sourceDC, 0, 0, 0x00CC0020);

			monoBmp = Image.FromHbitmap(dib);

			// The DCs and both GDI bitmaps are released only after Image.FromHbitmap has made its
			// managed copy.
			DeleteDC(sourceDC);
			DeleteDC(dibDC);
			ReleaseDC(IntPtr.Zero, screenDC);
			DeleteObject(hb);
			DeleteObject(dib);

			ImageAttributes ia = new ImageAttributes();
			// The transparent colour key drops the background colour chosen by the caller, so only
			// the text colour changes the frame buffer.
			if (Transparent)
			{
				if (Color == ColorEnum.Black)
					ia.SetColorKey(System.Drawing.Color.White, System.Drawing.Color.White);
				else ia.SetColorKey(System.Drawing.Color.Black, System.Drawing.Color.Black);
			}

			Rectangle r0 = new Rectangle(P0.X, P0.Y, Bmp.Width, Bmp.Height);
			Graphics g0 = Graphics.FromImage(FrameBuffer);

			g0.DrawImage(monoBmp, r0, 0, 0, Bmp.Width, Bmp.Height, GraphicsUnit.Pixel, ia);

			g0.Dispose();
			monoBmp.Dispose();
			ia.Dispose();
			Bmp.Dispose();
			RefreshDisplay();
		}

		/// <summary>
		/// Draw an image or a image area from a BMP image.
		/// </summary>
		/// <param name="Bmp">BAP image.</param>
		/// <param name="P0">Upper left corner. Image position.</param>
		/// <param name="Transparent">[true]: Delete the white color. [false]: Sell the white color.</param>
		public void DrawBitmap(Bitmap Bmp, Point P0, bool Transparent)
		{
			Bitmap monoBmp;
			BitmapInfo bmi = new BitmapInfo();

			bmi.Size = 40;
			// The DIB takes the source image's size here, so the whole image is converted to black
			// and white.
			bmi.Width = Bmp.Width;
			bmi.Height = Bmp.Height;
			bmi.Planes = 1;
			bmi.BitCount = 1;
			bmi.ClrUsed = 2;
			bmi.ClrImportant = 2;
			bmi.Colors = new uint[256];
			bmi.Colors[1] = 0x00FFFFFF;

			IntPtr hb = Bmp.GetHbitmap();

			IntPtr screenDC = GetDC(IntPtr.Zero);
			IntPtr sourceDC = CreateCompatibleDC(screenDC);
			SelectObject(sourceDC, hb);

			IntPtr bitsPtr;
			IntPtr dib = CreateDIBSection(IntPtr.Zero, ref bmi, 0, out bitsPtr, IntPtr.Zero, 0);

			IntPtr dibDC = CreateCompatibleDC(screenDC);
			SelectObject(dibDC, dib);

			BitBlt(dibDC, 0, 0, Bmp.Width, Bmp.Height, sourceDC, 0, 0, 0x00CC0020);

			monoBmp = Image.FromHbitmap(dib);

			DeleteDC(sourceDC);
			DeleteDC(dibDC);
			ReleaseDC(IntPtr.Zero, screenDC);
			DeleteObject(hb);
			DeleteObject(dib);

			ImageAttributes ia = new ImageAttributes();
			// Only white is keyed out, whatever the drawing colour.
			if (Transparent) ia.SetColorKey(System.Drawing.Color.White, System.Drawing.Color.White);

			Rectangle r0 = new Rectangle(P0.X, P0.Y, Bmp.Width, Bmp.Height);
			Graphics g0 = Graphics.FromImage(FrameBuffer);

			g0.DrawImage(monoBmp, r0, 0, 0, Bmp.Width, Bmp.Height, GraphicsUnit.Pixel, ia);

			g0.Dispose();
			monoBmp.Dispose();
			ia.Dispose();
			RefreshDisplay();
		}

		/// <summary>
		/// Draw an image or a image area from a BMP image. Use Alligment<br />
		/// parameter to select the type of align.
		/// </summary>
		/// <param name="Bmp">Bitmap to draw.</param>
		/// <param name="Align">Allignement Info.</param>
		/// <param name="Transparent">Enable/Disable color white from LCD transparent image.</param>
		public void DrawBitmap(Bitmap Bmp, AlingmentEnum Align, bool Transparent)
		{
			Point punto0 = new Point();
			int width = Bmp.Size.Width, height = Bmp.Size.Height;

			switch (Align)
			{
				case AlingmentEnum.Left:
					punto0.X = 0;
					// Centre offsets use integer halves. Example: a 64x20 image centred gives
					// (32,22). An image larger than the screen gets a negative offset and is
					// clipped.
					punto0.Y = (LargeHeight - height) / 2;
					break;
				case AlingmentEnum.Center:
					punto0.X = (LargeWidth - width) / 2;
					punto0.Y = (LargeHeight - height) / 2;
					break;
				case AlingmentEnum.Right:
					punto0.X = LargeWidth - width;
					punto0.Y = (LargeHeight - height) / 2;
					break;
				case AlingmentEnum.Top_Left:
					punto0.X = 0;
					punto0.Y = 0;
					break;
				case AlingmentEnum.Top_Center:
					punto0.X = (LargeWidth - width) / 2;
					punto0.Y = 0;
					break;
				case AlingmentEnum.Top_Right:
					punto0.X = LargeWidth - width;
					punto0.Y = 0;
					break;
				case AlingmentEnum.Bottom_Left:
					punto0.X = 0;
					punto0.Y = LargeHeight - height;
					break;
				case AlingmentEnum.Bottom_Center:
					punto0.X = (LargeWidth - width) / 2;
					punto0.Y = LargeHeight - height;
					break;
				case AlingmentEnum.Bottom_Right:
					punto0.X = LargeWidth - width;
					punto0.Y = LargeHeight - height;
					break;
			}
			DrawBitmap(Bmp, punto0, Transparent);
			// DrawBitmap has already refreshed, so this second refresh finds no changed tiles and
			// sends nothing.
			RefreshDisplay();
		}

		/// <summary>
		/// Move a image or a image area from a BMP image.
		/// </summary>
		/// <param name="Bmp">BMP image.</param>
		/// <param name="P0">Upper left corner. Image start position.</param>
		/// <param name="P1">Upper left corner. Image end position.</param>
		/// <param name="Speed">Pixel Speed.</param>
		public void LinearMotion(Bitmap Bmp, Point P0, Point P1, int Speed, bool Transparent)
		{
			// A Speed of 0 or less is treated as 1 pixel per frame.
			if (Speed <= 0) Speed = 1;
			// Each frame starts from a copy of the screen as it was before the animation, so the
			// moving image leaves no trail.
			Bitmap Background = new Bitmap(FrameBuffer);

			int width = Bmp.Size.Width, height = Bmp.Size.Height;

			Point OldP0 = P0; // Old start position
			Point OldP1 = P1; // Old end position
			bool EndFlag = false;
			bool steep = Math.Abs(P1.Y - P0.Y) > Math.Abs(P1.X - P0.X);
			if (steep)
			{
				P0 = new Point(P0.Y, P0.X);
				P1 = new Point(P1.Y, P1.X);
			}
			if (P0.X > P1.X)
			{
				Point auxP = new Point(P0.X, P0.Y);
				P0 = new Point(P1.X, P1.Y);
				P1 = new Point(auxP.X, auxP.Y);
			}
			int deltax = P1.X - P0.X;
			int deltay = Math.Abs(P1.Y - P0.Y);
			int error = deltax / 2;
			int ystep = -1;
			int y = P0.Y;
			if (P0.Y < P1.Y)
				ystep = 1;
			// One cached position is stored per Speed pixels along the major axis. Example: deltax
			// 10 at speed 3 gives 4 positions, at 0, 3, 6 and 9.
			Point[] PCache = new Point[(deltax / Speed) + 1];
			int index = 0;
			for (int x = P0.X; x <= P1.X; x += Speed)
			{
				if (steep)
					PCache[index] = new Point(y - width / 2, x - height / 2);
				else
					PCache[index] = new Point(x - width / 2, y - height / 2);

				for (int j = 0; j < Speed; j++)
				{
					error -= deltay;
					if (error < 0)
					{
						y += ystep;
						error += deltax;
					}
				}
				index++;
			}
			// The endpoint swap may have reversed the path. If the first cached point is not the
			// caller's start, the frames are played backwards.
			if ((PCache[0].X + width / 2 != OldP0.X) || (PCache[0].Y + height / 2 != OldP0.Y))
			{
				for (int i = 1; i <= PCache.Length; i++)
				{
					FrameBuffer.Dispose();
					FrameBuffer = new Bitmap(Background);
					DrawBitmap(Bmp, PCache[PCache.Length - i], Transparent);
					RefreshDisplay();
				}
				if ((PCache[0].X + width / 2 == OldP1.X) && (PCache[0].Y + height / 2 == OldP1.Y))
				{
					EndFlag = true;
				}
			}
			else
			{
				for (int i = 0; i < PCache.Length; i++)
				{
					FrameBuffer.Dispose();
					FrameBuffer = new Bitmap(Background);
					DrawBitmap(Bmp, PCache[i], Transparent);
					RefreshDisplay();
				}
				if ((PCache[PCache.Length - 1].X + width / 2 == OldP1.X) && (PCache[PCache.Length - 1].Y + height / 2 == OldP1.Y))
				{
					EndFlag = true;
				}
			}
			// The sampling step may not land on the end point, as with 9 versus 10 above, so the
			// last frame is redrawn exactly at P1.
			if (!EndFlag)
			{
				FrameBuffer.Dispose();
				FrameBuffer = new Bitmap(Background);
				DrawBitmap(Bmp, new Point(OldP1.X - width / 2, OldP1.Y - height / 2), Transparent);
				RefreshDisplay();
			}
			Background.Dispose();
		}

		/// <summary>
		/// Invert a specific area of the screen.
		/// </summary>
		/// <param name="P0">Start Point</param>
		/// <param name="Width">Width in pixels horizontally</param>
		/// <param name="Height">High in pixels vertically</param>
		public void InvertArea(Point P0, int Width, int Height)
		{
			int X = P0.X, Y = P0.Y;
			for (int j = 0; j < Height; j++)
			{
				for (int i = 0; i < Width; i++)
				{
					// Pixels past the right or bottom edge are skipped, so areas that reach off
					// screen are clipped. Any non-black pixel, transparent included, becomes
					// black.
					if (X < LargeWidth && Y < LargeHeight)
					{
						Color Pixel = FrameBuffer.GetPixel(X, Y);
						if (Pixel.ToArgb() == Color.Black.ToArgb())
						{
							PrivateClearPixel(new Point(X, Y), 0);
						}
						else
						{
							PrivateSetPixel(new Point(X, Y), 0);
						}
					}
					X++;
				}
				X = P0.X;
				Y++;
			}
			RefreshDisplay();
		}

		/// <summary>
		/// Invert a specific predefined area of the screen.
		/// </summary>
		/// <param name="Area">Predefined area to invert.</param>
		public void InvertArea(AreaEnum Area)
		{
			Point P0 = new Point();
			int Width = 0;
			int Height = 0;
			switch (Area)
			{
				case AreaEnum.Half_Left:
					P0.X = 0;
					P0.Y = 0;
					// LargeHeight (64) is half of LargeWidth, so halves and quarters are 64 pixels
					// wide. Example: Half_Right starts at x=64.
					Width = LargeHeight;
					Height = LargeHeight;
					break;
				case AreaEnum.Half_Right:
					P0.X = LargeHeight;
					P0.Y = 0;
					Width = LargeHeight;
					Height = LargeHeight;
					break;
				case AreaEnum.Half_Up:
					P0.X = 0;
					P0.Y = 0;
					Width = LargeWidth;
					Height = 32;
					break;
				case AreaEnum.Half_Bottom:
					P0.X = 0;
					P0.Y = 32;
					Width = LargeWidth;
					Height = 32;
					break;
				case AreaEnum.Top_Left:
					P0.X = 0;
					P0.Y = 0;
					Width = LargeHeight;
					Height = 32;
					break;
				case AreaEnum.Top_Right:
					P0.X = LargeHeight;
					P0.Y = 0;
					Width = LargeHeight;
					Height = 32;
					break;
				case AreaEnum.Bottom_Left:
					P0.X = 0;
					P0.Y = 32;
					Width = LargeHeight;
					Height = 32;
					break;
				case AreaEnum.Bottom_Right:
					P0.X = LargeHeight;
					P0.Y = 32;
					Width = LargeHeight;
					Height = 32;
					break;
				case AreaEnum.All:
					P0.X = 0;
					P0.Y = 0;
					Width = LargeWidth;
					Height = LargeHeight;
					break;
			}
			InvertArea(P0, Width, Height);
			// InvertArea already refreshed, so this call sends nothing new.
			RefreshDisplay();
		}
		#endregion
	}
}
