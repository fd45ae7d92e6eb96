/*
 * Decodes frames arriving from the XBee serial port and drives firmware upload, either to the
 * attached module over XMODEM-CRC or to a remote ZB node through the mesh. XBeeReceiveFrame is the
 * receive callback. Depending on upload state and operation mode, it either stores the frame in
 * XBeeRspFrame and clears WaitXBeeRsp, or parses an API frame and raises one of the XDM*Handler
 * events. The firmware routines rely on that hand-off: each sets WaitXBeeRsp to true, transmits,
 * then polls every 10 ms until the callback clears it or a deadline passes, and then checks the
 * last byte of XBeeRspFrame. Both upload paths save the settings they alter, restore them in a
 * finally block, and turn failures inside their try into a false return.
 */
#region DotNet_NameSpace
using System;
using System.IO;
using System.Threading;
using System.Text;
#endregion

namespace Fentetor.ZigBee
{
	/// <summary>
    /// XBeeDeviceManager Class.
	/// </summary>
	public partial class XBeeDeviceManager:XBeeSerialPort
	{
        #region XDeviceManagerMethods (Protected)

        /// <summary>
        /// Receive callback for every frame from the serial port. Frames that answer a pending
        /// request go to XBeeRspFrame with WaitXBeeRsp cleared, which releases the polling loops in
        /// the firmware methods below. Unsolicited frames are parsed and raised only when the
        /// matching handler is attached. In API mode a frame with a bad checksum is dropped without
        /// notice, and an unlisted frame type throws out of this callback.
        /// </summary>
        private void XBeeReceiveFrame(XBeeSerialPort sender, byte[] Frame)
        {
            // While a bootloader upload runs, the incoming bytes are bootloader replies, so they
            // are stored whole, with no checksum check or type parsing.
            if (XDMUploading) //Updating the firmware.
            {
                XBeeRspFrame = Frame;
                WaitXBeeRsp = false;
            }
            else if (OperationMode == OperationModeEnum.Transparent)
            {
                // In AT command mode the bytes are a reply that a polling caller waits for, so
                // they go to the response slot instead of the data handler.
                if (XBeeSerialPort.ATCommandMode) // Command Mode Operational.
                {
                    XBeeRspFrame = Frame;
                    WaitXBeeRsp = false;
                }
                else //Transparent Operational Mode
                {
                    // Transparent data has no header, so the whole frame is passed as the payload
                    // and every address, endpoint, cluster, profile and option argument is null.
                    if (XDMReceivePacketHandler != null)
                    {
                        XDMReceivePacketHandler(this, null, null, null, null, null, null, null, Frame);
                    }
                }
            }
            else if (VerifyChecksum(Frame)) //API Operations Mode
            {
                byte[] eFrame;
                // eFrame[0] is read as the frame type, and every field below is located by its
                // fixed offset into eFrame.
                eFrame = GetFrameData(Frame);

                // An empty eFrame has no type byte to switch on, so it is ignored.
                if (eFrame.Length == 0)
                {
                    return;
                }

                FrameTypeEnum Ft;
                Ft = (FrameTypeEnum)eFrame[0];

                switch(Ft)
                {
                    case FrameTypeEnum.AT_Cmd_Rsp:
                        XBeeRspFrame = eFrame;
                        WaitXBeeRsp = false;
                        break;
                    case FrameTypeEnum.Modem_Status:
                        if (XDMModemStatusHandler != null)
                        {
                            // The status byte is eFrame[1]; a one-byte frame carries none and
                            // raises no event.
                            if (eFrame.Length < 2)
                            {
                                break;
                            }

                            XDMModemStatusHandler(this, (ModemStatusEnum)eFrame[1]);
                        }
                        break;
                    case FrameTypeEnum.Tx_Status:
                        XBeeRspFrame = eFrame;
                        WaitXBeeRsp = false;
                        break;
                    case FrameTypeEnum.Rx_Packet:
                        if (XDMReceivePacketHandler != null)
                        {
                            // Layout: [1..8] 64-bit source, [9..10] 16-bit source, [11] receive
                            // options, [12..] payload. A frame of exactly 12 bytes yields an empty
                            // Data array rather than being skipped.
                            if (eFrame.Length < 12)
                            {
                                break;
                            }

                            byte[] lAddrBuf;
                            lAddrBuf = new byte[8];
                            byte[] nAddrBuf;
                            nAddrBuf = new byte[2];
                            ReceiveOptionsEnum Ro;
                            byte[] Data;

                            Array.Copy(eFrame, 1, lAddrBuf, 0, 8);
                            Array.Copy(eFrame, 9, nAddrBuf, 0, 2);
                            Ro = (ReceiveOptionsEnum)eFrame[11];
                            Data = new byte[eFrame.Length - 12];
                            Array.Copy(eFrame, 12, Data, 0, Data.Length);

                            // This frame type has no endpoints, cluster or profile, so those four
                            // arguments are null.
                            XDMReceivePacketHandler(this,
                              XDMHelperMethods.ByteToUlong(lAddrBuf),
                              XDMHelperMethods.ByteToUshort(nAddrBuf),
                              null,
                              null,
                              null,
                              null,
                              Ro,
                              Data);
                        }
                        break;
                    case FrameTypeEnum.Explicit_Rx_Packet:
                        // The 18-byte header is checked before the loopback branch, so a short
                        // frame neither completes a loopback wait nor reaches the handler.
                        if (eFrame.Length < 18)
                        {
                            break;
                        }

                        // While XDMLoopback is set, explicit frames are not raised as data. Only
                        // those with cluster ID 0x11 count as the echo a loopback test waits for,
                        // and their payload from offset 18 becomes XBeeRspFrame. Frames of other
                        // clusters are dropped.
                        if (XDMLoopback)
                        {
                            byte[] CIdBuf;
                            CIdBuf = new byte[2];
                            byte[] Data;

                            Array.Copy(eFrame, 13, CIdBuf, 0, 2);
                            if (XDMHelperMethods.ByteToUshort(CIdBuf) == 0x11)
                            {
                                Data = new byte[eFrame.Length - 18];
                                Array.Copy(eFrame, 18, Data, 0, Data.Length);

                                XBeeRspFrame = Data;
                                WaitXBeeRsp = false;
                            }
                        }
                        else if (XDMReceivePacketHandler != null)
                        {
                            byte[] lAddrBuf;
                            lAddrBuf = new byte[8];
                            byte[] nAddrBuf;
                            nAddrBuf = new byte[2];
                            byte SEP;
                            byte DEP;
                            byte[] CIdBuf;
                            CIdBuf = new byte[2];
                            byte[] PIdBuf;
                            PIdBuf = new byte[2];
                            ReceiveOptionsEnum Ro;
                            byte[] Data;

                            // Layout: [1..8] 64-bit source, [9..10] 16-bit source, [11] source
                            // endpoint, [12] destination endpoint, [13..14] cluster ID, [15..16]
                            // profile ID, [17] receive options, [18..] payload.
                            Array.Copy(eFrame, 1, lAddrBuf, 0, 8);
                            Array.Copy(eFrame, 9, nAddrBuf, 0, 2);
                            SEP = eFrame[11];
                            DEP = eFrame[12];
                            Array.Copy(eFrame, 13, CIdBuf, 0, 2);
                            Array.Copy(eFrame, 15, PIdBuf, 0, 2);
                            Ro = (ReceiveOptionsEnum)eFrame[17];
                            Data = new byte[eFrame.Length - 18];
                            Array.Copy(eFrame, 18, Data, 0, Data.Length);

                            XDMReceivePacketHandler(this,
                              XDMHelperMethods.ByteToUlong(lAddrBuf),
                              XDMHelperMethods.ByteToUshort(nAddrBuf),
                              SEP,
                              DEP,
                              XDMHelperMethods.ByteToUshort(CIdBuf),
                              XDMHelperMethods.ByteToUshort(PIdBuf),
                              Ro,
                              Data);
                        }
                        break;
                    case FrameTypeEnum.IO_Sample:
                        if (XDMIOSampleHandler != null)
                        {
                            // Fixed part: [11] options, [12] sample count, [13..14] digital
                            // channel mask, [15] analog channel mask. The digital sample word and
                            // the analog samples follow only when their mask is nonzero.
                            if (eFrame.Length < 16)
                            {
                                break;
                            }

                            byte[] lAddr;
                            lAddr = new byte[8];
                            byte[] nAddr;
                            nAddr = new byte[2];
                            ReceiveOptionsEnum Ro;
                            byte NSIndicador;
                            byte[] ChDataIndicador;
                            ChDataIndicador = new byte[2];
                            byte[] DigitalSample;
                            byte? ADInCh;
                            Nullable<ushort> DChInd;
                            Nullable<ushort> DigitalSamples;
                            ushort[] ADISamples;
                            int I;

                            Array.Copy(eFrame, 1, lAddr, 0, 8);
                            Array.Copy(eFrame, 9, nAddr, 0, 2);
                            Ro = (ReceiveOptionsEnum)eFrame[11];
                            NSIndicador = eFrame[12];
                            Array.Copy(eFrame, 13, ChDataIndicador, 0, 2);
                            ADInCh = eFrame[15];
                            DChInd = XDMHelperMethods.ByteToUshort(ChDataIndicador);
                            DigitalSamples = null;
                            ADISamples = null;

                            I = 16;
                            // A zero digital mask is reported as null and no digital word is read.
                            // A nonzero mask needs two more bytes, or the whole frame is dropped
                            // without an event.
                            if (DChInd == 0)
                            {
                                DChInd = null;
                            }
                            else
                            {
                                if (eFrame.Length < 18)
                                {
                                    break;
                                }

                                DigitalSample = new byte[2];
                                Array.Copy(eFrame, 16, DigitalSample, 0, 2);
                                DigitalSamples = XDMHelperMethods.ByteToUshort(DigitalSample);
                                I = 18;
                            }

                            // A zero analog mask is reported as null, and ADISamples stays null.
                            if (ADInCh == 0)
                            {
                                ADInCh = null;
                            }
                            else
                            {
                                byte[] ADISample;
                                ADISample = new byte[2];
                                int J;
                                // Every remaining pair of bytes is one analog reading, and an odd
                                // trailing byte is ignored. Example: a 23-byte frame with a
                                // digital mask gives I = 18 and (23 - 18) / 2 = 2 samples, read
                                // from offsets 18 and 20.
                                ADISamples = new ushort[(eFrame.Length - I) / 2];
                                for (J = 0; J < ADISamples.Length; J++)
                                {
                                    Array.Copy(eFrame, I + (J * 2), ADISample, 0, 2);
                                    ADISamples[J] = XDMHelperMethods.ByteToUshort(ADISample);
                                }
                            }

                            XDMIOSampleHandler(this,
                              XDMHelperMethods.ByteToUlong(lAddr),
                              XDMHelperMethods.ByteToUshort(nAddr),
                              Ro,
                              NSIndicador,
                              DChInd,
                              ADInCh,
                              DigitalSamples,
                              ADISamples);
                        }
                        break;
                    case FrameTypeEnum.Sensor_Sample:
                        if (XDMSensorSampleHandler != null)
                        {
                            // Needs the four sensor words at 13..20, plus two more bytes at 21..22
                            // when bit 0 of the mask in eFrame[12] asks for the DIO word read
                            // there.
                            if (eFrame.Length < 21 || ((eFrame[12] & 0x01) == 0x01 && eFrame.Length < 23))
                            {
                                break;
                            }

                            byte[] lAddr;
                            lAddr = new byte[8];
                            byte[] nAddr;
                            nAddr = new byte[2];
                            ReceiveOptionsEnum Ro;
                            MemoryStream StreamMask;
                            byte SensorMask;
                            SensorTypeEnum[] Sensors;
                            int I;
                            ushort[] SensorValue;
                            byte[] Sensor;
                            byte[] DIOValue;

                            Array.Copy(eFrame, 1, lAddr, 0, 8);
                            Array.Copy(eFrame, 9, nAddr, 0, 2);
                            Ro = (ReceiveOptionsEnum)eFrame[11];

                            // The mask bits are gathered in a MemoryStream and copied into
                            // Sensors, so the array lists only the sensors present, in the order
                            // accelerometer, RSSI, supply voltage.
                            StreamMask = new MemoryStream();
                            SensorMask = eFrame[12];
                            if ((SensorMask & 0x01) == 0x01)
                            {
                                StreamMask.WriteByte((Byte)SensorTypeEnum.Accelerometer);
                            }
                            if ((SensorMask & 0x02) == 0x02)
                            {
                                StreamMask.WriteByte((Byte)SensorTypeEnum.RSSI);
                            }
                            // Supply voltage is listed only when both bits 0x20 and 0x40 are set;
                            // one of them alone adds nothing.
                            if ((SensorMask & 0x60) == 0x60)
                            {
                                StreamMask.WriteByte((Byte)SensorTypeEnum.SupplyVoltage);
                            }
                            Sensors = new SensorTypeEnum[StreamMask.Length];
                            StreamMask.Position = 0;
                            for (I = 0; I < StreamMask.Length; I++)
                            {
                                Sensors[I] = (SensorTypeEnum)(byte)StreamMask.ReadByte();
                            }

                            // All four words at offsets 13, 15, 17 and 19 are read whatever the
                            // mask says, so SensorValue always has four entries even when Sensors
                            // is shorter.
                            SensorValue = new ushort[4];
                            Sensor = new byte[2];
                            for (I = 0; I < 4; I++)
                            {
                                Array.Copy(eFrame, 13 + (I * 2), Sensor, 0, 2);
                                SensorValue[I] = XDMHelperMethods.ByteToUshort(Sensor);
                            }

                            // The word at 21..22 is passed as the DIO value only with mask bit 0;
                            // otherwise the handler gets null.
                            if ((SensorMask & 0x01) == 0x01)
                            {
                                DIOValue = new byte[2];
                                Array.Copy(eFrame, 21, DIOValue, 0, 2);

                                XDMSensorSampleHandler(this,
                                  XDMHelperMethods.ByteToUlong(lAddr),
                                  XDMHelperMethods.ByteToUshort(nAddr),
                                  Ro,
                                  Sensors,
                                  SensorValue,
                                  XDMHelperMethods.ByteToUshort(DIOValue));

                            }
                            else
                            {
                                XDMSensorSampleHandler(this,
                                  XDMHelperMethods.ByteToUlong(lAddr),
                                  XDMHelperMethods.ByteToUshort(nAddr),
                                  Ro,
                                  Sensors,
                                  SensorValue,
                                  null);
                            }
                           
                        }
                        break;
                    case FrameTypeEnum.Node_Ident:
                        ReceiveOptionsEnum NRo;
                        byte[] rNAddr;
                        rNAddr = new byte[2];
                        byte[] rLAddr;
                        rLAddr = new byte[8];
                        int Indice;

                        bool Terminar = false;
                        byte[] IdBuf;

                        byte[] PNAddr;
                        NodeTypeEnum Nt;
                        SourceEventEnum Se;
                        byte[] pId;
                        byte[] mId;
                        byte[] dId;
                        bool NodeUpdated;

                        // Layout: [11] options, [12..13] 16-bit address, [14..21] 64-bit address,
                        // [22..] zero-terminated identifier, then parent address (2), node type
                        // (1), source event (1), profile ID (2), manufacturer ID (2) and an
                        // optional 4-byte device type ID. 23 bytes is the minimum that holds even
                        // the terminator of an empty identifier.
                        if (eFrame.Length < 23)
                        {
                            break;
                        }

                        NRo = (ReceiveOptionsEnum)eFrame[11];
                        Array.Copy(eFrame, 12, rNAddr, 0, 2);
                        Array.Copy(eFrame, 14, rLAddr, 0, 8);

                        // Scans for the identifier's terminating zero, leaving Indice one past it.
                        // Example: "AB" at 22..23 with the zero at 24 leaves Indice = 25, so IdBuf
                        // gets 25 - 23 = 2 bytes and the frame must hold at least 25 + 8 = 33
                        // bytes.
                        Indice = 22;
                        while (!Terminar && Indice < eFrame.Length)
                        {
                            if (eFrame[Indice] == 0)
                            {
                                Terminar = true;
                            }
                            Indice += 1;
                        }
                        // A missing terminator, or too few bytes for the eight fixed bytes after
                        // it, drops the frame before the node list or any event is touched.
                        if (!Terminar || eFrame.Length < (Indice + 8))
                        {
                            break;
                        }
                        IdBuf = new byte[Indice - 23];
                        Array.Copy(eFrame, 22, IdBuf, 0, IdBuf.Length);

                        PNAddr = new byte[2];
                        Array.Copy(eFrame, Indice, PNAddr, 0, 2);
                        Nt = (NodeTypeEnum)eFrame[Indice + 2];
                        Se = (SourceEventEnum)eFrame[Indice + 3];
                        pId = new byte[2];
                        Array.Copy(eFrame, Indice + 4, pId, 0, 2);
                        mId = new byte[2];
                        Array.Copy(eFrame, Indice + 6, mId, 0, 2);
                        dId = new byte[4];
                        // The device type ID at Indice + 8..11 is read only when all four bytes
                        // are present; otherwise dId is null, and it is stored and reported as
                        // null.
                        if (eFrame.Length >= (Indice + 12))
                        {
                            Array.Copy(eFrame, Indice + 8, dId, 0, 4);
                        }
                        else
                        {
                            dId = null;
                        }

                        // The node list is kept current even when no identification handler is
                        // attached.
                        NodeUpdated = false;

                        // Lookup is by 64-bit address. Only the first matching entry is
                        // overwritten, and the source event is not stored in it.
                        Indice = 0;
                        for (; Indice < NetworkNodes.Length; Indice++)
                        {
                            if (NetworkNodes[Indice].IEEEAddress == XDMHelperMethods.ByteToUlong(rLAddr))
                            {
                                NetworkNodes[Indice].NetworkAddress = XDMHelperMethods.ByteToUshort(rNAddr);
                                NetworkNodes[Indice].Identifier = XDMEncoding.GetString(IdBuf, 0, IdBuf.Length);
                                NetworkNodes[Indice].ParentNetworkAddress = XDMHelperMethods.ByteToUshort(PNAddr);
                                NetworkNodes[Indice].NodeType = Nt;
                                NetworkNodes[Indice].ProfileId = XDMHelperMethods.ByteToUshort(pId);
                                NetworkNodes[Indice].ManufacturerId = XDMHelperMethods.ByteToUshort(mId);
                                if (dId != null)
                                {
                                    NetworkNodes[Indice].DeviceTypeId = XDMHelperMethods.ByteToUint(dId);
                                }
                                else
                                {
                                    NetworkNodes[Indice].DeviceTypeId = null;
                                }

                                NodeUpdated = true;

                                break;
                            }
                        }
                        // An unknown address grows NetworkNodes by one. Existing entries are
                        // copied field by field into an array one longer, and the new node fills
                        // the last slot, so earlier entries keep their indices and NetworkNodes[0]
                        // stays in place.
                        if (!NodeUpdated)
                        {
                            Node[] TempArr;
                            TempArr = new Node[NetworkNodes.Length + 1];

                            Indice = 0;
                            for (; Indice < NetworkNodes.Length; Indice++)
                            {
                                TempArr[Indice].IEEEAddress = NetworkNodes[Indice].IEEEAddress;
                                TempArr[Indice].NetworkAddress = NetworkNodes[Indice].NetworkAddress;
                                TempArr[Indice].Identifier = NetworkNodes[Indice].Identifier;
                                TempArr[Indice].ParentNetworkAddress = NetworkNodes[Indice].ParentNetworkAddress;
                                TempArr[Indice].NodeType = NetworkNodes[Indice].NodeType;
                                TempArr[Indice].ProfileId = NetworkNodes[Indice].ProfileId;
                                TempArr[Indice].ManufacturerId = NetworkNodes[Indice].ManufacturerId;
                                TempArr[Indice].DeviceTypeId = NetworkNodes[Indice].DeviceTypeId;
                            }

                            TempArr[NetworkNodes.Length].IEEEAddress = XDMHelperMethods.ByteToUlong(rLAddr);
                            TempArr[NetworkNodes.Length].NetworkAddress = XDMHelperMethods.ByteToUshort(rNAddr);
                            TempArr[NetworkNodes.Length].Identifier = XDMEncoding.GetString(IdBuf, 0, IdBuf.Length);
                            TempArr[NetworkNodes.Length].ParentNetworkAddress = XDMHelperMethods.ByteToUshort(PNAddr);
                            TempArr[NetworkNodes.Length].NodeType = Nt;
                            TempArr[NetworkNodes.Length].ProfileId = XDMHelperMethods.ByteToUshort(pId);
                            TempArr[NetworkNodes.Length].ManufacturerId = XDMHelperMethods.ByteToUshort(mId);
                            if (dId != null)
                            {
                                TempArr[NetworkNodes.Length].DeviceTypeId = XDMHelperMethods.ByteToUint(dId);
                            }
                            else
                            {
                                TempArr[NetworkNodes.Length].DeviceTypeId = null;
                            }

                            NetworkNodes = TempArr;
                        }

                        // The event carries the same decoded values as the stored node plus the
                        // source event, with null for a device type ID that was absent.
                        if (XDMNodeIdentificationHandler != null)
                        {
                            if (dId != null)
                            {
                                XDMNodeIdentificationHandler(this,
                                  NRo,
                                  XDMHelperMethods.ByteToUlong(rLAddr),
                                  XDMHelperMethods.ByteToUshort(rNAddr),
                                  XDMEncoding.GetString(IdBuf, 0, IdBuf.Length),
                                  XDMHelperMethods.ByteToUshort(PNAddr),
                                  Nt,
                                  Se,
                                  XDMHelperMethods.ByteToUshort(pId),
                                  XDMHelperMethods.ByteToUshort(mId),
                                  XDMHelperMethods.ByteToUint(dId));
                            }
                            else
                            {
                                XDMNodeIdentificationHandler(this,
                                  NRo,
                                  XDMHelperMethods.ByteToUlong(rLAddr),
                                  XDMHelperMethods.ByteToUshort(rNAddr),
                                  XDMEncoding.GetString(IdBuf, 0, IdBuf.Length),
                                  XDMHelperMethods.ByteToUshort(PNAddr),
                                  Nt,
                                  Se,
                                  XDMHelperMethods.ByteToUshort(pId),
                                  XDMHelperMethods.ByteToUshort(mId),
                                  null);
                            }
                        }

                        break;
                    // Remote AT replies and firmware update status frames complete the pending
                    // wait the same way a local AT reply does.
                    case FrameTypeEnum.Remote_AT_Cmd_Rsp:
                        XBeeRspFrame = eFrame;
                        WaitXBeeRsp = false;
                        break;
                    case FrameTypeEnum.Firmware_Update_Status:
                        XBeeRspFrame = eFrame;
                        WaitXBeeRsp = false;
                        break;
                    case FrameTypeEnum.Route_Record:
                        if (XDMRouteRecordHandler != null)
                        {
                            // Layout: [11] options, [12] address count, [13..] 16-bit relay
                            // addresses.
                            if (eFrame.Length < 13)
                            {
                                break;
                            }

                            byte[] lAddrBuf;
                            lAddrBuf = new byte[8];
                            byte[] nAddrBuf;
                            nAddrBuf = new byte[2];
                            ReceiveOptionsEnum Ro;
                            byte RSC;
                            ushort[] RecordAddrs;
                            // The number of addresses comes from the frame length, not from the
                            // count byte, which is passed on as RSC. Example: a 17-byte frame
                            // gives (17 - 13) / 2 = 2 addresses.
                            RecordAddrs = new ushort[(eFrame.Length - 13) / 2];
                            byte[] RecordAddr;
                            RecordAddr = new byte[2];

                            Array.Copy(eFrame, 1, lAddrBuf, 0, 8);
                            Array.Copy(eFrame, 9, nAddrBuf, 0, 2);
                            Ro = (ReceiveOptionsEnum)eFrame[11];
                            RSC = eFrame[12];

                            int I;
                            for (I = 0; I < RecordAddrs.Length; I++)
                            {
                                Array.Copy(eFrame, 13 + (I * 2), RecordAddr, 0, 2);
                                RecordAddrs[I] = XDMHelperMethods.ByteToUshort(RecordAddr);
                            }

                            XDMRouteRecordHandler(this,
                              XDMHelperMethods.ByteToUlong(lAddrBuf),
                              XDMHelperMethods.ByteToUshort(nAddrBuf),
                              Ro,
                              RSC,
                              RecordAddrs);
                        }
                        break;
                    default:
                        // A frame type with no case throws here, so the exception leaves the
                        // receive callback instead of the frame being skipped.
                        throw new NotSupportedException(Ft.ToString() + " Frame Type received is not supported.");
                }
            }
        }

