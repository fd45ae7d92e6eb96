/*
 * Builds XBee API frames and transparent-mode AT command strings, sends them through the serial
 * port, and turns the replies into ATCmdRsp or TransmitStatus values. The public getters and
 * setters call the private ATCommand overloads, which pick transparent text commands, local API AT
 * frames or remote AT frames from OperationMode and XDMRemoteATCmdEnable. API paths pack frame
 * data, wrap it with GetFrame and wait in SendFrame; every wait loop sets WaitXBeeRsp, sends, then
 * polls until the flag turns false or the timeout passes, and reads XBeeRspFrame. The cached
 * XDMDestIEEEAddr and XDMDestNwkAddr are written by DestinationAddress and read by remote AT
 * commands, source routes and transmit frames, so the destination must be set first. Radio errors
 * become exceptions prefixed with the public method's name, and timeouts stay TimeoutException.
 */
using System;
using System.IO.Ports;
using System.Text;

using System.Threading;

namespace Fentetor.ZigBee
{
    public partial class XBeeDeviceManager : XBeeSerialPort
    {
        //Methods for General Programming

        public void CreateSourceRoute(ushort[] Addresses)
        {
            // Source route frames exist only in API mode, so transparent mode throws before any
            // frame is built or sent.
            if (OperationMode == OperationModeEnum.Transparent)
            {
                throw new NotSupportedException("CreateSourceRoute. This method is only supported in API operation mode.");
            }

            // Fourteen header bytes plus two bytes per hop; three addresses give 0x0E + 6 = 20
            // bytes.
            byte[] FrameData = new byte[0x0E + (Addresses.Length * 2)];

            FrameData[0] = (byte)FrameTypeEnum.Source_Route;

            // Frame ID zero; the frame goes out through XBeeSerialPortTx rather than SendFrame, so
            // nothing waits for a reply.
            FrameData[1] = 0x00;

            // The 64-bit destination fills bytes 2 to 9 and the 16-bit one fills bytes 10 and 11.
            // Both come from the cache that DestinationAddress(ulong) fills, so that call has to
            // come first.
            Array.Copy(XDMHelperMethods.UlongToByte(XDMDestIEEEAddr), 0, FrameData, 2, 8);

            Array.Copy(XDMHelperMethods.UshortToByte(XDMDestNwkAddr), 0, FrameData, 10, 2);

            // Byte 12 stays zero and byte 13 holds the hop count.
            FrameData[12] = 0x00;

            //Number of Addresses.
            FrameData[13] = (byte)Addresses.Length;

            for (int i = 0; i < Addresses.Length; i++)
            {
                // Hops keep their array order at offset 14 + 2i, so the second address (i = 1)
                // lands in bytes 16 and 17.
                Array.Copy(XDMHelperMethods.UshortToByte(Addresses[i]), 0, FrameData, 14 + (i * 2), 2);
            }

            byte[] TxFrame = GetFrame(FrameData);

            //Without response.
            XBeeSerialPortTx(TxFrame);
        }

        //Destination Address Method; General
        public bool DestinationAddress(ulong IEEEAddress)
        {
            // The first four bytes of the 64-bit address become the DH parameter and the last four
            // the DL parameter.
            byte[] SubFrame = XDMHelperMethods.UlongToByte(IEEEAddress);

            byte[] DH = new byte[4];
            byte[] DL = new byte[4];

            Array.Copy(SubFrame, 0, DH, 0, 4);
            Array.Copy(SubFrame, 4, DL, 0, 4);

            bool Found = false;
            ushort Address = 0;

            // Only two addresses skip the node list: 0 maps to network address 0, and 0xFFFF maps
            // to 0xFFFE. That 0xFFFF and 0xFFFE pair is the one APITransmit and
            // APIExplicitTransmit send with frame ID zero.
            if (IEEEAddress == 0)
            {
                Address = 0;
            }
            else if (IEEEAddress == 0xFFFF)
            {
                Address = 0xFFFE;
            }
            else
            {
                // Any other address must already be in NetworkNodes (none before a discovery has
                // succeeded). Otherwise the call throws before any command is sent.
                for (int i = 0; NetworkNodes != null && i < NetworkNodes.Length; i++)
                {
                    // The first node whose IEEE address matches supplies the cached network
                    // address.
                    if (NetworkNodes[i].IEEEAddress == IEEEAddress)
                    {
                        Address = NetworkNodes[i].NetworkAddress;
                        Found = true;
                        break;
                    }
                }

                if (!Found)
                {
                    throw new Exception("DestinationAddress. Invalid parameter.");
                }
            }

            // DH is sent before DL. If DH succeeds and DL then fails or throws, the radio already
            // holds the new high half.
            ATCmdRsp CmdRspDH, CmdRspDL;

            try
            {
                CmdRspDH = ATCommand("DH", DH);
                CmdRspDL = ATCommand("DL", DL);
            }
            catch (TimeoutException e)
            {
                // Timeouts stay TimeoutException so callers can tell them apart. Any other
                // exception is rewrapped as a plain Exception, which loses its original type.
                throw new TimeoutException("DestinationAddress. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DestinationAddress. " + e.Message);
            }

            // Both replies must be Ok. Under remote configuration the cache is left alone, because
            // APIRemoteATCommand addresses its frames to XDMDestIEEEAddr, and overwriting it would
            // send later remote commands to a different node.
            if ((CmdRspDH.CmdStatus == StatusRspEnum.Ok) && (CmdRspDL.CmdStatus == StatusRspEnum.Ok))
            {
                if (!XDMRemoteATCmdEnable)
                {
                    XDMDestIEEEAddr = IEEEAddress;
                    XDMDestNwkAddr = Address;
                }

                return true;
            }

            // A non-Ok status from either command returns false and leaves the cache unchanged.
            return false;
        }

