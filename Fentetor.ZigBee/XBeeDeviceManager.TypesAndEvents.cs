using System;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Text;
using System.Timers;

namespace Fentetor.ZigBee
{
    /// <summary>
    /// Device Manger class.
    /// </summary>
    public partial class XBeeDeviceManager : XBeeSerialPort
    {
        /// <summary>
        /// Replies to text commands are matched byte for byte, so the trailing carriage return is
        /// part of the expected reply. These arrays are static and shared by every instance.
        /// </summary>
        private static byte[] OK = ASCIIEncoding.ASCII.GetBytes("OK\r");
        private static byte[] ERROR = ASCIIEncoding.ASCII.GetBytes("ERROR\r");

        /// <summary>
        /// Pairs the status byte of an AT command response with whatever data bytes followed it.
        /// </summary>
        private struct ATCmdRsp
        {
            public StatusRspEnum CmdStatus;
            public byte[] CmdData;
        }

        /// <summary>
        /// API Modes.
        /// </summary>
        public enum APIModeEnum : byte
        {
            /// <summary>
            /// Simple UART mode, without escape bytes.
            /// </summary>
            Enabled = 1,
            /// <summary>
            /// API Mode with escaped frames.
            /// </summary>
            Enabled_With_Escaped = 2
        }
        /// <summary>
        /// Baud Rate options.
        /// </summary>
        public enum BaudRateEnum : byte
        {
            /// <summary>
            /// 1200 bps
            /// </summary>
            _1200 = 0,
            /// <summary>
            /// 2400 bps
            /// </summary>
            _2400 = 1,
            /// <summary>
            /// 4800 bps
            /// </summary>
            _4800 = 2,
            /// <summary>
            /// 9600 bps
            /// </summary>
            _9600 = 3,
            /// <summary>
            /// 19200 bps
            /// </summary>
            _19200 = 4,
            /// <summary>
            /// 38400 bps
            /// </summary>
            _38400 = 5,
            /// <summary>
            /// 57600 bps
            /// </summary>
            _57600 = 6,
            /// <summary>
            /// 115200 bps
            /// </summary>
            _115200 = 7,
        }
        /// <summary>
        /// Parity options.
        /// </summary>
        public enum ParityEnum : byte
        {
            /// <summary>
            /// No Parity
            /// </summary>
            None = 0,
            /// <summary>
            /// Use Even Parity
            /// </summary>
            Even = 1,
            /// <summary>
            /// Use Odd Parity
            /// </summary>
            Odd = 2,
            /// <summary>
            /// Always set to 1
            /// </summary>
            Mark = 3,
        }
        /// <summary>
        /// Use a constant FrameID, autoincrement FrameID or random FrameID.
        /// </summary>
        public enum FrameIdModeEnum
        {
            /// <summary>
            /// Automatically increment FrameID each time
            /// </summary>
            Autoincrement = 0,
            /// <summary>
            /// Random FrameID
            /// </summary>
            Random = 1,
            /// <summary>
            /// Constant FrameID
            /// </summary>
            Constant = 2
        }
        /// <summary>
        /// Each value is the frame type byte as sent or received on the wire, so values must not be
        /// renumbered. Request types sit below 0x80 and response or indicator types have the high
        /// bit set. For example, AT_Cmd_Req 0x08 is answered by AT_Cmd_Rsp 0x88, and
        /// Remote_AT_Cmd_Req 0x17 by Remote_AT_Cmd_Rsp 0x97.
        /// </summary>
        private enum FrameTypeEnum : byte
        {
            AT_Cmd_Req = 0x08,
            AT_Cmd_Queue_Req = 0x09,
            Tx_Req = 0x10,
            Explicit_Tx_Req = 0x11,
            Remote_AT_Cmd_Req = 0x17,
            Source_Route = 0x21,
            AT_Cmd_Rsp = 0x88,
            Modem_Status = 0x8A,
            Tx_Status = 0x8B,
            Rx_Packet = 0x90,
            Explicit_Rx_Packet = 0x91,
            IO_Sample = 0x92,
            Sensor_Sample = 0x94,
            Node_Ident = 0x95,
            Remote_AT_Cmd_Rsp = 0x97,
            Firmware_Update_Status = 0xA0,
            Route_Record = 0xA1,
        }
        /// <summary>
        /// The numeric values are cast directly from the status byte of a response, so their order
        /// and values are fixed.
        /// </summary>
        private enum StatusRspEnum : byte
        {
            Ok = 0,
            Error = 1,
            Invalid_Command = 2,
            Invalid_Parameter = 3
        }
        /// <summary>
        /// Values are the literal bytes exchanged with the bootloader, so changing one breaks
        /// matching against received bytes.
        /// </summary>
        private enum BootloaderTypeEnum : byte
        {
            Acknowledged = 0x06,
            No_Acknowledged = 0x15,
            No_Mac_Acknowledged = 0x40,
            Query = 0x51,
            Query_Rsp = 0x52,
        }
        /// <summary>
        /// Stored as ushort so the values can be compared against 16-bit quantities.
        /// </summary>
        internal enum FirmwareEnum : ushort
        {
            ZNet = 0x1000,
            ZB = 0x2000
        }
        /// <summary>
        /// Fires whenever a parameter is received in an RX Packet frame.
        /// </summary>
        public event ReceivePacketEventHandler ReceivePacket
        {
            // Synchronized on an instance accessor locks the instance itself. Subscribing and
            // unsubscribing are therefore serialized with every other synchronized member of this
            // object. The same applies to each event accessor below.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ReceivePacketHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ReceivePacketHandler -= value; }
        }
        /// <summary>
        /// Fires whenever a parameter is received in an RX Packet frame.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="ReceivedData">Data from a frame.</param>
        public delegate void ReceivePacketEventHandler(XBeeDeviceManager sender, byte[] ReceivedData);