        #endregion XDeviceManagerMethods (Protected)

        #region Firmware XBeeDeviceManagerClass

        /// <summary>
        /// Device firmware update. 
        /// </summary>
        /// <param name="Path">Firmware file path.</param>
        /// <returns>True if successful otherwise false.</returns>
        public bool FirmwareUpdate(string Path)
        {
            bool update = false;

            // XDMRemoteATCmdEnable picks the target: false uploads to the module on the serial
            // port, true uploads over the air to a remote ZB node. Both routines report failure as
            // false; the remote one also throws NotSupportedException when the module is not in
            // API mode with ZB firmware.
            if (XDMRemoteATCmdEnable == false)
            {
                update = FirmwareUpdateSerially(Path);
            }
            else
            {
                update = FirmwareUpdateRemote(Path);
            }

            return update;
        }

        /// <summary>
        /// Uploads to the attached module in these steps: invoke the bootloader, switch the port to
        /// 115200 with no parity or handshake, answer the prompt, send 0x31 and wait for C, send
        /// the file as 128-byte XMODEM-CRC blocks, end with EOT, prompt again, then send 0x32 and
        /// wait for it back. A failed step throws and is caught, and the finally block restores the
        /// port whether or not the upload worked.
        /// </summary>
        private bool FirmwareUpdateSerially(string Path)
        {
            // Parity and handshake are saved for restoring; the baud rate is not, since the
            // finally block sets 9600.
            XBeeSerialPort.ParityEnum stdParity = Parity;
            XBeeSerialPort.HandshakeEnum stdHandshake = Handshake;
            bool response = false;
            Stream FileStream = null;
            try
            {
                if (InvokeBootloader())
                {
                    Parity = XBeeSerialPort.ParityEnum.None;
                    Handshake = XBeeSerialPort.HandshakeEnum.None;
                    BaudRate = XBeeSerialPort.BaudRateEnum._115200;
                    // From here on, XBeeReceiveFrame stores each incoming frame raw in
                    // XBeeRspFrame.
                    XDMUploading = true;
                    Uploading = true;

                    if (Prompt() == false)
                    {
                        throw new Exception("Failed to update firmware.");
                    }
                }
                else
                {
                    throw new Exception("Failed to update firmware.");
                }

                DateTime Dt;
                bool WaitCResponse = false;
                WaitXBeeRsp = true;

                // Waits up to one second for a reply ending in C. A reply ending in anything else
                // rearms WaitXBeeRsp, and the wait goes on until the deadline.
                Dt = DateTime.Now.AddMilliseconds(1000);
                XBeeSerialPortTx(new byte[] { 0x31 });
                do
                {
                    Thread.Sleep(10);
                    if (WaitXBeeRsp == false)
                    {
                        if (XBeeRspFrame[XBeeRspFrame.Length - 1] == C)
                        {
                            WaitCResponse = true;
                            break;
                        }
                        else
                        {
                            WaitXBeeRsp = true;
                        }
                    }
                } while (WaitXBeeRsp && (DateTime.Now < Dt));

                if (WaitCResponse == false)
                {
                    throw new Exception("Failed to update firmware.");
                }

                // The file is opened only once the bootloader has answered; a missing file throws
                // here and becomes a false return.
                FileStream = File.OpenRead(Path);

                byte[] Packet;
                // XMODEM-CRC packet layout: [0] SOH, [1] block number, [2] its one's complement,
                // [3..130] 128 data bytes, [131..132] CRC high byte then low byte.
                Packet = new byte[133];

                int Nblocks;
                // FileStream.Length / 128 is integer division done before the cast, so Nblocks
                // counts only full blocks and Math.Ceiling changes nothing; the leftover bytes go
                // in the block below. Example: a 300-byte file gives Nblocks = 2, blocks 1 and 2
                // carry 256 bytes, and block 3 carries the last 44.
                Nblocks = (int)Math.Ceiling((double)(FileStream.Length / 128));

                int I;
                I = 1;
                for (; I <= Nblocks; I++)
                {
                    Packet[0] = SOH;
                    // Block numbers start at 1 and wrap past 255 through the byte cast. Example:
                    // block 3 gives 0x03, and ~3 cast to byte gives 0xFC.
                    Packet[1] = (byte)I;
                    Packet[2] = (byte)~I;
                    FileStream.Read(Packet, 3, 128);
                    ushort crc;
                    crc = CalculateCRC(Packet);
                    Packet[131] = (byte)(crc >> 8);
                    Packet[132] = (byte)(crc & 0xFF);

                    if (XModemCRC(Packet) == false)
                    {
                        throw new Exception("Failed to update firmware.");
                    }
                }

                if (FileStream.Length > (Nblocks * 128))
                {
                    Packet[0] = SOH;
                    Packet[1] = (byte)I;
                    Packet[2] = (byte)~I;
                    FileStream.Read(Packet, 3, (int)(FileStream.Length - (Nblocks * 128)));
                    // Bytes after the leftover data, up to index 130, are set to Padding so the
                    // CRC covers a full block. With 44 leftover bytes that fills indices 47 to
                    // 130.
                    for (int J = (int)(3 + (FileStream.Length - (Nblocks * 128))); J < 131; J++)
                    {
                        Packet[J] = Padding;
                    }
                    ushort crc;
                    crc = CalculateCRC(Packet);
                    Packet[131] = (byte)(crc >> 8);
                    Packet[132] = (byte)(crc & 0xFF);

                    if (XModemCRC(Packet) == false)
                    {
                        throw new Exception("Failed to update firmware.");
                    }
                }

                int RspCount;
                RspCount = 0;
                bool RspEOT;
                RspEOT = false;

                // EOT is sent up to ten times, each with a one-second wait. A reply ending in 0x0A
                // ends the upload and CAN aborts it. Any other reply ends that wait early, so EOT
                // is sent again.
                for (; RspEOT == false && RspCount < 10; RspCount++)
                {
                    WaitXBeeRsp = true;
                    Dt = DateTime.Now.AddMilliseconds(1000);
                    XBeeSerialPortTx(new byte[] { EOT });
                    do
                    {
                        Thread.Sleep(10);
                        if (WaitXBeeRsp == false)
                        {
                            if (XBeeRspFrame[XBeeRspFrame.Length - 1] == 0x0A)
                            {
                                RspEOT = true;
                                break;
                            }
                            else if (XBeeRspFrame[XBeeRspFrame.Length - 1] == CAN)
                            {
                                throw new Exception("Failed to update firmware.");
                            }
                        }
                    } while (WaitXBeeRsp && (DateTime.Now < Dt));
                }

                if (RspEOT == false)
                {
                    throw new Exception("Failed to update firmware.");
                }

                // After EOT the bootloader prompt is requested again before the final 0x32
                // command.
                if (Prompt() == false)
                {
                    throw new Exception("Failed to update firmware.");
                }

                bool Character2 = false;
                WaitXBeeRsp = true;
                // 0x32 must come back as the last byte within one second; other replies rearm the
                // wait.
                XBeeSerialPortTx(new byte[] { 0x32 });
                Dt = DateTime.Now.AddMilliseconds(1000);
                do
                {
                    Thread.Sleep(10);
                    if (WaitXBeeRsp == false)
                    {
                        if (XBeeRspFrame[XBeeRspFrame.Length - 1] == 0x32)
                        {
                            Character2 = true;
                            break;
                        }
                        else
                        {
                            WaitXBeeRsp = true;
                        }
                    }
                } while (WaitXBeeRsp && (DateTime.Now < Dt));

                if (Character2 == false)
                {
                    throw new Exception("Failed to update firmware.");
                }

                response = true;
                // Pauses two seconds before the finally block resets the port and probes the mode.
                Thread.Sleep(2000);
            }
            catch
            {
                // Every exception becomes a false return, including the CAN abort from XModemCRC
                // and file errors.
                response = false;
            }
            finally
            {
                if (FileStream != null)
                    FileStream.Close();
                XDMUploading = false;
                Uploading = false;
                Parity = stdParity;
                Handshake = stdHandshake;
                // The port always returns at 9600 baud whatever rate was in use before.
                // DetectingOperationMode then runs on this instance.
                BaudRate = XBeeSerialPort.BaudRateEnum._9600;
                DetectingOperationMode(this);
            }

            return response;
        }