        //Methods to send an AT Command and return the value.
        public ulong DestinationAddress()
        {
            ATCmdRsp CmdRspDH, CmdRspDL;

            try
            {
                CmdRspDH = ATCommand("DH");
                CmdRspDL = ATCommand("DL");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DestinationAddress. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DestinationAddress. " + e.Message);
            }

            if ((CmdRspDH.CmdStatus == StatusRspEnum.Ok) && (CmdRspDL.CmdStatus == StatusRspEnum.Ok))
            {
                // The high half is shifted up 32 bits and the low half added; DH = 1 and DL = 2
                // give 0x0000000100000002. Only the 64-bit cache is updated, never XDMDestNwkAddr.
                ulong Address = (XDMHelperMethods.ByteToUint(CmdRspDH.CmdData) * 0x100000000UL) +
                    XDMHelperMethods.ByteToUint(CmdRspDL.CmdData);

                // Under remote configuration the cache is not refreshed; the value read is returned.
                if (!XDMRemoteATCmdEnable)
                {
                    XDMDestIEEEAddr = Address;
                }

                return Address;
            }

            throw new Exception("DestinationAddress. Error.");
        }

        public ushort NetworkAddress()
        {
            ATCmdRsp CmdRsp;

            try
            {
                CmdRsp = ATCommand("MY");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("NetworkAddress. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("NetworkAddress. " + e.Message);
            }

            // An Ok reply's data is read as a 16-bit value; any other status throws.
            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(CmdRsp.CmdData);
            }

            throw new Exception("NetworkAddress. Error.");
        }

