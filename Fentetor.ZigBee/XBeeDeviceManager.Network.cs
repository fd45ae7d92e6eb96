using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Collections;

namespace Fentetor.ZigBee
{
    /// <summary>
    /// Provides  methods to communicate with ZB and FentetorMesh enabled RF modules (S2B or S2C) and to manage and diagnose the XBee network. Inherited from <see cref="XBeeSerialPort">XBeeSerialPort</see>.
    /// <para>ATTENTION: Only XBee Series 2.</para>
    /// <para>AT and API are inheritted from XBeeSerialPort class.</para>
    /// </summary>
    public partial class XBeeDeviceManager : XBeeSerialPort
    {
        // USER METHODS

        #region Device Discovery and Destination Node Methods

        /// <summary>
        /// <list><para>Discovers and reports all RF modules found (ND command).</para>
        /// <item>- Generates an Array of Nodes (one node for each device discovered). The length of the Array is equal to the number of devices discovered.</item>
        /// <item>- The ND command should be issued at the root node of a network.</item>
        /// <item>- A remote ND command is sent when remote AT commands are enabled. Otherwise a local ND command is sent (in AT command mode when the module is in transparent mode, as an API frame otherwise).</item>
        /// </list>
        /// </summary>
        /// <exception cref="System.Exception">Invalid Identifier</exception>
        /// <returns>Returns an aray of Nodes discovered. Returns an empty array if no node was discovered or the discovery could not be started.</returns>
        public Node[] NodeDiscover()
        {
            // Every branch returns an array, never null; on any failure to start the discovery it
            // is empty, so callers can test Length alone.
            Node[] NodesDiscovered;

            // REMOTE AT COMMAND
            if(XDMRemoteATCmdEnable == true)
            {
                byte[] ND_Cmd;
                byte[] NDSend;
                MemoryStream NDResponses = new MemoryStream();
                int NumberNodes = 0;
                DateTime Deadline;
                ushort ResponseTimeout;
                byte Options;

                //---------- Method implementation ----------//

                // Read the discovery timeout and the discovery options
                try
                {
                    // The flag is cleared so that NT and NO are read from the local module, not
                    // the remote one. It must be set back on both the success and the failure
                    // path, or later calls would silently stop going remote.
                    XDMRemoteATCmdEnable = false;
                    // The discovery timeout bounds the collection window below. The options byte
                    // decides whether each reply carries the trailing 4-byte device type field.
                    ResponseTimeout = NodeDiscoveryTimeout();
                    Options = NetworkDiscoveryOptions();
                    XDMRemoteATCmdEnable = true;
                }
                catch (System.Exception)
                {
                    // This restores the remote flag before the early return, because the read
                    // above may have thrown while it was still false.
                    XDMRemoteATCmdEnable = true;
                    NodesDiscovered = new Node[0];
                    return NodesDiscovered;
                }

                // Format the Remote_AT_Cmd_Req Frame
                ND_Cmd = new byte[15];
                // The request payload is 15 bytes: [0] frame type, [1] frame id, [2..9] 64-bit
                // destination, [10..11] 16-bit destination, [12] options, [13..14] the two command
                // letters.
                ND_Cmd[0] = (byte)FrameTypeEnum.Remote_AT_Cmd_Req;
                // The frame id stored here is the one each reply is checked against further down,
                // through XDMFrameId.
                ND_Cmd[1] = NewFrameIdentifier();

                // Copy the relevant octets to ND_Cmd (64-Bit Address and 16-Bit Address)
                Array.Copy(XDMHelperMethods.UlongToByte(XDMDestIEEEAddr), 0, ND_Cmd, 2, 8);
                // The 16-bit address goes in after the 64-bit one. Offsets 2 and 10 must match the
                // layout above, or the module addresses the wrong node.
                Array.Copy(XDMHelperMethods.UshortToByte(XDMDestNwkAddr), 0, ND_Cmd, 10, 2);
                
                // Remote command options
                ND_Cmd[12] = XDMRemoteATCmdOptions;

                // AT Command ("ND")
                Array.Copy(Encoding.ASCII.GetBytes("ND"), 0, ND_Cmd, 13, 2);

                // Build the API Frame
                NDSend = GetFrame(ND_Cmd);

                // Check periodically if there is new frames in the ResponsesBuffer or if the maximum time has expired
                Deadline = DateTime.Now.AddMilliseconds(ResponseTimeout * 1.2);    // Timeout in ms
                // The handshake with the receive side: setting WaitXBeeRsp to true asks for the
                // next frame, and the receive side clears it once XBeeRspFrame holds a new one. It
                // is set before the transmit so the first reply cannot be missed.
                WaitXBeeRsp = true;                                     // Ask for the XBeeRspFrame update
                XBeeSerialPortTx(NDSend);                     // Send Remote_AT_Cmd_Req

                // The loop always runs for the full window, whether or not any reply comes in. The
                // number of replies is not known ahead of time, so only the timeout ends the
                // discovery.
                while (DateTime.Now < Deadline)
                {
                    if (WaitXBeeRsp == false)
                    {
                        // Frames are appended back to back with no length prefix. Parsing below
                        // must therefore consume exactly each frame's length, or every later node
                        // is read out of step.
                        NDResponses.Write(XBeeRspFrame, 0, XBeeRspFrame.Length);    // Update the responses buffer
                        // This re-arms the handshake before counting, so a frame that arrives
                        // during the sleep below is still picked up.
                        WaitXBeeRsp = true;                                 // Ask for the XBeeRspFrame update
                        // Each frame counts as one node. Any other frame that arrives in the
                        // window is counted too, and it throws as an invalid identifier during
                        // parsing.
                        NumberNodes += 1;                                   // One more Frame received
                        System.Threading.Thread.Sleep(10);
                    }
                }

                // Generate the array of Nodes
                if (NumberNodes > 0)
                {
                    // Each reply is laid out as: type, frame id, 64+16-bit source, 2 command
                    // bytes, status, 16-bit address, 64-bit address, NUL-terminated identifier,
                    // parent address, type, status, profile, manufacturer, and an optional 4-byte
                    // device type.
                    int NodeCounter;
                    byte[] Address;
                    FrameTypeEnum ReceivedFrame;
                    byte[] DID;
                    byte[] ManID;
                    NodesDiscovered = new Node[NumberNodes];

                    // The stream is rewound because writing left the position at its end.
                    NDResponses.Position = 0;
                    for (NodeCounter = 0; NodeCounter < NumberNodes; NodeCounter++)
                    {
                        // Frame Type
                        ReceivedFrame = (FrameTypeEnum)NDResponses.ReadByte();
                        if (ReceivedFrame == FrameTypeEnum.Remote_AT_Cmd_Rsp)
                        {
                            // A reply whose frame id differs from the request aborts the whole
                            // discovery, including nodes that were already parsed.
                            if (XDMFrameId != NDResponses.ReadByte())
                            {
                                throw new Exception("NodeDiscover. The Frame ID sent does not correlate with the Frame ID received.");
                            }

                            // 64-Bit address (of the node Responding) + 16-bit network address
                            byte[] SourceAddress = new byte[10];
                            // This is the address of the responding node, not of the discovered
                            // one. It is read only to skip past its 10 bytes.
                            NDResponses.Read(SourceAddress, 0, SourceAddress.Length);

                            // Check if the AT Command sent is the same that was received
                            if ((ND_Cmd[13] != NDResponses.ReadByte()) || (ND_Cmd[14] != NDResponses.ReadByte()))
                            {
                                throw new Exception("NodeDiscover. The AT Command sent does not correlate with the AT Command received.");
                            }

                            // Get the Command Status
                            StatusRspEnum Status_Rsp = (StatusRspEnum)NDResponses.ReadByte();

                            // If an Error was found
                            if (Status_Rsp != StatusRspEnum.Ok)
                            {
                                throw new Exception("NodeDiscover. " + Status_Rsp.ToString());
                            }

                            // Get the Address
                            Address = new byte[2];
                            NDResponses.Read(Address, 0, Address.Length);
                            // Array elements are written field by field, so Node is used here as a
                            // value type stored directly in the array.
                            NodesDiscovered[NodeCounter].NetworkAddress = XDMHelperMethods.ByteToUshort(Address);
                            Address = new byte[8];
                            NDResponses.Read(Address, 0, Address.Length);
                            NodesDiscovered[NodeCounter].IEEEAddress = XDMHelperMethods.ByteToUlong(Address);

                            // Get the Node Identifier (Array of ASCII Bytes ended in a null (0x00) byte)
                            int idbyte;             // String ASCII value, -1 at the end of the stream
                            MemoryStream idt = new MemoryStream();
                            idbyte = NDResponses.ReadByte();
                            // The identifier ends at the first 0x00. An empty identifier is just
                            // that single 0x00 and gives an empty string. A reply cut short ends
                            // it at the end of the stream.
                            while (idbyte > 0x00)
                            {
                                idt.WriteByte((byte)idbyte);
                                idbyte = NDResponses.ReadByte();
                            }
                            // XDMEncoding, not ASCII, decodes the identifier, so this must stay in
                            // step with how identifiers are written with NI.
                            NodesDiscovered[NodeCounter].Identifier = XDMEncoding.GetString(idt.ToArray(), 0, (int)idt.Length);

                            // Get the Parent Network Address
                            Address = new byte[2];
                            NDResponses.Read(Address, 0, Address.Length);
                            NodesDiscovered[NodeCounter].ParentNetworkAddress = XDMHelperMethods.ByteToUshort(Address);

                            // Get the Node Type
                            NodesDiscovered[NodeCounter].NodeType = (NodeTypeEnum)NDResponses.ReadByte();

                            // Get the Status
                            NDResponses.ReadByte();

                            // Get the Profile ID
                            Address = new byte[2];
                            NDResponses.Read(Address, 0, Address.Length);
                            NodesDiscovered[NodeCounter].ProfileId = XDMHelperMethods.ByteToUshort(Address);
                            
                            // Get the Manufacturer ID
                            ManID = new byte[2];
                            NDResponses.Read(ManID, 0, ManID.Length);
                            NodesDiscovered[NodeCounter].ManufacturerId = XDMHelperMethods.ByteToUshort(ManID);

                            // Get the Options
                            if ((Options & 0x01) == 0x01)
                            {
                                DID = new byte[4];
                                NDResponses.Read(DID, 0, DID.Length);
                                NodesDiscovered[NodeCounter].DeviceTypeId = XDMHelperMethods.ByteToUint(DID);
                            }
                        }
                        else
                        {
                            throw new Exception("NodeDiscover. Invalid API Identifier Frame received.");
                        }
                    }
                    return NodesDiscovered;
                }
                else
                {
                    NodesDiscovered = new Node[0];
                    return NodesDiscovered;
                }
            }
            // LOCAL AT COMMAND
            else
            {
                // Local branch: only the timeout is needed here. The options byte is read later,
                // and only in API mode.
                ushort ResponseTimeout;
                try
                {
                    // A failure to read the timeout gives an empty result instead of an exception,
                    // as the comment at the head of the method promises.
                    ResponseTimeout = NodeDiscoveryTimeout();
                }
                catch (System.Exception)
                {
                    NodesDiscovered = new Node[0];
                    return NodesDiscovered;
                }
                // In transparent mode the reply is plain ASCII text split by <CR>. In API mode it
                // is binary frames, parsed like the remote case.
                if (OperationMode == OperationModeEnum.Transparent)
                {
                    byte[] ND_Cmd = new byte[5];
                    byte[] NwkAddr;
                    int NumberNodes = 0;                           // Number of Nodes Discovered
                    DateTime Deadline;

                    // AT Command
                    System.Array.Copy(Encoding.ASCII.GetBytes("ATND"), ND_Cmd, 4);
                    // ATND is sent with a trailing <CR>, which the module needs to run a command
                    // typed in command mode.
                    ND_Cmd[4] = CR;

                    // Enter AT Command State Machine
                    if (ATCommandMode == false)
                    {
                        try
                        {
                            EnterCommandMode();
                        }
                        catch (System.Exception)
                        {
                            NodesDiscovered = new Node[0];
                            return NodesDiscovered;

                        }
                    }

                    // Check periodically if there is new frames in the ResponsesBuffer or if the maximum time has expired
                    MemoryStream NDResponses = new MemoryStream();
                    // The window is the same as in the remote branch: the discovery timeout plus
                    // 20 %.
                    Deadline = DateTime.Now.AddMilliseconds(ResponseTimeout * 1.2);
                    WaitXBeeRsp = true;                                             // Ask for the XBeeRspFrame update
                    XBeeSerialPortTx(ND_Cmd);                                 // Write the AT Command frame

                    while (DateTime.Now < Deadline)
                    {
                        if (WaitXBeeRsp == false)
                        {
                            NDResponses.Write(XBeeRspFrame, 0, XBeeRspFrame.Length);
                            WaitXBeeRsp = true;                                 // Ask for the XBeeRspFrame update
                            // The whole reply is collected, but only received units whose first
                            // byte is <CR> add to the count. The node count is derived from those
                            // <CR> units.
                            if (XBeeRspFrame[0] == CR)       // We need to count the number of <CR> received
                            {
                                NumberNodes += 1;
                            }
                            System.Threading.Thread.Sleep(10);
                        }
                    }

                    // The last <CR> received closes the response
                    NumberNodes -= 1;

                    // Gets the response of the ND command.
                    // Array of bytes all in ASCII format

                    // If at least one Node has been discovered
                    if (NumberNodes > 0)
                    {
                        int NodeCounter;
                        // The IEEE address is 16 hex characters plus its <CR>, which is 17 bytes.
                        // The 8+1+8 read below drops a separator byte the module sends between its
                        // two halves.
                        byte[] Address = new byte[17];
                        NodesDiscovered = new Node[NumberNodes];

                        NDResponses.Position = 0;

                        // For each Node discovered sets the appropriate parameters (Nodes are separated by <CR>)
                        for (NodeCounter = 0; NodeCounter < NumberNodes; NodeCounter++)
                        {
                            // Network Address
                            NwkAddr = new byte[5];
                            // Each numeric field is its hex text plus a trailing <CR>: 4
                            // characters + CR makes 5 bytes. AsciiToByte turns the text into the
                            // raw bytes.
                            NDResponses.Read(NwkAddr, 0, 5);
                            NodesDiscovered[NodeCounter].NetworkAddress = XDMHelperMethods.ByteToUshort(AsciiToByte(NwkAddr));
                            
                            // IEEE Address
                            Address = new byte[17];
                            // The first 8 hex characters go to offsets 0..7, the single ReadByte
                            // skips the separator, and the remaining 8 characters plus <CR> go to
                            // offsets 8..16.
                            NDResponses.Read(Address, 0, 8); NDResponses.ReadByte(); NDResponses.Read(Address, 8, 9);
                            NodesDiscovered[NodeCounter].IEEEAddress = XDMHelperMethods.ByteToUlong(AsciiToByte(Address));

                            // Node Identifier = The last char received is 0x0D
                            MemoryStream idt = new MemoryStream();
                            int idbyte = NDResponses.ReadByte();
                            // The identifier runs up to the next <CR>. An empty identifier is a
                            // bare <CR> and gives an empty string. A reply cut short ends it at the
                            // end of the stream (-1).
                            while (idbyte != CR && idbyte != -1)
                            { idt.WriteByte((byte)idbyte); idbyte = NDResponses.ReadByte(); };
                            NodesDiscovered[NodeCounter].Identifier = XDMEncoding.GetString(idt.ToArray(), 0, (int)idt.Length);
                            
                            // Parent Network Address
                            NwkAddr = new byte[5];
                            NDResponses.Read(NwkAddr, 0, 5);
                            NodesDiscovered[NodeCounter].ParentNetworkAddress = XDMHelperMethods.ByteToUshort(AsciiToByte(NwkAddr));
                            
                            // Node Type
                            byte[] nt = new byte[3];
                            // The node type is 2 hex characters plus <CR>. Only the first decoded
                            // byte is used.
                            NDResponses.Read(nt, 0, 3);
                            NodesDiscovered[NodeCounter].NodeType = (NodeTypeEnum)AsciiToByte(nt)[0];

                            // Status (?)
                            byte[] stat = new byte[3];
                            // The status is read and dropped, only to advance past its 2
                            // characters + CR.
                            NDResponses.Read(stat, 0, 3);

                            // Profile ID
                            byte[] profile = new byte[5];
                            NDResponses.Read(profile, 0, 5);
                            NodesDiscovered[NodeCounter].ProfileId = XDMHelperMethods.ByteToUshort(AsciiToByte(profile));
                            
                            // Manufacturer ID
                            byte[] MId = new byte[5];
                            NDResponses.Read(MId, 0, 5);
                            NodesDiscovered[NodeCounter].ManufacturerId = XDMHelperMethods.ByteToUshort(AsciiToByte(MId));

                            // Device Type Identifier
                            byte NextByte = (byte)NDResponses.ReadByte();       // This status is related with the last field. 
                            if (NextByte != CR)
                            {
                                byte[] DId = new byte[9];
                                // Stepping back is needed because the byte just read is the first
                                // character of the device type.
                                NDResponses.Position = NDResponses.Position - 1;
                                // The device type is 8 hex characters + <CR>, which is 9 bytes.
                                NDResponses.Read(DId, 0, 9);
                                NodesDiscovered[NodeCounter].DeviceTypeId = XDMHelperMethods.ByteToUint(AsciiToByte(DId));
                                // This consumes the <CR> that ends the record, so the next loop
                                // iteration starts on the next network address.
                                NDResponses.ReadByte();
                            }
                        }

                        return NodesDiscovered;
                    }
                    else
                    {
                        NodesDiscovered = new Node[0];
                        return NodesDiscovered;
                    }
                }
                // API Mode
                else
                {
                    byte Options;
                    try
                    {
                        // In API mode the options byte is needed, like in the remote case, to know
                        // whether each reply carries the device type field.
                        Options = NetworkDiscoveryOptions();
                    }
                    catch (System.Exception)
                    {
                        NodesDiscovered = new Node[0];
                        return NodesDiscovered;
                    }

                    // The local AT request is 4 bytes: frame type, frame id, and the two command
                    // letters. There is no addressing, unlike the 15-byte remote request.
                    byte[] ND_Cmd = new byte[4];
                    ND_Cmd[0] = (byte)FrameTypeEnum.AT_Cmd_Req;
                    ND_Cmd[1] = NewFrameIdentifier();
                    Array.Copy(System.Text.Encoding.ASCII.GetBytes("ND"), 0, ND_Cmd, 2, 2);
                    byte[] NDSend = GetFrame(ND_Cmd);        // Build the API Frame
                    MemoryStream NDResponses = new MemoryStream();
                    // A ushort limits the count to 65535 frames, far beyond any window length in
                    // practice. Each frame again counts as one node.
                    ushort NumberNodes = 0;                                 // Number of Nodes Discovered
                    DateTime Deadline;

                    // Check periodically if there is new frames in the ResponsesBuffer or if the maximum time has expired
                    Deadline = DateTime.Now.AddMilliseconds(ResponseTimeout * 1.2);    // Timeout in ms
                    WaitXBeeRsp = true;                                     // Ask for the XBeeRspFrame update
                    XBeeSerialPortTx(NDSend);               // Write the AT Command frame

                    // Collection runs until the window closes, exactly as in the remote branch.
                    while (DateTime.Now < Deadline)
                    {
                        if (WaitXBeeRsp == false)
                        {
                            NDResponses.Write(XBeeRspFrame, 0, XBeeRspFrame.Length);    // Update the responses buffer
                            WaitXBeeRsp = true;                                 // Ask for the XBeeRspFrame update
                            NumberNodes += 1;                                   // One more Frame received
                            System.Threading.Thread.Sleep(10);
                        }
                    }

                    if (NumberNodes > 0)
                    {
                        int NodeCounter;
                        byte[] Address;
                        FrameTypeEnum ReceivedFrame;
                        byte[] DID;
                        byte[] ManID;
                        NodesDiscovered = new Node[NumberNodes];

                        NDResponses.Position = 0;
                        for (NodeCounter = 0; NodeCounter < NumberNodes; NodeCounter++)
                        {
                            // Frame Type
                            ReceivedFrame = (FrameTypeEnum)NDResponses.ReadByte();
                            if (ReceivedFrame == FrameTypeEnum.AT_Cmd_Rsp)
                            {
                                // The reply layout is the local AT response: type, frame id, 2
                                // command bytes, status, then the same node data as in the remote
                                // case, without the 10-byte source address.
                                if(XDMFrameId != NDResponses.ReadByte()) 
                                {
                                    throw new Exception("NodeDiscover. The Frame ID sent does not correlate with the Frame ID received.");
                                }

                                // Command Sent
                                if (ND_Cmd[2] != NDResponses.ReadByte() || ND_Cmd[3] != NDResponses.ReadByte())
                                {
                                    throw new Exception("NodeDiscover. The AT Command sent does not correlate with the AT Command received.");
                                }
                                
                                // Command Status
                                StatusRspEnum Status_Rsp = (StatusRspEnum)NDResponses.ReadByte();
                                // Any status other than OK aborts the whole discovery.
                                if (Status_Rsp != StatusRspEnum.Ok)
                                {
                                    throw new Exception("NodeDiscover. Error.");
                                }

                                // Get the Address
                                Address = new byte[2];
                                NDResponses.Read(Address, 0, Address.Length);
                                NodesDiscovered[NodeCounter].NetworkAddress = XDMHelperMethods.ByteToUshort(Address);
                                Address = new byte[8];
                                NDResponses.Read(Address, 0, Address.Length);
                                NodesDiscovered[NodeCounter].IEEEAddress = XDMHelperMethods.ByteToUlong(Address);

                                // Get the Node Identifier (Array of ASCII Bytes ended in a null (0x00) byte)
                                int idbyte;             // String ASCII value, -1 at the end of the stream
                                MemoryStream idt = new MemoryStream();
                                idbyte = NDResponses.ReadByte();
                                // The identifier is NUL-terminated here, unlike the <CR> end used
                                // in transparent mode. A reply cut short ends it at the stream end.
                                while (idbyte > 0x00)
                                {
                                    idt.WriteByte((byte)idbyte);
                                    idbyte = NDResponses.ReadByte();
                                }
                                NodesDiscovered[NodeCounter].Identifier = XDMEncoding.GetString(idt.ToArray(), 0, (int)idt.Length);

                                // Get the Parent Network Address
                                Address = new byte[2];
                                NDResponses.Read(Address, 0, Address.Length);
                                NodesDiscovered[NodeCounter].ParentNetworkAddress = XDMHelperMethods.ByteToUshort(Address);

                                // Get the Node Type
                                NodesDiscovered[NodeCounter].NodeType = (NodeTypeEnum)NDResponses.ReadByte();

                                // Get the Status
                                NDResponses.ReadByte();

                                // Get the Profile ID
                                Address = new byte[2];
                                NDResponses.Read(Address, 0, Address.Length);
                                NodesDiscovered[NodeCounter].ProfileId = XDMHelperMethods.ByteToUshort(Address);

                                // Get the Manufacturer ID
                                ManID = new byte[2];
                                NDResponses.Read(ManID, 0, ManID.Length);
                                NodesDiscovered[NodeCounter].ManufacturerId = XDMHelperMethods.ByteToUshort(ManID);

                                // Get the Options
                                if ((Options & 0x01) == 0x01)
                                {
                                    DID = new byte[4];
                                    NDResponses.Read(DID, 0, DID.Length);
                                    NodesDiscovered[NodeCounter].DeviceTypeId = XDMHelperMethods.ByteToUint(DID);
                                }
                            }
                            else
                            {
                                throw new System.Exception("NodeDiscover. Invalid API Identifier Frame received.");
                            }
                        }
                        return NodesDiscovered;
                    }
                    else
                    {
                        NodesDiscovered = new Node[0];
                        return NodesDiscovered;
                    }
                }
            }
        }