        /// <summary>
        /// Internal counterpart of the public events. It carries both the 64-bit and 16-bit source
        /// addresses, which the public RouteRecord handler does not receive.
        /// </summary>
        internal event XDMRouteRecordEventHandler XDMRouteRecord
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { XDMRouteRecordHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { XDMRouteRecordHandler -= value; }
        }
        /// <summary>
        /// NumberAddresses is passed alongside Addresses, so a handler can read the count without
        /// relying on the array length.
        /// </summary>
        internal delegate void XDMRouteRecordEventHandler(XBeeDeviceManager sender, ulong IEEEAddress, ushort NwkAddress, ReceiveOptionsEnum Options, byte NumberAddresses, ushort[] Addresses);

        /// <summary>
        /// Fires whenever a parameter is received in a Modem Status frame.
        /// </summary>
        public event ModemStatusEventHandler ModemStatus
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ModemStatusHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ModemStatusHandler -= value; }
        }
        /// <summary>
        /// Fires whenever a parameter is received in a Modem Status frame.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="Status">Result of an Association operation.</param>
        public delegate void ModemStatusEventHandler(XBeeDeviceManager sender, ModemStatusEnum Status);

        /// <summary>
        /// Same parameter list as ModemStatusEventHandler, but a separate delegate type. In C# an
        /// instance of one cannot be assigned to the other without wrapping it.
        /// </summary>
        internal delegate void XDMModemStatusEventHandler(XBeeDeviceManager sender, ModemStatusEnum Status);

        /// <summary>
        /// Fires whenever a parameter is received in an IO Sample frame.
        /// </summary>
        public event IOSampleEventHandler IOSample
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { IOSampleHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { IOSampleHandler -= value; }
        }
        /// <summary>
        /// Fires whenever a parameter is received in an IO Sample frame.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="Options">Device Self Discovered (5), Device Discovered (4), Overflow (3), Broadcast (2), Acknowledged (1)</param>
        /// <param name="NumberOfSamples">Number of samples in this RX IO sample.</param>
        /// <param name="DigitalMask">Digital IO Pins Mask.</param>
        /// <param name="AnalogMask">Analog IO Pins Mask.</param>
        /// <param name="DigitalSamples">Digital Data Pins Data.</param>
        /// <param name="AnalogSamples">Analog Data Pins Data.</param>
        public delegate void IOSampleEventHandler(XBeeDeviceManager sender, ReceiveOptionsEnum Options, byte NumberOfSamples, ushort? DigitalMask, byte? AnalogMask, ushort? DigitalSamples, ushort[] AnalogSamples);

        /// <summary>
        /// Extends IOSampleEventHandler with the sender's 64-bit and 16-bit addresses. The nullable
        /// masks and samples let a handler receive a frame that carries only digital or only analog
        /// data.
        /// </summary>
        internal delegate void XDMIOSampleEventHandler(XBeeDeviceManager sender, ulong IEEEAddress, ushort NwkAddress, ReceiveOptionsEnum Options, byte NumberOfSamples, ushort? DigitalMask, byte? AnalogMask, ushort? DigitalSamples, ushort[] AnalogSamples);

        /// <summary>
        /// Every field except the data is nullable, so one delegate can serve receive frames with
        /// different field sets. Handlers must check HasValue before use.
        /// </summary>
        internal delegate void XDMReceivePacketEventHandler(XBeeDeviceManager sender, ulong? IEEEAddress, ushort? NwkAddress, byte? SourceEndpoint, byte? DestinationEndpoint, ushort? ClusterID, ushort? ProfileID, ReceiveOptionsEnum? Options, byte[] ReceivedData);

        /// <summary>
        /// Sensors and Samples are separate arrays, so a handler pairs them by index. Temperature
        /// is nullable and may be absent.
        /// </summary>
        internal delegate void XDMSensorSampleEventHandler(XBeeDeviceManager sender, ulong IEEEAddress, ushort NwkAddress, ReceiveOptionsEnum Options, SensorTypeEnum[] Sensors, ushort[] Samples, ushort? Temperature);

        /// <summary>
        /// Fires whenever a parameter is received in a Node Identification indicator frame.
        /// </summary>
        public event NodeIdentificationEventHandler NodeIdentification
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { NodeIdentificationHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { NodeIdentificationHandler -= value; }
        }
        /// <summary>
        /// Fires whenever a parameter is received in a Node Identification indicator frame.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="Options">Options</param>
        /// <param name="IEEEAddress">64-bit address of the sender.</param>
        /// <param name="NwkAddress">16-bit address of the sender.</param>
        /// <param name="NodeIdentifier">IEEEAddress of the sender.</param>
        /// <param name="Parent">16-bit address of the sender’s parent network address.</param>
        /// <param name="DeviceType">Device type identifier.</param>
        /// <param name="SourceEvent">Source event.</param>
        /// <param name="ProfileID">Profile-ID that is used for the transmission.</param>
        /// <param name="ManufacturerID">Manufacturer ID.</param>
        /// <param name="DeviceTypeID">Fentetor device type identifier value .</param>
        public delegate void NodeIdentificationEventHandler(
            XBeeDeviceManager sender, ReceiveOptionsEnum Options, ulong IEEEAddress, ushort NwkAddress,
            string NodeIdentifier, ushort Parent, NodeTypeEnum DeviceType,
            SourceEventEnum SourceEvent, ushort ProfileID, ushort ManufacturerID, uint? DeviceTypeID);

        /// <summary>
        /// Mirrors NodeIdentificationEventHandler parameter for parameter, but is a distinct
        /// internal type. DeviceTypeID stays nullable in both.
        /// </summary>
        internal delegate void XDMNodeIdentificationEventHandler(XBeeDeviceManager sender, ReceiveOptionsEnum Options, ulong IEEEAddress, ushort NwkAddress, string NodeIdentifier, ushort Parent, NodeTypeEnum DeviceType, SourceEventEnum SourceEvent, ushort ProfileID, ushort ManufacturerID, uint? DeviceTypeID);

        /// <summary>
        /// Fires whenever a parameter is received in a Route Record Indicator frame.
        /// </summary>
        public event RouteRecordEventHandler RouteRecord
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { RouteRecordHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { RouteRecordHandler -= value; }
        }
        /// <summary>
        /// Fires whenever a parameter is received in a Route Record Indicator frame.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="Options">Options.</param>
        /// <param name="NumberAddresses">Number of addresses.</param>
        /// <param name="Addresses">Addresses.</param>
        public delegate void RouteRecordEventHandler(XBeeDeviceManager sender, ReceiveOptionsEnum Options, byte NumberAddresses, ushort[] Addresses);
    }
}
