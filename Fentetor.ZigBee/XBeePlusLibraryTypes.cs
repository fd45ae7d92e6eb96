/*
 * Shared value types for the ZigBee device classes: byte- and ushort-backed enums whose numeric
 * values are the codes exchanged with the modules, and plain structs holding readings, node
 * details, display replies, transmit status and I/O sample sets. The enums carry no logic, so what
 * counts is each member's underlying number, not its name, whenever a raw value is cast to them.
 * The structs are value types, so a copy handed out by a property is independent of the field it
 * came from.
 */
using System;
using System.IO.Ports;

namespace Fentetor.ZigBee
{
   #region Library - Enumerations
	/// <summary>
	/// Each member is a single bit, so several options can be OR-ed into one byte; a combined value
	/// has no named member and prints as its number.
	/// </summary>
	public enum TransmitOptionsEnum : byte
	{
		Unicast_Packet = 0x01,
		Multicast_Packet = 0x08,
		Enable_APS_Encryption = 0x20,
		Extended_Transmission_Timeout = 0x40,
	}

	public enum DeliveryEnum : byte
	{
		Success = 0x00,
		CCA_Failure = 0x02,
		Invalid_Destination_Endpoint = 0x15,
		Network_ACK_Failure = 0x21,
		Not_Joined_To_Network = 0x22,
		Self_Addressed = 0x23,
		Address_Not_Found = 0x24,
		Route_Not_Found = 0x25,
		Data_Too_Large = 0x74,
	}

	public enum DiscoveryEnum : byte
	{
		No_Discovery_Overhead = 0x00,
		Address_Discovery = 0x01,
		Route_Discovery = 0x02,
		Address_And_Route_Discovery = 0x03,
	}

	/// <summary>
	/// Each member is one bit, so one received options byte can carry several, e.g. 0x21 is
	/// acknowledged plus encrypted.
	/// </summary>
	public enum ReceiveOptionsEnum : byte
	{
		Packet_Acknowledged = 0x01,
		Broadcast_Packet = 0x02,
		Packet_Encrypted = 0x20,
		Packet_From_End_Device = 0x40,
	}

	public enum SourceEventEnum : byte
	{
		Push_Button_Event = 0x01,
		Joining_Event = 0x02,
		Power_Cycle_Event = 0x03,
	}

	public enum ModemStatusEnum : byte
	{
		Hardware_Reset = 0x00,
		Watchdog_Reset = 0x01,
		Associated = 0x02,
		Disassociated = 0x03,
		Synchronization_Lost = 0x04,
		Coordinator_Realignment = 0x05,
		Coordinator_Started = 0x06,
	}

	/// <summary>
	/// Each step doubles the time: value n stands for 15.36 ms × 2^n, so 0x03 is 15.36 × 8 = 122.88
	/// ms.
	/// </summary>
	public enum ScanTimesEnum : byte
	{
		_15_36ms = 0x00,
		_30_72ms = 0x01,
		_61_44ms = 0x02,
		_122_88ms = 0x03,
		_245_76ms = 0x04,
		_491_52ms = 0x05,
		_983_04ms = 0x06,
		_1966_08ms = 0x07,
	}

	public enum SleepModeEnum : byte
	{
		Disabled = 0x00,
		Pin_Sleep = 0x01,
		Cyclic_Sleep = 0x04,
		Cyclic_Sleep_Pin_Wake = 0x05,
	}

	public enum NodeTypeEnum : byte
	{
		Coordinator = 0x00,
		Router = 0x01,
		End_Device = 0x02,
	}