        /// <summary>
        /// Sends CR and waits up to three seconds for a reply whose last byte is NULL, returning
        /// true when one arrives. Other replies rearm the wait, and a timeout returns false.
        /// </summary>
        private  bool Prompt()
        {
            WaitXBeeRsp = true;
            DateTime Dt = DateTime.Now.AddMilliseconds(3000);
            XBeeSerialPortTx(new byte[] { CR });
            do
            {
                Thread.Sleep(10);
                if (WaitXBeeRsp == false)
                {
                    if (XBeeRspFrame[XBeeRspFrame.Length - 1] == NULL)
                    {
                        return true;
                    }
                    else
                    {
                        WaitXBeeRsp = true;
                    }
                }
            } while (WaitXBeeRsp && (DateTime.Now < Dt));
            return false;
        }

        /// <summary>
        /// Sends one packet up to ten times, each with a one-second wait. A reply ending in ACK
        /// returns true, and one ending in CAN throws to abort the upload. Any other reply ends the
        /// wait early, so the packet is resent at once. Ten tries without ACK return false.
        /// </summary>
        private bool XModemCRC(byte[] Packet)
        {
            for (int Cnt = 0; Cnt < 10; Cnt++)
            {
                WaitXBeeRsp = true;
                DateTime Dt = DateTime.Now.AddMilliseconds(1000);
                XBeeSerialPortTx(Packet);
                do
                {
                    Thread.Sleep(10);
                    if (WaitXBeeRsp == false)
                    {
                        if (XBeeRspFrame[XBeeRspFrame.Length - 1] == ACK)
                        {
                            return true;
                        }
                        else if (XBeeRspFrame[XBeeRspFrame.Length - 1] == CAN)
                        {
                            throw new Exception("Failed to update firmware.");
                        }
                    }
                } while (WaitXBeeRsp && (DateTime.Now < Dt));
            }
            return false;
        }