        /// <summary>
        /// <para>Set the destination node based in the Node Identifier. Sets (when using local AT command)/reads (when using a remote AT command) the 64/16 - Bit Destination Addresses.</para>
        /// </summary>
        /// <param name="Identifier">Node Identifier as ASCII</param>
        /// <exception cref="System.Exception">Identifier was not found or an error occurred while executing the DN command.</exception>
        /// <returns>A boolean value indicating if the command was executed with success</returns>
        public bool DestinationNode(string Identifier)
        {
            // The identifier must match a node held in NetworkNodes exactly, with case and spaces
            // counted. Otherwise the DN command is never sent.
            bool found = false;
            foreach (Node n in NetworkNodes ?? new Node[0])
            {
                if (n.Identifier == Identifier)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                throw new System.Exception("DestinationNode. Invalid parameter.");
            }

            // XDMTimeout is widened for this one command, because DN can take as long as a
            // discovery. Every exit path below restores the saved value.
            int BackupTimeout = XDMTimeout;
            try 
            {
                // The DN wait gets the same 20 % margin as discovery. For example, 6000 gives
                // 7200.
                XDMTimeout = (int)(NodeDiscoveryTimeout() * 1.2);
                ATCmdRsp ret = ATCommand("DN", Identifier);
                if (ret.CmdStatus == StatusRspEnum.Ok)
                {
                    XDMTimeout = BackupTimeout;
                    // In transparent mode DN sets the module's own destination and returns no
                    // data, so only in API mode are the addresses copied back into this class.
                    if (OperationMode != OperationModeEnum.Transparent)   // Only makes sence to get the address if we are sending AT
                    {
                        bool Success;
                        byte[] NwkAddr = new byte[2];                                   // Network Address
                        // CmdData holds the 16-bit network address in bytes 0..1, then the 64-bit
                        // address in bytes 2..9.
                        Array.Copy(ret.CmdData, 0, NwkAddr, 0, NwkAddr.Length);
                        byte[] IEEEAddr = new byte[8];                                 // IEEE Address
                        Array.Copy(ret.CmdData, 2, IEEEAddr, 0, IEEEAddr.Length);
                        // The 64-bit address is set through DestinationAddress, while the 16-bit
                        // one is stored directly, so it is kept even when that call reports
                        // failure.
                        Success = DestinationAddress(XDMHelperMethods.ByteToUlong(IEEEAddr));
                        XDMDestNwkAddr = XDMHelperMethods.ByteToUshort(NwkAddr);
                        if (true == Success)
                            return true;
                        else
                            return false; 
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    XDMTimeout = BackupTimeout;
                    return false;
                }
            }
            catch (System.TimeoutException e)
            {
                // Timeouts are rethrown as TimeoutException, with the message prefixed, so callers
                // can still tell them apart from other errors.
                XDMTimeout = BackupTimeout;
                throw new System.TimeoutException("DestinationNode. " + e.Message);
            }
            catch (System.Exception e)
            {
                XDMTimeout = BackupTimeout;
                throw new System.Exception("DestinationNode. " + e.Message);
            }
        }

        #endregion Device Discovery and Destination Node Methods

        #region Network Diagnostics methods

        /// <summary>
        /// <para>Gets the channels to be scanned by the active channel scan (AT+ED | AT+ND).</para>
        /// <para>The active channel scans initiated by AT+ED or AT+ND commands are different than a network scan.</para>
        /// </summary>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <exception cref="System.Exception">Error.</exception>
        /// <returns>Returns the channels selected. The channel bits field are as follows: b0 - Channel 0x0B and b15 - Channel 26.</returns>
        public ushort ScanChannels()
        {
            ATCmdRsp ret;

            try
            {
                // SC returns a 16-bit channel mask. Bit n selects channel 11 + n, so 0x0001 is
                // channel 11 and 0x8000 is channel 26.
                ret = ATCommand("SC");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("ScanChannels. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("ScanChannels. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(ret.CmdData);
            }
            else
            {
                throw new System.Exception("ScanChannels. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the channels to be scanned by the device active channel scan (AT+ED | AT+ND).</para>
        /// <para>The active channel scans initiated by AT+ED or AT+ND commands are different than a network scan.</para>
        /// </summary>
        /// <param name="Channels">Selects the channels to be scanned.
        ///     <para>bit0 - Channel 0x0B (or 11dec) and bit15 - Channel 0x1A (or 26dec).</para>
        /// </param>
        /// <exception cref="System.Exception">Invalid parameter or Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool ScanChannels(ushort Channels)
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("SC", Channels);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("ScanChannels. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("ScanChannels. " + e.Message);
            }

            // Invalid_Parameter throws, while any other non-OK status only returns false.
            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new System.Exception("ScanChannels. Invalid parameter.");
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Gets the duration of the Energy Scan (AT+ED command).</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns the scan duration read from the module. Check 'ScanTimesEnum' for all the possible values.</returns>
        public ScanTimesEnum ScanDuration()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("SD");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("ScanDuration. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("ScanDuration. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // The raw byte is cast without a check, so a value the module returns outside
                // ScanTimesEnum passes through as an undefined enum value.
                return (ScanTimesEnum)ret.CmdData[0];
            }
            else
            {
                throw new System.Exception("ScanDuration. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the maximum duration of the Energy Scan (AT+ED command).</para>
        /// </summary>
        /// <param name="ScanTime">Scan time.</param>
        /// <exception cref="System.Exception">Invalid parameter or Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool ScanDuration(ScanTimesEnum ScanTime)
        {
            // Undefined enum values are refused here, before anything is sent to the module.
            if (!Enum.IsDefined(typeof(ScanTimesEnum), ScanTime))
            {
                throw new System.Exception("ScanDuration. Invalid parameter.");
            }
            else
            {
                ATCmdRsp ret;

                try
                {
                    ret = ATCommand("SD", (byte)ScanTime);
                }
                catch (System.TimeoutException e)
                {
                    throw new System.TimeoutException("ScanDuration. " + e.Message);
                }
                catch (System.Exception e)
                {
                    throw new System.Exception("ScanDuration. " + e.Message);
                }

                if (ret.CmdStatus == StatusRspEnum.Ok)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// <para>Validates the ZigBee stack profile in a network.</para>
        /// <para>Note: Version 2.4 does not support this feature.</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a byte with value read.
        /// <list><item>0 - No ZigBee Stack Profile</item>
        /// <item>1 - ZigBee Stack Profile</item>
        /// <item>2 - Smart Energy Stack Profile</item></list>
        /// </returns>
        public byte ZigBeeStackProfile()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("ZS");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("ZigBeeStackProfile. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("ZigBeeStackProfile. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // The raw profile byte is returned without checking its range.
                return ret.CmdData[0];
            }
            else
            {
                throw new System.Exception("ZigBeeStackProfile. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the ZigBee stack profile ('version') required in a network (AT+ZS command).</para>
        /// <para>Note: Version 2.4 does not support this feature.</para>
        /// </summary>
        /// <param name="Profile">ZigBee stack profile.
        /// <list><item>0x00 - No ZigBee Stack Profile.</item>
        /// <item>0x01 - ZigBee Stack Profile.</item>
        /// <item>0x02 - Smart Energy Stack Profile.</item>
        /// <item>0x03 to 0xFF - Reserved.</item></list></param>
        /// <exception cref="System.NotSupportedException">Invalid command. This command is only supported in devices running ZB firmware.</exception>
        /// <exception cref="System.Exception">Invalid parameter or Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool ZigBeeStackProfile(byte Profile)
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("ZS", Profile);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("ZigBeeStackProfile. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("ZigBeeStackProfile. " + e.Message);
            }

            // Setter status mapping: OK gives true, Invalid_Command gives NotSupportedException,
            // Invalid_Parameter gives Exception, and anything else gives false.
            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new System.NotSupportedException("ZigBeeStackProfile. Invalid command. This command is only supported in devices running ZB firmware.");
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new System.Exception("ZigBeeStackProfile. Invalid parameter.");
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Gets the time before a node will perform the 'Node Join' procedure (AT+NJ command).</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.NotSupportedException">Invalid command. This command is only supported in coordinators and routers nodes.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns the node time (60 byte*1s Max).</returns>
        public byte NodeJoinTime()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("NJ");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("NodeJoinTime. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("NodeJoinTime. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // The raw byte is returned as is. The limit in the summary is not checked here.
                return ret.CmdData[0];
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new System.NotSupportedException("NodeJoinTime. Invalid command. This command is only supported in coordiantors and routers nodes.");
            }
            else
            {
                throw new System.Exception("NodeJoinTime. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the amount of time before a node will perform the Node Join procedure (AT+NJ command).</para>
        /// </summary>
        /// <param name="Time">Time (60 byte*1s Max).</param>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.NotSupportedException">Invalid command. This command is only supported in coordinators and routers nodes.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool NodeJoinTime(byte Time)
        {
            ATCmdRsp ret;

            try
            {
                // The time is sent unchecked, and the module decides whether it is in range.
                ret = ATCommand("NJ", Time);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("NodeJoinTime. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("NodeJoinTime. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new System.NotSupportedException("NodeJoinTime. Invalid command. This command is only supported in coordiantors and routers nodes.");
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Gets the channel verification status (AT+JV command).</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.NotSupportedException">Invalid command. This command is only supported in routers nodes.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the channel verification is enabled
        /// <para>True - Channel verification is enabled.</para>
        /// <para>False - Channel verification is disabled.</para>
        /// </returns>
        public bool ChannelVerification()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("JV");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("ChannelVerification. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("ChannelVerification. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // Any non-zero byte reads as enabled, not just 1.
                if (ret.CmdData[0] == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new System.NotSupportedException("ChannelVerification. Invalid command. This command is only supported in routers nodes.");
            }
            else
            {
                throw new System.Exception("ChannelVerification. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the channel verification state (AT+JV command).</para>
        /// </summary>
        /// <param name="Enable">Enables (True) or Disables (False) the channel verification.</param>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.NotSupportedException">Invalid command. This command is only supported in routers nodes.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool ChannelVerification(bool Enable)
        {
            ATCmdRsp ret;
            byte EnableByte;
            // The bool maps to 0x00 or 0x01 only.
            if (Enable == false)
            {
                EnableByte = 0x00;
            }
            else
            {
                EnableByte = 0x01;
            }

            try
            {
                ret = ATCommand("JV", EnableByte);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("ChannelVerification. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("ChannelVerification. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new System.NotSupportedException("ChannelVerification. Invalid command. This command is only supported in routers nodes.");
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Gets the join notification status (AT+JN command).</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.NotSupportedException">Invalid command. This command is only supported in routers and end devices nodes.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the join notification is enabled
        /// <para>True - Join notification is enabled.</para>
        /// <para>False - Join notification is disabled.</para>
        /// </returns>
        public bool JoinNotification()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("JN");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("JoinNotification. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("JoinNotification. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // Any non-zero byte reads as enabled.
                if (ret.CmdData[0] == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new System.NotSupportedException("JoinNotification. Invalid command. This command is only supported in routers and end devices nodes.");
            }
            else
            {
                throw new System.Exception("JoinNotification. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the join notification state (AT+JN command).</para>
        /// </summary>
        /// <param name="Enable">Sets (True) or Clears (False) the join notification.</param>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.NotSupportedException">Invalid command. This command is only supported in routers and end devices nodes.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool JoinNotification(bool Enable)
        {
            ATCmdRsp ret;
            byte EnableByte;

            if (Enable == false)
            {
                EnableByte = 0x00;
            }
            else
            {
                EnableByte = 0x01;
            }

            try
            {
                ret = ATCommand("JN", EnableByte);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("JoinNotification. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("JoinNotification. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new System.NotSupportedException("JoinNotification. Invalid command. This command is only supported in routers and end devices nodes.");
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Gets the time interval between 'Aggregate Route Notification' Master Routing Table broadcasts (AT+AR command).</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.NotSupportedException">Invalid command. This command is only supported in coordinators and routers nodes.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns the maximum times (10 second Max ) between Route Notification Commands.</returns>
        public byte AggregateRoutingNotification()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("AR");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("AggregateRoutingNotification. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("AggregateRoutingNotification. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return ret.CmdData[0];
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new System.NotSupportedException("AggregateRoutingNotification. Invalid command. This command is only supported in coordinators and routers nodes.");
            }
            else
            {
                throw new System.Exception("AggregateRoutingNotification. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the time interval between 'Aggregate Route Notification' Master Routing Table broadcasts (AT+AR command).</para>
        /// </summary>
        /// <param name="Time">The maximum times (10 second Max) between Route Notification Commands.</param>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.NotSupportedException">Invalid command. This command is only supported in coordinators and routers nodes.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool AggregateRoutingNotification(byte Time)
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("AR", Time);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("AggregateRoutingNotification. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("AggregateRoutingNotification. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new System.NotSupportedException("AggregateRoutingNotification. Invalid command. This command is only supported in coordinators and routers nodes.");
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Gets the status of node's last join of leave operations (AT+AI command).</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>AssociationIndicationsEnum</returns>
        public AssociationIndicationsEnum AssociationIndication()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("AI");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("AssociationIndication. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("AssociationIndication. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // The raw status byte is cast to the enum without a check.
                return (AssociationIndicationsEnum)ret.CmdData[0];
            }
            else
            {
                throw new System.Exception("AssociationIndication. Error.");
            }
        }


        /// <summary>
        /// <para>Gets the encryption enable status (AT+EE command).</para>
        /// <para>Note: To get/set the encryption options, use "EncryptionOptions" method.</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the encryption is enabled.
        /// <para>true - Encryption Enabled.</para>
        /// <para>false - Encryption Disabled.</para>
        /// </returns>
        public bool EncryptionEnable()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("EE");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("EncryptionEnable. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("EncryptionEnable. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // Any non-zero byte means encryption is on.
                if (ret.CmdData[0] == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                throw new System.Exception("EncryptionEnable. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the encryption enable status (AT+EE command).</para>
        /// <para>To get/set the encryption options, use "EncryptionOptions" method.</para>
        /// </summary>
        /// <param name="Enable">Enables (True) or Disables (False) the encryption.</param>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool EncryptionEnable(bool Enable)
        {
            ATCmdRsp ret;
            byte EnableByte;
            // The bool maps to 0x00 or 0x01.
            if (Enable == false)
            {
                EnableByte = 0x00;
            }
            else
            {
                EnableByte = 0x01;
            }

            try
            {
                ret = ATCommand("EE", EnableByte);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("EncryptionEnable. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("EncryptionEnable. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Gets the encryption options (AT+EO command).</para>
        /// <para>This command configures the security level applied to encrypted packets.</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Reads the encryption options.
        /// <para>A bitfield. Refer to EncryptionOptionsEnum.</para>
        /// </returns>
        public byte EncryptionOptions()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("EO");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("EncryptionOptions. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("EncryptionOptions. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // The raw bitfield is returned. Each bit stands for one flag, as in
                // EncryptionOptionsEnum.
                return ret.CmdData[0];
            }
            else
            {
                throw new System.Exception("EncryptionOptions. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the encryption options (AT+EO command).</para>
        /// <para>This command configures the security level applied to encrypted packets.</para>
        /// </summary>
        /// <param name="Options">A bitfield. Refer to EncryptionOptionsEnum.</param>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool EncryptionOptions(byte Options)
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("EO", Options);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("EncryptionOptions. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("EncryptionOptions. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Sets the 128-bit AES ZigBee Network encryption key (AT+NK command).</para>
        /// <para>Note: This command is only supported in coordinator nodes running ZB firmware.</para>
        /// <para>The NK command is write-only for security reasons.</para>
        /// </summary>
        /// <param name="Key">128-Bit NK command as an array of bytes.</param>
        /// <exception cref="System.Exception">Invalid parameter or Error.</exception>
        /// <exception cref="System.NotSupportedException">Invalid command. This command is only supported in coordinators nodes.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool NetworkEncryptionKey(byte[] Key)
        {
            ATCmdRsp ret;

            try
            {
                // The key is passed to the module as given, with no length check here. A wrong
                // length can only come back from the module as Invalid_Parameter.
                ret = ATCommand("NK", Key);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("NetworkEncryptionKey. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("NetworkEncryptionKey. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                // Invalid_Command, from a node that does not accept NK, becomes
                // NotSupportedException.
                throw new System.NotSupportedException("NetworkEncryptionKey. Invalid command. This command is only supported in coordinators nodes running ZB firmware.");
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new System.Exception("NetworkEncryptionKey. Invalid parameter.");
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Sets the 128-bit AES encryption key used for encrypting/decrypting data between two modules (AT+KY command).</para>
        /// <para>The KY command is write-only for security reasons.</para>
        /// </summary>
        /// <param name="Key">128-Bit KY command as an array of bytes.</param>
        /// <exception cref="System.Exception">Invalid parameter or Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool LinkKey(byte[] Key)
        {
            ATCmdRsp ret;

            try
            {
                // The key length is not checked here. The module's Invalid_Parameter status is
                // turned into an exception below.
                ret = ATCommand("KY", Key);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("LinkKey. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("LinkKey. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new System.Exception("LinkKey. Invalid parameter.");
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Gets the RF Power Level in a TX transmission (AT+PL command).</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns the RF power level.
        /// <list>
        ///     <item>0x00 - Lowest</item>
        ///     <item>0x01 - Low</item>
        ///     <item>0x02 - High</item>
        ///     <item>0x03 - Highest</item>
        ///     <item>0x04 - Random Power</item>
        /// </list>
        /// </returns>
        public byte PowerLevel()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("PL");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("PowerLevel. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("PowerLevel. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // The raw level byte is returned without a range check.
                return ret.CmdData[0];
            }
            else
            {
                throw new System.Exception("PowerLevel. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the RF Power Level in a TX transmission (AT+PL command).</para>
        /// </summary>
        /// <param name="Level">RF Power Level.
        /// <list>
        ///     <item>0x00 - Lowest</item>
        ///     <item>0x01 - Low</item>
        ///     <item>0x02 - High</item>
        ///     <item>0x03 - Highest</item>
        ///     <item>0x04 - Random Power</item>
        /// </list>
        /// </param>
        /// <exception cref="System.Exception">Invalid parameter or Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool PowerLevel(byte Level)
        {
            ATCmdRsp ret;

            try
            {
                // The level is sent unchecked, and the module rejects values out of range through
                // Invalid_Parameter.
                ret = ATCommand("PL", Level);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("PowerLevel. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("PowerLevel. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ret.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new System.Exception("PowerLevel. Invalid parameter.");
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Gets the Power Mode enable status (AT+PM command).</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the Power Mode is enabled.
        /// <para>true (1) - Boost Mode Enabled.</para>
        /// <para>false (0) - Boost Mode Disabled.</para>
        /// </returns>
        public bool PowerMode()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("PM");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("PowerMode. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("PowerMode. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // Any non-zero byte reads as boost mode on.
                if (ret.CmdData[0] == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                throw new System.Exception("Power Mode. Error.");
            }
        }


        /// <summary>
        /// <para>Sets the Power Mode (AT+PM command).</para>
        /// </summary>
        /// <param name="Enable">Boost Mode.
        /// <list>
        ///     <item>true (1) - Enable Boost Mode.</item>
        ///     <item>false (0) - Disable Boost Mode.</item>
        /// </list>
        /// </param>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool PowerMode(bool Enable)
        {
            ATCmdRsp ret;
            byte EnableByte;
            if (Enable == false)
            {
                EnableByte = 0x00;
            }
            else
            {
                EnableByte = 0x01;
            }

            try
            {
                ret = ATCommand("PM", EnableByte);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("PowerMode. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("PowerMode. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Clears the received signal strength value (AT+DB command).</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a boolean indicating if the command was executed with success.</returns>
        public bool ClearSignalStrength()
        {
            ATCmdRsp ret;

            try
            {
                // Writing 0 to DB clears the stored signal strength, while DB with no parameter
                // reads it.
                ret = ATCommand("DB", (byte)0x00);
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("ClearSignalStrength. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("ClearSignalStrength. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// <para>Gets the received signal strength (AT+DB command).</para>
        /// </summary>
        /// <exception cref="System.Exception">Error.</exception>
        /// <exception cref="System.TimeoutException">The time taken by the module to respond was higher than the Serial Port Timeout.</exception>
        /// <returns>Returns a byte with the last good packet RSSI value (in dBm).</returns>
        public byte ReceivedSignalStrength()
        {
            ATCmdRsp ret;

            try
            {
                ret = ATCommand("DB");
            }
            catch (System.TimeoutException e)
            {
                throw new System.TimeoutException("ReceivedSignalStrength. " + e.Message);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("ReceivedSignalStrength. " + e.Message);
            }

            if (ret.CmdStatus == StatusRspEnum.Ok)
            {
                // The byte is returned unsigned, as the module reports it.
                return ret.CmdData[0];
            }
            else
            {
                throw new System.Exception("ReceivedSignalStrength. Error.");
            }
        }


        #endregion Network Diagnostics methods

    }
}