	// XBeeSensor
	public enum AD0DIO0Enum : byte
	{
		Disabled = 0x00,
		Commissioning_Button = 0x01,
		Analog_Input = 0x02,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum AD1DIO1Enum : byte
	{
		Disabled = 0x00,
		Analog_Input = 0x02,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum AD2DIO2Enum : byte
	{
		Disabled = 0x00,
		Analog_Input = 0x02,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum AD3DIO3Enum : byte
	{
		Disabled = 0x00,
		Analog_Input = 0x02,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum PWM0Enum : byte
	{
		Disabled = 0x00,
		RSSI_PWM = 0x01,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum DIO4Enum : byte
	{
		Disabled = 0x00,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum DIO5Enum : byte
	{
		Disabled = 0x00,
		Associated_LED = 0x01,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum DIO6Enum : byte
	{
		Disabled = 0x00,
		RTS_Flow_Control = 0x01,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum DIO7Enum : byte
	{
		Disabled = 0x00,
		CTS_Flow_Control = 0x01,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05,
		RS485_Low = 0x06,
		RS485_High = 0x07,
	}

	public enum DIO8Enum : byte
	{
		Disabled = 0x00,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum DIO11Enum : byte
	{
		/// <summary>
		/// For DIO11 and DIO12, 0x00 is an unmonitored digital input rather than disabled;
		/// XBeeSensor uses the monitored code 0x03 for its battery pin.
		/// </summary>
		Digital_Input_Unmonitored = 0x00,
		Digital_Input_Monitored = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum DIO12Enum : byte
	{
		Digital_Input_Unmonitored = 0x00,
		Digital_Input_Monitored = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum DIO13Enum : byte
	{
		Disabled = 0x00,
		Digital_Input = 0x03,
		Digital_Output_Low = 0x04,
		Digital_Output_High = 0x05
	}

	public enum SensorTypeEnum : byte
	{
		AD = 0x01,
		Temperature = 0x02,
		Water_Present = 0x60,
		Accelerometer = 0x03,
		RSSI = 0x04,
		SupplyVoltage = 0x05,
	}

	/// <summary>
	/// TimeStamp stays null until a sample has been stored, which tells a real reading from the
	/// zero Value set at construction.
	/// </summary>
	public struct ChannelSourceDevice
	{
		public String Name;
		public String Unit;
		public Single Value;
		public DateTime? TimeStamp;
	}
	/// <summary>
	/// XBeeSensor sets Value to true when its battery input bit reads 0; TimeStamp is null before
	/// the first sample.
	/// </summary>
	public struct BatterySourceDevice
	{
		public String Name;
		public bool Value;
		public DateTime? TimeStamp;
	}

    // XBeeScanner
	public enum AssociationIndicationsEnum : byte
	{
		Successful_completion = 0x00,
		Attempted_to_join_a_device_that_did_not_respond = 0xAB,
		Network_security_key_received_unsecured = 0xAC,
		Network_security_key_not_received = 0xAD,
		Joining_device_does_not_have_the_right_preconfigured_link_key = 0xAF,
		Scan_found_no_PANs = 0x21,
		Scan_found_no_valid_PANs_based_on_current_Scan_Channels_and_Extended_PAN_ID_settings = 0x22,
		Node_Join_Time_expired = 0x23,
		Node_Joining_attempt_failed = 0x27,
		Coordinator_Start_attempt_failed = 0x2A,
		Scanning_for_a_Parent = 0xFF,
		Checking_for_an_existing_coordinator = 0x2B
	}

	public enum ProductTypeEnum : ushort
	{
		Unspecified = 0x0000,
		ConnectPort_X8 = 0x0001,
		ConnectPort_X4 = 0x0002,
		ConnectPort_X2 = 0x0003,
		Commissioning_Tool = 0x0004,
		XBee_RS232_Adapter = 0x0005,
		XBee_RS485_Adapter = 0x0006,
		XBee_Sensor_Adapter = 0x0007,
		XBee_Wall_Router = 0x0008,
		XBee_RS232_PH = 0x0009,
		XBee_DIO_Adapter = 0x000A,
		XBee_AIO_Adapter = 0x000B,
		XStick = 0x000C,
		XBee_Sensor_LTH = 0x000D,
		XBee_Sensor_LT = 0x000E,
		XBee_rpm_SmartPlug = 0x000F,
		XBee_USB_Dongle = 0x0010,
		XBee_Large_Display = 0x0011,
		XBee_Small_Display = 0x0012,
		ConnectPort_HCG = 0x0013,
		Embedded_Gateway = 0x0014,
		ConnectPort_X3 = 0x0015,
		NET_OS_Device = 0x0016,
	}

	public enum ModuleTypeEnum : ushort
	{
		Unspecified = 0x0000,
		XBee_802154 = 0x0001,
		XBee_ZNet25 = 0x0002,
		XBee_ZB = 0x0003,
		XBee_FentetorMesh900 = 0x0004,
		XBee_FentetorMesh24 = 0x0005,
		XBee_868 = 0x0006,
		XBee_DP900 = 0x0007,
	}

	/// <summary>
	/// Addresses keep their wire widths, 64-bit IEEE and 16-bit network; DeviceTypeId is nullable
	/// so a missing identifier differs from 0.
	/// </summary>
	public struct Node
	{
		public ulong IEEEAddress;
		public ushort NetworkAddress;
		public String Identifier;
		public ushort ParentNetworkAddress;
		public NodeTypeEnum NodeType;
		public ushort ProfileId;
		public ushort ManufacturerId;
		public uint? DeviceTypeId;
	}

    // XBee AD8
	public struct DisplayResponse
	{
		public byte? StatusRsp;
		public byte[] CmdRsp;
	}

	public struct DisplayStatus
	{
		public bool PowerControlEnabled;
		public bool BatteryLow;
		public bool DisplayInverted;
		public bool BacklightOn;
		public bool DisplayOn;
		public bool WatchdogExpired;
		public bool LastCmdError;
	}

    // XBeeDevice
    public struct TransmitStatus
	{
		public ushort? NetworkAddress;
		public byte? RetryCount;
		public DeliveryEnum? DeliveryStatus;
		public DiscoveryEnum? DiscoveryStatus;
	}

	/// <summary>
	/// Masks and DigitalSamples are nullable, so a sample set without digital or analog channels
	/// can leave those parts unset.
	/// </summary>
	public struct Samples
	{
		public byte NumberOfSamples;
		public ushort? DigitalMask;
		public byte? AnalogMask;
		public ushort? DigitalSamples;
		public ushort[] AnalogSamples;
	}
#endregion
}