        /// <summary>
        /// CRC-16 with polynomial 0x1021 and initial value 0, as in XMODEM-CRC. It covers indices 3
        /// to 130 only, the 128 data bytes, so the header and CRC slots do not affect it; the
        /// caller stores the result big-endian in 131 and 132.
        /// </summary>
        private ushort CalculateCRC(byte[] Packet)
        {
            ushort crc = 0;
            if (Packet == null)
            {
                throw new ArgumentNullException("Packet", "CalculateCRC. Packet is a null reference.");
            }

            if (Packet.Length == 0)
            {
                throw new ArgumentException("CalculateCRC. Packet cannot be empty.");
            }

            if (Packet.Length < 4)
            {
                throw new ArgumentException("CalculateCRC. Packet length must be 4 or more.");
            }

            for (int I = 3; I < 131; I++)
            {
                byte ch;
                ch = Packet[I];

                // Each byte is folded into the high byte and shifted out most significant bit
                // first; the ushort casts drop bits above 16.
                crc = (ushort)(crc ^ (ch << 8));
                for (int J = 1; J <= 8; J++)
                {
                    if ((crc & 0x8000) != 0)
                    {
                        crc = (ushort)((crc << 1) ^ 0x1021);
                    }
                    else
                    {
                        crc <<= 1;
                    }
                }
            }
            return crc;
        }