        public ushort ParentNetworkAddress()
        {
            ATCmdRsp CmdRsp;

            try
            {
                CmdRsp = ATCommand("MP");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("ParentNetworkAddress. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("ParentNetworkAddress. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(CmdRsp.CmdData);
            }
            // Invalid_Command gets its own message; every other non-Ok status falls through to the
            // generic error.
            if (CmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new Exception("ParentNetworkAddress. Invalid command. This command is only supported in end devices nodes.");
            }

            throw new Exception("ParentNetworkAddress. Error.");
        }

        public byte NumberOfChildren()
        {
            ATCmdRsp CmdRsp;

            try
            {
                CmdRsp = ATCommand("NC");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("NumberOfChildren. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("NumberOfChildren. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // Only the first data byte of an Ok reply is returned.
                return CmdRsp.CmdData[0];
            }
            if (CmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new Exception("NumberOfChildren. Invalid command. This command is only supported in coordinators and routers nodes.");
            }

            throw new Exception("NumberOfChildren. Error.");
        }

        public ulong SerialNumber()
        {
            ATCmdRsp CmdRspSH, CmdRspSL;

            try
            {
                CmdRspSH = ATCommand("SH");
                CmdRspSL = ATCommand("SL");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SerialNumber. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SerialNumber. " + e.Message);
            }

            if ((CmdRspSH.CmdStatus == StatusRspEnum.Ok) && (CmdRspSL.CmdStatus == StatusRspEnum.Ok))
            {
                // Same high-times-2^32-plus-low combination as DestinationAddress(); nothing is
                // cached.
                return (XDMHelperMethods.ByteToUint(CmdRspSH.CmdData) * 0x100000000UL) +
                            XDMHelperMethods.ByteToUint(CmdRspSL.CmdData);
            }

            throw new Exception("SerialNumber. Error.");
        }

        public string NodeIdentifier()
        {
            ATCmdRsp CmdRsp;

            try
            {
                CmdRsp = ATCommand("NI");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("NodeIdentifier. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("NodeIdentifier. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // The reply bytes are decoded with XDMEncoding. In transparent mode an NI reply
                // reaches here as raw text with its trailing carriage return removed rather than
                // hex-decoded, so both paths give text bytes.
                return XDMEncoding.GetString(CmdRsp.CmdData, 0, CmdRsp.CmdData.Length);
            }

            throw new Exception("NodeIdentifier. Error.");
        }

        public bool NodeIdentifier(string Identifier)
        {
            ATCmdRsp CmdRsp;

            try
            {
                // The string overload sends the text as is in transparent mode and ASCII-encodes
                // it for API frames, so it is never hex-encoded.
                CmdRsp = ATCommand("NI", Identifier);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("NodeIdentifier. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("NodeIdentifier. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // After an Ok reply the local node list is updated. Remote mode renames the entry
                // matching the cached destination, or none if nothing matches, and still returns
                // true. Local mode renames NetworkNodes[0], so the list must already hold entries.
                if (XDMRemoteATCmdEnable)
                {
                    for (int i = 0; i < NetworkNodes.Length; i++)
                    {
                        if (NetworkNodes[i].IEEEAddress == XDMDestIEEEAddr)
                        {
                            NetworkNodes[i].Identifier = Identifier;
                            break;
                        }
                    }
                }
                else
                {
                    NetworkNodes[0].Identifier = Identifier;
                }

                return true;
            }
            // Invalid_Parameter throws; any other non-Ok status returns false.
            if (CmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("NodeIdentifier. Invalid parameter.");
            }

            return false;
        }

        public uint DeviceTypeIdentifier()
        {
            ATCmdRsp CmdRsp;

            try
            {
                CmdRsp = ATCommand("DD");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DeviceTypeIdentifier. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DeviceTypeIdentifier. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // The reply data is read as a 32-bit value through ByteToUint.
                return XDMHelperMethods.ByteToUint(CmdRsp.CmdData);
            }

            throw new Exception("DeviceTypeIdentifier. Error.");
        }

        //ATCommand Methods
        private ATCmdRsp ATCommand(string Command)
        {
            // Transparent mode is checked first, so XDMRemoteATCmdEnable has no effect there. An
            // empty parameter array sends the command as a query with no value.
            if (OperationMode == OperationModeEnum.Transparent)
            {
                return TransparentATCommand(Command, new byte[0]);
            }

            if (!XDMRemoteATCmdEnable)
            {
                return APIATCommand(Command, new byte[0]);
            }

            return APIRemoteATCommand(Command, new byte[0]);
        }

        private ATCmdRsp ATCommand(string Command, byte[] Parameter)
        {
            if (OperationMode == OperationModeEnum.Transparent)
            {
                return TransparentATCommand(Command, Parameter);
            }

            if (!XDMRemoteATCmdEnable)
            {
                return APIATCommand(Command, Parameter);
            }

            return APIRemoteATCommand(Command, Parameter);
        }

        /// <summary>
        /// Unlike the byte[] overload, transparent mode gets the raw text rather than its hex
        /// digits.
        /// </summary>
        private ATCmdRsp ATCommand(string Command, string Parameter)
        {
            if (OperationMode == OperationModeEnum.Transparent)
            {
                return TransparentATCommand(Command, Parameter);
            }

            if (!XDMRemoteATCmdEnable)
            {
                return APIATCommand(Command, Encoding.ASCII.GetBytes(Parameter));
            }

            return APIRemoteATCommand(Command, Encoding.ASCII.GetBytes(Parameter));
        }

        private ATCmdRsp ATCommand(string Command, byte Parameter)
        {
            // A single byte is wrapped in a one-element array so all three paths take the same
            // parameter form.
            byte[] CmdParameter = new byte[1];
            CmdParameter[0] = Parameter;

            if (OperationMode == OperationModeEnum.Transparent)
            {
                return TransparentATCommand(Command, CmdParameter);
            }

            if (!XDMRemoteATCmdEnable)
            {
                return APIATCommand(Command, CmdParameter);
            }

            return APIRemoteATCommand(Command, CmdParameter);
        }

        private ATCmdRsp ATCommand(string Command, ushort Parameter)
        {
            if (OperationMode == OperationModeEnum.Transparent)
            {
                // The value goes out as the byte array UshortToByte produces; in transparent mode
                // those bytes are then written as hex digits.
                return TransparentATCommand(Command, XDMHelperMethods.UshortToByte(Parameter));
            }

            if (!XDMRemoteATCmdEnable)
            {
                return APIATCommand(Command, XDMHelperMethods.UshortToByte(Parameter));
            }

            return APIRemoteATCommand(Command, XDMHelperMethods.UshortToByte(Parameter));
        }

        private ATCmdRsp ATCommand(string Command, uint Parameter)
        {
            if (OperationMode == OperationModeEnum.Transparent)
            {
                // Same as the ushort overload but with the bytes from UintToByte.
                return TransparentATCommand(Command, XDMHelperMethods.UintToByte(Parameter));
            }

            if (!XDMRemoteATCmdEnable)
            {
                return APIATCommand(Command, XDMHelperMethods.UintToByte(Parameter));
            }

            return APIRemoteATCommand(Command, XDMHelperMethods.UintToByte(Parameter));
        }

        //XBee Methods, they use ATCommand to send the command.
        public bool Write()
        {
            ATCmdRsp CmdRsp;

            try
            {
                // The reply status is the only result; non-Ok gives false.
                CmdRsp = ATCommand("WR");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("Write. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("Write. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            return false;
        }

        public bool WriteBindingTable()
        {
            ATCmdRsp CmdRsp;

            try
            {
                CmdRsp = ATCommand("WB");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("WriteBindingTable. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("WriteBindingTable. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            if (CmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                // Invalid_Command raises NotSupportedException rather than returning false.
                throw new NotSupportedException("WriteBindingTable. Invalid command. This command is only supported in devices running ZNet 2.5 firmware.");
            }

            return false;
        }

        public bool RestoreDefaults()
        {
            ATCmdRsp CmdRsp;

            try
            {
                CmdRsp = ATCommand("RE");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("RestoreDefaults. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("RestoreDefaults. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            return false;
        }

        public bool SoftwareReset()
        {
            ATCmdRsp CmdRsp;

            try
            {
                CmdRsp = ATCommand("FR");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("Software Reset. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("Software Reset. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // Blocks for 2500 ms after an Ok reply before returning. A non-Ok reply returns
                // false at once with no delay.
                Thread.Sleep(2500);
                return true;
            }

            return false;
        }

        public bool NetworkReset(byte Options)
        {
            ATCmdRsp CmdRsp;

            try
            {
                // Options is sent as a one-byte parameter through the byte overload.
                CmdRsp = ATCommand("NR", Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("NetworkReset. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("NetworkReset. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            // Invalid_Parameter throws; any other non-Ok status returns false.
            if (CmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("NetworkReset. Invalid parameter.");
            }

            return false;
        }

        public bool ApplyChanges()
        {
            ATCmdRsp CmdRsp;

            try
            {
                // Sends AC with no parameter; only the status is checked.
                CmdRsp = ATCommand("AC");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("ApplyChanges. " + e.Message);
            }
            catch(Exception e)
            {
                throw new Exception("ApplyChanges. " + e.Message);
            }

            if (CmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            return false;
        }

        //API Commands
        private ATCmdRsp APIATCommand(string Command, byte[] Parameter)
        {
            // Layout is frame type, frame ID, two command bytes, then the parameter. DH with four
            // parameter bytes gives 4 + 4 = 8 bytes.
            byte[] FrameData = new byte[0x04 + Parameter.Length];

            // XDMApplyChangesEnable chooses between the immediate and the queued AT request frame
            // types.
            if (XDMApplyChangesEnable)
            {
                FrameData[0] = (byte)FrameTypeEnum.AT_Cmd_Req;
            }
            else
            {
                FrameData[0] = (byte)FrameTypeEnum.AT_Cmd_Queue_Req;
            }

            // Random.Next has an exclusive upper bound, so the ID is 1 to 255 and never zero,
            // which makes SendFrame wait for the reply.
            FrameData[1] = (byte)XDMRandom.Next(0x01, 0x100);

            // The length check runs before anything is sent, so a bad command throws
            // ArgumentException without touching the port.
            if (Command.Length == 2)
            {
                Array.Copy(Encoding.ASCII.GetBytes(Command), 0, FrameData, 2, 2);
            }
            else
            {
                throw new ArgumentException("Command must be Two ASCII characters.");
            }

            Array.Copy(Parameter, 0, FrameData, 4, Parameter.Length);

            byte[] TxFrame = GetFrame(FrameData);

            byte[] RxFrame = SendFrame(TxFrame);

            // The reply must be an AT command response. A reply of any other frame type, even one
            // unrelated to this request, throws.
            FrameTypeEnum FrameType = (FrameTypeEnum)RxFrame[0];

            if (FrameType == FrameTypeEnum.AT_Cmd_Rsp)
            {
                // The reply echoes the frame ID at byte 1 and the command at bytes 2 and 3; both
                // must match what was sent.
                if (FrameData[1] != RxFrame[1])
                {
                    throw new Exception("The Frame ID sent does not correlate with the Frame ID received.");
                }
                if ((FrameData[2] != RxFrame[2]) || (FrameData[3] != RxFrame[3]))
                {
                    throw new Exception("The AT Command sent does not correlate with the AT Command received.");
                }

                ATCmdRsp AtResponse = new ATCmdRsp();

                // The status is at byte 4, and an Ok reply's data starts at byte 5. A 7-byte reply
                // carries 2 data bytes; with no data or a non-Ok status, CmdData is left unset.
                AtResponse.CmdStatus = (StatusRspEnum)RxFrame[4];

                if (AtResponse.CmdStatus == StatusRspEnum.Ok)
                {
                    if (RxFrame.Length > 0x05)
                    {
                        AtResponse.CmdData = new byte[RxFrame.Length - 0x05];
                        Array.Copy(RxFrame, 0x05, AtResponse.CmdData, 0, AtResponse.CmdData.Length);

                        return AtResponse;
                    }
                    else
                    {
                        return AtResponse;
                    }
                }

                return AtResponse;
            }
            else
            {
                throw new Exception("Invalid Frame Type received.");
            }
        }

        private ATCmdRsp APIRemoteATCommand(string Command, byte[] Parameter)
        {
            // Layout is type, ID, 8-byte IEEE address, 2-byte network address, options at 12,
            // command at 13 and 14, and the parameter from 15. So the size is 15 plus the
            // parameter length.
            byte[] FrameData = new byte[15 + Parameter.Length];

            FrameData[0] = (byte)FrameTypeEnum.Remote_AT_Cmd_Req;

            FrameData[1] = (byte)XDMRandom.Next(0x01, 0x100);

            Array.Copy(XDMHelperMethods.UlongToByte(XDMDestIEEEAddr), 0, FrameData, 2, 8);

            Array.Copy(XDMHelperMethods.UshortToByte(XDMDestNwkAddr), 0, FrameData, 10, 2);

            // Options come from XDMRemoteATCmdOptions, and the addresses come from the cache that
            // DestinationAddress(ulong) fills.
            FrameData[12] = XDMRemoteATCmdOptions;

            if (Command.Length == 2)
            {
                Array.Copy(Encoding.ASCII.GetBytes(Command), 0, FrameData, 13, 2);
            }
            else
            {
                throw new ArgumentException("Command must be Two ASCII characters.");
            }

            Array.Copy(Parameter, 0, FrameData, 15, Parameter.Length);

            byte[] TxFrame = GetFrame(FrameData);

            byte[] RxFrame = SendFrame(TxFrame);

            FrameTypeEnum FrameType = (FrameTypeEnum)RxFrame[0];

            // The remote response is laid out differently: the command is echoed at bytes 12 and
            // 13, the status is at 14 and data starts at 15. Bytes 2 to 11 are not read.
            if (FrameType == FrameTypeEnum.Remote_AT_Cmd_Rsp)
            {
                if (FrameData[1] != RxFrame[1])
                {
                    throw new Exception("The Frame ID sent does not correlate with the Frame ID received.");
                }
                if ((FrameData[13] != RxFrame[12]) || (FrameData[14] != RxFrame[13]))
                {
                    throw new Exception("The AT Command sent does not correlate with the AT Command received.");
                }

                ATCmdRsp AtResponse = new ATCmdRsp();

                AtResponse.CmdStatus = (StatusRspEnum)RxFrame[14];

                if (AtResponse.CmdStatus == StatusRspEnum.Ok)
                {
                    // A 17-byte reply carries 17 - 15 = 2 data bytes.
                    if (RxFrame.Length > 0x0F)
                    {
                        AtResponse.CmdData = new byte[RxFrame.Length - 0x0F];
                        Array.Copy(RxFrame, 0x0F, AtResponse.CmdData, 0, AtResponse.CmdData.Length);

                        return AtResponse;
                    }
                    else
                    {
                        return AtResponse;
                    }
                }

                return AtResponse;
            }
            else
            {
                throw new Exception("Invalid Frame Type received.");
            }
        }

        private TransmitStatus APITransmit(byte[] RFData)
        {
            // A 14-byte header plus the payload: type, ID, 8-byte and 2-byte destination, radius
            // and options.
            byte[] FrameData = new byte[14 + RFData.Length];

            FrameData[0] = (byte)FrameTypeEnum.Tx_Req;

            // Only the 0xFFFF and 0xFFFE destination pair gets frame ID zero. In that case
            // SendFrame returns null without waiting, and the status parsing below is skipped. If
            // NewFrameIdentifier ever returns zero, the same path is taken.
            if ((XDMDestIEEEAddr != 0xFFFF) || (XDMDestNwkAddr != 0xFFFE))
            {
                FrameData[1] = NewFrameIdentifier();
            }
            else
            {
                FrameData[1] = 0x00;
            }

            Array.Copy(XDMHelperMethods.UlongToByte(XDMDestIEEEAddr), 0, FrameData, 2, 8);

            Array.Copy(XDMHelperMethods.UshortToByte(XDMDestNwkAddr), 0, FrameData, 10, 0x02);

            FrameData[12] = XDMBroadcastRadius;

            FrameData[13] = XDMTxOptions;

            Array.Copy(RFData, 0, FrameData, 14, RFData.Length); 

            byte[] TxFrame = GetFrame(FrameData);

            byte[] RxFrame = SendFrame(TxFrame);

            // The reply is read only for a non-zero ID. The Tx_Status layout is ID at 1, 16-bit
            // address at 2 and 3, retry count at 4, delivery status at 5 and discovery status at
            // 6.
            if (FrameData[1] != 0x00)
            {
                FrameTypeEnum FrameType = (FrameTypeEnum)RxFrame[0];

                if (FrameType == FrameTypeEnum.Tx_Status)
                {
                    if (FrameData[1] != RxFrame[1])
                    {
                        throw new Exception("The Frame ID sent does not correlate with the Frame ID received.");
                    }

                    TransmitStatus TxStatus = new TransmitStatus();

                    byte[] RxAddress = new byte[2];
                    Array.Copy(RxFrame, 2, RxAddress, 0, 0x02);

                    TxStatus.NetworkAddress = XDMHelperMethods.ByteToUshort(RxAddress);
                    TxStatus.RetryCount = RxFrame[4];
                    TxStatus.DeliveryStatus = (DeliveryEnum)RxFrame[5];
                    TxStatus.DiscoveryStatus = (DiscoveryEnum)RxFrame[6];

                    return TxStatus;
                }
                else
                {
                    throw new Exception("Invalid Frame Type received.");
                }
            }

            // The zero-ID case returns a TransmitStatus with no fields set.
            return new TransmitStatus();
        }

        private TransmitStatus APIExplicitTransmit(byte[] RFData)
        {
            // The header is 20 bytes because it adds source and destination endpoints at 12 and
            // 13, cluster at 14 and 15, and profile at 16 and 17 before radius at 18 and options
            // at 19. Reply handling matches APITransmit.
            byte[] FrameData = new byte[20 + RFData.Length];

            FrameData[0] = (byte)FrameTypeEnum.Explicit_Tx_Req;

            if ((XDMDestIEEEAddr != 0xFFFF) || (XDMDestNwkAddr != 0xFFFE))
            {
                FrameData[1] = NewFrameIdentifier();
            }
            else
            {
                FrameData[1] = 0x00;
            }

            Array.Copy(XDMHelperMethods.UlongToByte(XDMDestIEEEAddr), 0, FrameData, 2, 8);

            Array.Copy(XDMHelperMethods.UshortToByte(XDMDestNwkAddr), 0, FrameData, 10, 0x02);

            FrameData[12] = XDMSourceEP;

            FrameData[13] = XDMDestEP;

            Array.Copy(XDMHelperMethods.UshortToByte(XDMClusterId), 0, FrameData, 14, 0x02);

            Array.Copy(XDMHelperMethods.UshortToByte(XDMProfileId), 0, FrameData, 16, 0x02);

            FrameData[18] = XDMBroadcastRadius;

            FrameData[19] = XDMTxOptions;

            Array.Copy(RFData, 0, FrameData, 20, RFData.Length);

            byte[] TxFrame = GetFrame(FrameData);

            byte[] RxFrame = SendFrame(TxFrame);

            if (FrameData[1] != 0x00)
            {
                FrameTypeEnum FrameType = (FrameTypeEnum)RxFrame[0];

                if (FrameType == FrameTypeEnum.Tx_Status)
                {
                    if (FrameData[1] != RxFrame[1])
                    {
                        throw new Exception("The Frame ID sent does not correlate with the Frame ID received.");
                    }

                    TransmitStatus TxStatus = new TransmitStatus();

                    byte[] RxAddress = new byte[2];
                    Array.Copy(RxFrame, 2, RxAddress, 0, 0x02);

                    TxStatus.NetworkAddress = XDMHelperMethods.ByteToUshort(RxAddress);
                    TxStatus.RetryCount = RxFrame[4];
                    TxStatus.DeliveryStatus = (DeliveryEnum)RxFrame[5];
                    TxStatus.DiscoveryStatus = (DiscoveryEnum)RxFrame[6];

                    return TxStatus;
                }
                else
                {
                    throw new Exception("Invalid Frame Type received.");
                }
            }

            return new TransmitStatus();
        }

        //XBee API methods
        private bool FirmwareUpdatePacket(byte[] Packet)
        {
            // Up to ten attempts, each waiting up to 1000 ms; timeouts, mismatches and negative
            // acknowledgements all use up an attempt.
            int TimeoutCounter = 0;
            while (TimeoutCounter < 10)
            {
                // The frame ID mode is forced to Constant with ID zero only for this Transmit call
                // and restored as soon as it returns, before the wait.
                FrameIdModeEnum OldFrameIdMode = XDMFrameIdMode;
                XDMFrameIdMode = FrameIdModeEnum.Constant;
                XDMFrameId = 0x00;
                // The flag is set before Transmit, so a reply that arrives during the send still
                // clears it and is not lost.
                WaitXBeeRsp = true;
                DateTime TimeoutTime = DateTime.Now.AddMilliseconds(1000);

                Transmit(Packet);

                XDMFrameIdMode = OldFrameIdMode;

                while ((WaitXBeeRsp))
                {
                    if (DateTime.Now >= TimeoutTime)
                    {
                        break;
                    }

                    Thread.Sleep(10);
                }

                if (!WaitXBeeRsp)
                {
                    byte[] RxFrame = XBeeRspFrame;

                    FrameTypeEnum FrameType = (FrameTypeEnum)RxFrame[0];
                    if (FrameType == FrameTypeEnum.Firmware_Update_Status)
                    {
                        // Byte 12 of the status frame is the bootloader response, and byte 13 is
                        // compared with Packet[1].
                        BootloaderTypeEnum BootloaderRsp = (BootloaderTypeEnum)RxFrame[12];
                        // An acknowledgement with a matching byte 13 succeeds. Any
                        // non-acknowledgement with a mismatched byte retries, as does a negative
                        // acknowledgement. Only some other response with a matching byte throws.
                        if (BootloaderRsp == BootloaderTypeEnum.Acknowledged)
                        {
                            if (Packet[1] == RxFrame[13])
                            {
                                return true;
                            }
                            else
                            {
                                TimeoutCounter++;
                            }
                        }
                        else if ((BootloaderRsp == BootloaderTypeEnum.No_Acknowledged) || (Packet[1] != RxFrame[13]))
                        {
                            TimeoutCounter++;
                        }
                        else
                        {
                            throw new Exception("Failed to update firmware.");
                        }
                    }
                    else
                    {
                        // Any frame type other than firmware update status stops the update with
                        // an exception instead of retrying.
                        throw new Exception("Failed to update firmware.");
                    }
                }
                else
                {
                    TimeoutCounter++;
                }
            }

            // Reached after ten failed attempts.
            return false;
        }

        private bool XModemQuery()
        {
            // The one-second pause happens once, before the first attempt. With ten 4000 ms
            // timeouts the worst case is about 41 seconds.
            Thread.Sleep(1000);

            int TimeoutCounter = 0;
            while (TimeoutCounter < 10)
            {
                FrameIdModeEnum OldFrameIdMode = XDMFrameIdMode;
                XDMFrameIdMode = FrameIdModeEnum.Constant;
                XDMFrameId = 0;
                WaitXBeeRsp = true;
                // Same constant-ID send and restore as FirmwareUpdatePacket, but each attempt
                // waits up to 4000 ms.
                DateTime TimeoutTime = DateTime.Now.AddMilliseconds(4000);

                Transmit((ushort)0x151);

                XDMFrameIdMode = OldFrameIdMode;

                while (WaitXBeeRsp)
                {
                    if (DateTime.Now >= TimeoutTime)
                    {
                        break;
                    }

                    Thread.Sleep(10);
                }

                if (!WaitXBeeRsp)
                {
                    byte[] RxFrame = XBeeRspFrame;

                    FrameTypeEnum FrameType = (FrameTypeEnum)RxFrame[0];
                    if (FrameType == FrameTypeEnum.Firmware_Update_Status)
                    {
                        BootloaderTypeEnum BootloaderRsp = (BootloaderTypeEnum)RxFrame[12];
                        // Query_Rsp succeeds, another Query retries, and any other response
                        // throws.
                        if (BootloaderRsp == BootloaderTypeEnum.Query_Rsp)
                        {
                            return true;
                        }
                        else if (BootloaderRsp == BootloaderTypeEnum.Query)
                        {
                            TimeoutCounter++;
                        }
                        else 
                        {
                            throw new Exception("Failed to update firmware.");
                        }
                    }
                    else 
                    {
                        throw new Exception("Failed to update firmware.");
                    }
                }
                else 
                {
                    TimeoutCounter++;
                }
            }

            return false;
        }

        //XBee Loopback Test Method
        private bool LoopbackTransmission(string RFData)
        { 
            // XDMLoopback stays true only for this call; the finally block clears it whatever
            // happens.
            XDMLoopback = true;

            // These five settings are saved here and restored in the finally block.
            bool RemoteConfig = XDMRemoteATCmdEnable;
            byte BroadcastRadius = XDMBroadcastRadius;
            bool MulticastEnable = MulticastTransmissionEnable;
            bool ExplicitAddEnable = XDMExplicitAddressingEnable;
            FrameIdModeEnum OldFrameIdMode = XDMFrameIdMode;

            XDMRemoteATCmdEnable = false;

            // Fixed endpoint, cluster and profile values for the loopback frame.
            XDMSourceEP = 0xE8;
            XDMDestEP = 0xE8;
            XDMClusterId = 0x12;
            XDMProfileId = 0xC105;

            XDMBroadcastRadius = 0;

            MulticastTransmissionEnable = false;

            bool RetValue = false; 
            
            try
            {
                // Set inside the try, so the finally block restores the saved value even if this
                // fails.
                XDMExplicitAddressingEnable = true;

                XDMFrameIdMode = FrameIdModeEnum.Constant;
                XDMFrameId = 0x00;
                WaitXBeeRsp = true;
                // With XDMTimeout zero the loop below never times out.
                DateTime TimeoutTime = DateTime.Now.AddMilliseconds(XDMTimeout);

                Transmit(RFData);

                XDMFrameIdMode = OldFrameIdMode; 

                while (WaitXBeeRsp)
                {
                    if ((DateTime.Now >= TimeoutTime) && (XDMTimeout != 0))
                    {
                        break;
                    }

                    Thread.Sleep(10);
                }

                if (!WaitXBeeRsp)
                {
                    // The whole response buffer is decoded and must equal the sent text exactly
                    // for a true result.
                    string RxRFData = XDMEncoding.GetString(XBeeRspFrame, 0, XBeeRspFrame.Length);

                    RetValue = RFData.Equals(RxRFData);
                }
                else
                {
                    // This is caught just below. Every failure, timeouts included, ends as a false
                    // return, so callers never see an exception.
                    throw new TimeoutException();
                }
            }
            catch
            {
                RetValue = false;
            }
            finally
            {
                XDMBroadcastRadius = BroadcastRadius;
                MulticastTransmissionEnable = MulticastEnable;
                XDMExplicitAddressingEnable = ExplicitAddEnable;
                XDMRemoteATCmdEnable = RemoteConfig;
                XDMFrameIdMode = OldFrameIdMode;

                XDMLoopback = false;
            }

            return RetValue;
        }

        //XBee Serial Port Methods
        private byte[] Send(byte[] ReqData)
        {
            // The flag is set before writing so a fast reply is not missed. The loop polls every
            // 10 ms, and an XDMTimeout of zero waits with no limit.
            WaitXBeeRsp = true;
            DateTime TimeoutTime = DateTime.Now.AddMilliseconds(XDMTimeout);

            XBeeSerialPortTx(ReqData);

            while (WaitXBeeRsp)
            {
                if ((DateTime.Now >= TimeoutTime) && (XDMTimeout != 0))
                {
                    break;
                }

                Thread.Sleep(10);
            }

            if (!WaitXBeeRsp)
            {
                return XBeeRspFrame;
            }

            // If the flag is still set when the deadline passes, the call throws rather than
            // returning a stale frame.
            throw new TimeoutException("Timeout exceed with no response.");
        }

        private byte[] SendFrame(byte[] ReqFrame)
        {
            WaitXBeeRsp = true;
            DateTime TimeoutTime = DateTime.Now.AddMilliseconds(XDMTimeout);

            XBeeSerialPortTx(ReqFrame);

            // Byte 4 of the wrapped frame is read as the frame ID; with the XBee API start byte
            // and two length bytes ahead of the frame data, that is FrameData[1]. A zero ID
            // returns null at once and leaves WaitXBeeRsp set.
            if (ReqFrame[4] != 0)
            {
                while (WaitXBeeRsp)
                {
                    if ((DateTime.Now >= TimeoutTime) && (XDMTimeout != 0))
                    {
                        break;
                    }

                    Thread.Sleep(10);
                }

                if (!WaitXBeeRsp)
                {
                    return XBeeRspFrame;
                }

                throw new TimeoutException("Timeout exceed with no response.");
            }

            return null;
        }

        //XBee Transparent Methods
        private ATCmdRsp TransparentATCommand(string Command, byte[] Parameter)
        {
            // "AT" and the command take four bytes, each parameter byte becomes two hex
            // characters, and a carriage return comes last. Parameter {0x12, 0xAB} with DH gives
            // "ATDH12AB" plus CR, 9 bytes.
            byte[] AtCmdFrame = new byte[0x04 + (Parameter.Length * 2) + 0x01];

            if (Command.Length == 2)
            {
                Array.Copy(Encoding.ASCII.GetBytes("AT" + Command), AtCmdFrame, 4);
            }
            else
            {
                throw new ArgumentException("Command must be Two ASCII characters.");
            }

            // BitConverter gives "12-AB"; removing the dashes leaves "12AB" in uppercase hex.
            string HexParameter = BitConverter.ToString(Parameter);
            HexParameter = HexParameter.Replace("-", "");

            Array.Copy(Encoding.ASCII.GetBytes(HexParameter), 0, AtCmdFrame, 4, HexParameter.Length);

            AtCmdFrame[AtCmdFrame.Length - 1] = CR;

            ATCmdRsp TransparentAtResponse = new ATCmdRsp();

            // Command mode is entered on demand. A failure there becomes an Error status rather
            // than an exception, but a timeout inside Send still throws.
            if (!ATCommandMode)
            {
                try
                {
                    EnterCommandMode();
                }
                catch
                {
                    TransparentAtResponse.CmdStatus = StatusRspEnum.Error;
                    return TransparentAtResponse;
                }
            }

            byte[] RxFrame = Send(AtCmdFrame);

            // A reply that does not end in a carriage return is reported as Error.
            if (RxFrame[RxFrame.Length - 1] != CR)
            {
                TransparentAtResponse.CmdStatus = StatusRspEnum.Error;
                return TransparentAtResponse;
            }

            if (Equals(RxFrame, ERROR))
            {
                TransparentAtResponse.CmdStatus = StatusRspEnum.Error;

                return TransparentAtResponse;
            }
            
            // Any reply other than ERROR counts as Ok. A reply equal to OK carries no data;
            // anything else is a value.
            TransparentAtResponse.CmdStatus = StatusRspEnum.Ok;

            if (!Equals(RxFrame, OK))
            {
                if (!Command.Equals("NI"))
                {
                    // Value replies go through AsciiToByte, except NI.
                    TransparentAtResponse.CmdData = AsciiToByte(RxFrame);
                }
                else
                {
                    // The NI reply keeps its raw text minus the final carriage return, so "NODE"
                    // followed by CR gives 4 bytes.
                    byte[] NI = new byte[RxFrame.Length - 1];
                    Array.Copy(RxFrame, NI, NI.Length);
                    TransparentAtResponse.CmdData = NI;
                }
            }

            return TransparentAtResponse;
        }

        private ATCmdRsp TransparentATCommand(string Command, string Parameter)
        {
            // "AT", the command, the text and the carriage return in the last slot.
            byte[] AtCmdFrame = new byte[0x04 + Parameter.Length + 0x01];

            if (Command.Length == 2)
            {
                Array.Copy(Encoding.ASCII.GetBytes("AT" + Command), AtCmdFrame, 4);
            }
            else
            {
                throw new ArgumentException("Command must be Two ASCII characters.");
            }

            // The text is copied as is, one ASCII byte per character, so "ABC" with NI gives
            // "ATNIABC" plus CR, 8 bytes.
            Array.Copy(Encoding.ASCII.GetBytes(Parameter), 0, AtCmdFrame, 4, Parameter.Length);

            AtCmdFrame[AtCmdFrame.Length - 1] = CR;

            ATCmdRsp TransparentAtResponse = new ATCmdRsp();

            if (!ATCommandMode)
            {
                try
                {
                    EnterCommandMode();
                }
                catch
                {
                    TransparentAtResponse.CmdStatus = StatusRspEnum.Error;
                    return TransparentAtResponse;
                }
            }

            byte[] RxFrame = Send(AtCmdFrame);

            // Unlike the byte[] overload, ERROR is checked first, and the carriage return check
            // applies only to replies other than OK.
            if (Equals(RxFrame, ERROR))
            {
                TransparentAtResponse.CmdStatus = StatusRspEnum.Error;

                return TransparentAtResponse;
            }

            TransparentAtResponse.CmdStatus = StatusRspEnum.Ok;

            if (!Equals(RxFrame, OK))
            {
                if (RxFrame[RxFrame.Length - 1] != CR)
                {
                    TransparentAtResponse.CmdStatus = StatusRspEnum.Error;
                    return TransparentAtResponse;
                }

                TransparentAtResponse.CmdData = AsciiToByte(RxFrame);
            }

            return TransparentAtResponse;
        }

    }
}