        #region FirmwareUpdateRemote (XBeeDeviceManagerClass)

        /// <summary>
        /// Uploads over the air to a remote ZB node. After discovery, a direct path is used if a
        /// discovered node has the 64-bit address of NetworkNodes[0] and ten loopbacks succeed.
        /// Otherwise another discovered node that passes ten loopbacks becomes a relay. The
        /// target's bootloader is then invoked, and after XModemQuery succeeds the file goes out in
        /// 64-byte blocks through FirmwareUpdatePacket. Changed settings are restored in finally.
        /// </summary>
        private bool FirmwareUpdateRemote(string Path)
        {
            // This check sits before the try, so the exception reaches the caller instead of
            // becoming false, and no setting has been changed yet.
            if ((OperationMode == OperationModeEnum.Transparent) || (XDMFirmware != FirmwareEnum.ZB))
            {
                throw new NotSupportedException("FirmwareUpdate. Invalid command. This command is only supported in devices running ZB firmware in API operation mode.");
            }

            // Cleared here and set only around NodeDiscover, InvokeBootloader and the
            // DestinationAddress calls aimed at the relay. The finally block leaves it true, the
            // value FirmwareUpdate needs in order to route here.
            XDMRemoteATCmdEnable = false;

            byte stdSourceEP;
            byte stdDestEP;
            ushort stdClusterId;
            ushort stdProfileId;
            ulong stdDestIEEEAddr;
            ushort stdDestNwkAddr;
            ulong relayIEEEAddr;
            ushort relayNwkAddr;
            bool stdExplicitAddressingEnable;
            bool stdAPIOptions;
            bool stdApplyChangesEnable;
            byte stdBroadcastRadius;
            bool stdMulticastTransmissionEnable;
            bool broadTransmission;
            BaudRateEnum stdBaudRate;
            bool completed;
            Stream FileStream = null;

            completed = false;
            broadTransmission = false;
            // Defaults to 115200 so the finally block changes no rate if an exception happens
            // before the rate is read.
            stdBaudRate = BaudRateEnum._115200;

            stdSourceEP = XDMSourceEP;
            stdDestEP = XDMDestEP;
            stdClusterId = XDMClusterId;
            stdProfileId = XDMProfileId;
            stdDestIEEEAddr = XDMDestIEEEAddr;
            stdDestNwkAddr = XDMDestNwkAddr;
            // relayIEEEAddr stays 0 unless a relay is chosen; the finally block uses this to
            // decide whether the relay's destination must be set back.
            relayIEEEAddr = 0L;
            relayNwkAddr = 0xFFFE;
            stdExplicitAddressingEnable = XDMExplicitAddressingEnable;
            stdAPIOptions = XDMAPIOptions;
            stdApplyChangesEnable = ApplyChangesEnable;
            stdBroadcastRadius = XDMBroadcastRadius;
            stdMulticastTransmissionEnable = MulticastTransmissionEnable;
            FrameIdModeEnum stdFrameIdMode = XDMFrameIdMode;

            try
            {
                ApplyChangesEnable = true;
                DestinationAddress(stdDestIEEEAddr);
                XDMExplicitAddressingEnable = false;

                if (stdAPIOptions == true)
                {
                    APIOptions(false);
                }

                // The current rate is read first so finally can restore it; only a rate other than
                // 115200 is changed.
                stdBaudRate = InterfaceDataRate();

                if (stdBaudRate != BaudRateEnum._115200)
                {
                    InterfaceDataRate(BaudRateEnum._115200);
                }

                // Discovery runs with broadcast radius 1, multicast off and the remote flag set;
                // Nodes holds the result.
                BroadcastRadius = 1;
                MulticastTransmissionEnable = false;
                XDMRemoteATCmdEnable = true;

                Node[] Nodes;
                Nodes = NodeDiscover();

                XDMRemoteATCmdEnable = false;
                XDMBroadcastRadius = 0;
                bool foundNode = false;

                // API options stay on for the loopback phase and are turned off once a path is
                // chosen. Loopback echoes are picked up in XBeeReceiveFrame from explicit frames
                // of cluster 0x11 while XDMLoopback is set.
                APIOptions(true);

                // A direct path needs a discovered node with the address of NetworkNodes[0] and
                // ten loopbacks in a row; the first failure stops the series for that node.
                foreach (Node node in Nodes)
                {
                    if (node.IEEEAddress == NetworkNodes[0].IEEEAddress)
                    {
                        bool LoopSuccess;
                        LoopSuccess = true;

                        // i runs from 1 to 10 only to label each attempt in the text passed to
                        // LoopbackTransmission.
                        for (int i = 1; i < 11; i++)
                        {
                            LoopSuccess = LoopbackTransmission("# " + Convert.ToString(i) + " of 10. Loopback Transmission");
                            if (LoopSuccess == false)
                            {
                                break;
                            }
                        }

                        if (LoopSuccess)
                        {
                            foundNode = true;
                            broadTransmission = true;
                            break;
                        }
                    }
                }

                if (foundNode == false)
                {
                    // Fallback: each discovered node other than the target becomes the destination
                    // in turn and must pass ten loopbacks. The first one that passes stays in
                    // XDMDestIEEEAddr and XDMDestNwkAddr as the relay.
                    for (int I = 0; I < Nodes.Length; I++)
                    {
                        if (Nodes[I].IEEEAddress != stdDestIEEEAddr)
                        {
                            XDMDestIEEEAddr = Nodes[I].IEEEAddress;
                            XDMDestNwkAddr = Nodes[I].NetworkAddress;
                            bool LoopSuccess;
                            LoopSuccess = true;

                            for (int i = 1; i < 11; i++)
                            {
                                LoopSuccess = LoopbackTransmission("# " + Convert.ToString(i) + " of 10. Loopback Transmission");
                                if (LoopSuccess == false)
                                {
                                    break;
                                }
                            }

                            if (LoopSuccess)
                            {
                                foundNode = true;
                                break;
                            }
                        }
                    }
                }

                APIOptions(false);

                if (foundNode == false)
                {
                    throw new Exception("Failed to update firmware.");
                }

                // For a relay, its addresses move into relayIEEEAddr and relayNwkAddr, and the
                // destination goes back to the target before the bootloader is invoked.
                if (broadTransmission == false)
                {
                    relayIEEEAddr = XDMDestIEEEAddr;
                    relayNwkAddr = XDMDestNwkAddr;
                    XDMDestIEEEAddr = stdDestIEEEAddr;
                    XDMDestNwkAddr = stdDestNwkAddr;
                }

                XDMRemoteATCmdEnable = true;

                if (InvokeBootloader() == false)
                {
                    throw new Exception("Failed to update firmware.");
                }

                XDMRemoteATCmdEnable = false;
                // For the data phase, the direct path addresses NetworkNodes[0]. The relay path
                // addresses the relay and, through a call with the remote flag set, sets the
                // relay's own destination to the target.
                if (broadTransmission)
                {
                    XDMDestIEEEAddr = NetworkNodes[0].IEEEAddress;
                    XDMDestNwkAddr = NetworkNodes[0].NetworkAddress;
                }
                else
                {
                    XDMDestIEEEAddr = relayIEEEAddr;
                    XDMDestNwkAddr = relayNwkAddr;
                    XDMRemoteATCmdEnable = true;
                    DestinationAddress(stdDestIEEEAddr);
                    XDMRemoteATCmdEnable = false;
                }

                // Explicit addressing uses endpoints 0xE8 and profile 0xC105; the cluster ID is
                // 0x71FE for the direct path and 0x71FF for the relay path.
                XDMSourceEP = 0xE8;
                XDMDestEP = 0xE8;
                if (broadTransmission)
                {
                    XDMClusterId = 0x71FE;
                }
                else
                {
                    XDMClusterId = 0x71FF;
                }
                XDMProfileId = 0xC105;
                XDMExplicitAddressingEnable = true;

                bool Success;

                if (XModemQuery())
                {
                    FileStream = File.OpenRead(Path);

                    byte[] Packet;
                    // Packet layout: [0] 0x01, [1] block number, [2..65] 64 data bytes. Unlike the
                    // serial path, it has no complement byte and no CRC.
                    Packet = new byte[66];

                    int Nblocks;
                    // Same integer division as the serial path: Nblocks counts full 64-byte blocks
                    // and the remainder goes in the block after the loop. Example: 200 bytes gives
                    // 3 full blocks, then one block with 8 data bytes padded from index 10 to 65.
                    Nblocks = (int)Math.Ceiling((double)(FileStream.Length / 64));
                    int I;

                    for (I = 1; I <= Nblocks; I++)
                    {
                        Packet[0] = 0x01;
                        // The block number wraps past 255 through the byte cast.
                        Packet[1] = (byte)I;
                        FileStream.Read(Packet, 2, 64);

                        Success = FirmwareUpdatePacket(Packet);

                        if (Success == false)
                        {
                            throw new Exception("Failed to update firmware.");
                        }
                    }

                    if (FileStream.Length > (Nblocks * 64))
                    {
                        Packet[0] = 0x01;
                        Packet[1] = (byte)I;
                        FileStream.Read(Packet, 2, (int)(FileStream.Length - (Nblocks * 64)));
                        for (int J = (int)(2 + (FileStream.Length - (Nblocks * 64))); J < 66; J++)
                        {
                            Packet[J] = Padding;
                        }

                        Success = FirmwareUpdatePacket(Packet);

                        if (Success == false)
                        {
                            throw new Exception("Failed to update firmware.");
                        }
                    }

                    // A two-byte packet of 0x01 and EOT ends the transfer, and it must also
                    // succeed.
                    Success = FirmwareUpdatePacket(new byte[] { 0x01, EOT });

                    if (Success == false)
                    {
                        throw new Exception("Failed to update firmware.");
                    }
                }
                else
                {
                    throw new Exception("Failed to update firmware.");
                }

                // Waits five seconds before the finally block starts restoring settings.
                Thread.Sleep(5000);
                completed = true;
            }
            catch
            {
                // Exceptions from any step inside the try, file errors included, become a false
                // return.
                completed = false;
            }
            finally
            {
                if (FileStream != null)
                    FileStream.Close();
                // Once the relay's destination was pointed at the target, points it back at the
                // relay's own address before the local settings are restored.
                if (broadTransmission == false && relayIEEEAddr != 0L && XDMDestIEEEAddr == relayIEEEAddr)
                {
                    XDMRemoteATCmdEnable = true;
                    DestinationAddress(relayIEEEAddr);
                    XDMRemoteATCmdEnable = false;
                }

                APIOptions(stdAPIOptions);

                if (stdBaudRate != BaudRateEnum._115200)
                {
                    InterfaceDataRate(stdBaudRate);
                }

                XDMBroadcastRadius = stdBroadcastRadius;
                // The saved target address is passed to DestinationAddress with the remote flag
                // cleared, as at the start of the try.
                DestinationAddress(stdDestIEEEAddr);
                XDMExplicitAddressingEnable = stdExplicitAddressingEnable;
                MulticastTransmissionEnable = stdMulticastTransmissionEnable;
                XDMSourceEP = stdSourceEP;
                XDMDestEP = stdDestEP;
                XDMClusterId = stdClusterId;
                XDMProfileId = stdProfileId;
                XDMFrameIdMode = stdFrameIdMode;
                // Left true because FirmwareUpdate reaches this method only when the flag was true
                // on entry.
                XDMRemoteATCmdEnable = true;
                ApplyChangesEnable = stdApplyChangesEnable;
            }

            return completed;
        }

        #endregion FirmwareUpdateRemote

        #endregion Firmware
    }
}
