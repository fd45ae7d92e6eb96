/*
 * Wraps the module's addressing and network AT commands as getter/setter method pairs on the
 * device manager. Most methods call ATCommand with a two-letter command and map the reply status:
 * Ok yields the parsed value or true, Invalid_Parameter or Invalid_Command usually become
 * exceptions, and anything else gives false or a generic error. Endpoint and cluster values are
 * cached in XDM fields and only sent to the module in transparent mode. Profile values are cached
 * and never sent. XDMFirmware decides whether ZB-only or ZNet-only commands are refused before any
 * serial traffic. NodeDiscover checks the identifier against NetworkNodes, reads the discovery
 * timeout, then parses either a text reply (transparent) or a binary reply (API).
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Timers;

namespace Fentetor.ZigBee
{
    public partial class XBeeDeviceManager : XBeeSerialPort
    {
        #region Commands

        /// <summary>
        /// Device type identifier.
        /// </summary>
        /// <returns>"True" if the identifier is changed.</returns>
        public bool DeviceTypeIdentifier(uint Identifier)
        {
            ATCmdRsp ATCommandResponse;

            // Each call wraps ATCommand the same way: timeouts are rethrown as TimeoutException so
            // callers can still tell them apart, and every other failure becomes a plain
            // Exception. In both cases the message is prefixed with the method name.
            try { ATCommandResponse = ATCommand("DD", Identifier);}
            catch (TimeoutException Ex) { throw new TimeoutException("DeviceTypeIdentifier. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("DeviceTypeIdentifier. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // With remote AT commands enabled, the DD command targeted the node whose IEEE
                // address equals XDMDestIEEEAddr, so that node's cached entry is the one updated.
                // Otherwise the first entry of NetworkNodes is updated. Both paths read
                // NetworkNodes without a null check.
                if (XDMRemoteATCmdEnable)
                {
                    for (int NodeIndex = 0; NodeIndex < NetworkNodes.Length; NodeIndex++)
                    {
                        // Only an entry whose DeviceTypeId already holds a value is overwritten,
                        // so nodes that never reported a device type keep null. The break stops at
                        // the first match.
                        if (NetworkNodes[NodeIndex].IEEEAddress == XDMDestIEEEAddr && NetworkNodes[NodeIndex].DeviceTypeId != null)
                        {
                            NetworkNodes[NodeIndex].DeviceTypeId = Identifier;
                            break;
                        }
                    }
                }
                else if (NetworkNodes[0].DeviceTypeId != null)
                {
                    // Requires NetworkNodes to have at least one entry, otherwise indexing [0]
                    // throws.
                    NetworkNodes[0].DeviceTypeId = Identifier;
                }

                // True reflects only the module's Ok status; it is returned even when no cached
                // node matched.
                return true;
            }

            // Any non-Ok status, including an invalid parameter, yields false rather than an
            // exception.
            return false;
        }

        /// <summary>
        /// Source endpoint [0 - 255].
        /// </summary>
        public byte SourceEndpoint()
        {
            // Only transparent mode queries the module. In API mode the cached XDMSourceEP is
            // returned with no serial traffic.
            if (OperationMode == OperationModeEnum.Transparent)
            {
                ATCmdRsp ATCommandResponse;

                try { ATCommandResponse = ATCommand("SE"); }
                catch (TimeoutException Ex) { throw new TimeoutException("SourceEndpoint. " + Ex.Message); }
                catch (Exception Ex) { throw new Exception("SourceEndpoint. " + Ex.Message); }

                if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
                {
                    // The endpoint is the first response byte; the cache is refreshed so later
                    // API-mode reads agree with the module.
                    XDMSourceEP = ATCommandResponse.CmdData[0];
                    return XDMSourceEP;
                }

                // Reached for any non-Ok status.
                throw new Exception("SourceEndpoint. Error.");
            }

            // Returns whatever the setter last stored, or the field's initial value if it was
            // never set.
            return XDMSourceEP;
        }

        /// <summary>
        /// Source endpoint [0 - 255].
        /// </summary>
        /// <returns>"True" if the endpoint is changed.</returns>
        public bool SourceEndpoint(byte Endpoint)
        {
            // In transparent mode the value is written to the module, and the cache is updated
            // only after an Ok reply, so the two stay in step.
            if (OperationMode == OperationModeEnum.Transparent)
            {
                ATCmdRsp ATCommandResponse;

                try { ATCommandResponse = ATCommand("SE", Endpoint); }
                catch (TimeoutException Ex) { throw new TimeoutException("SourceEndpoint. " + Ex.Message); }
                catch (Exception Ex) { throw new Exception("SourceEndpoint. " + Ex.Message); }

                if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
                {
                    XDMSourceEP = Endpoint;
                    return true;
                }
                else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Parameter) { throw new Exception("SourceEndpoint. Invalid parameter."); }

                // Other status codes leave the cache unchanged and return false.
                return false;
            }

            // In API mode nothing is sent; the field is simply stored and true is always returned.
            XDMSourceEP = Endpoint;
            return true;
        }

        /// <summary>
        /// Destination endpoint [0 - 255].
        /// </summary>
        public byte DestinationEndpoint()
        {
            // Same scheme as the source endpoint: module query in transparent mode, cached
            // XDMDestEP otherwise.
            if (OperationMode == OperationModeEnum.Transparent)
            {
                ATCmdRsp ATCommandResponse;

                try { ATCommandResponse = ATCommand("DE"); }
                catch (TimeoutException Ex) { throw new TimeoutException("DestinationEndpoint. " + Ex.Message); }
                catch (Exception Ex) { throw new Exception("DestinationEndpoint. " + Ex.Message); }

                if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
                {
                    // First response byte is the endpoint; it refreshes the cache.
                    XDMDestEP = ATCommandResponse.CmdData[0];
                    return XDMDestEP;
                }

                throw new Exception("DestinationEndpoint. Error");
            }

            // API mode returns the last cached destination endpoint.
            return XDMDestEP;
        }

        /// <summary>
        /// Destination endpoint [0 - 255].
        /// </summary>
        /// <returns>"True" if the endpoint is changed.</returns>
        public bool DestinationEndpoint(byte Endpoint)
        {
            // Cache is written only after the module accepts the value in transparent mode.
            if (OperationMode == OperationModeEnum.Transparent)
            {
                ATCmdRsp ATCommandResponse;

                try { ATCommandResponse = ATCommand("DE", Endpoint); }
                catch (TimeoutException Ex) { throw new TimeoutException("DestinationEndpoint. " + Ex.Message); }
                catch (Exception Ex) { throw new Exception("DestinationEndpoint. " + Ex.Message); }

                if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
                {
                    XDMDestEP = Endpoint;
                    return true;
                }
                else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Parameter) { throw new Exception("DestinationEndpoint. Invalid parameter."); }

                // Non-Ok, non-invalid-parameter statuses return false and leave XDMDestEP
                // untouched.
                return false;
            }

            // API mode stores the value locally only and always reports success.
            XDMDestEP = Endpoint;
            return true;
        }

        /// <summary>
        /// Cluster identifier [0 - 65535].
        /// </summary>
        public ushort ClusterIdentifier()
        {
            if (OperationMode == OperationModeEnum.Transparent)
            {
                ATCmdRsp ATCommandResponse;

                try { ATCommandResponse = ATCommand("CI"); }
                catch (TimeoutException Ex) { throw new TimeoutException("ClusterIdentifier. " + Ex.Message); }
                catch (Exception Ex) { throw new Exception("ClusterIdentifier. " + Ex.Message); }

                if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
                {
                    // The response bytes are converted to a 16-bit value by ByteToUshort and
                    // cached.
                    XDMClusterId = XDMHelperMethods.ByteToUshort(ATCommandResponse.CmdData);
                    return XDMClusterId;
                }

                throw new Exception("ClusterIdentifier. Error.");
            }

            // API mode returns the cached cluster identifier without contacting the module.
            return XDMClusterId;
        }

        /// <summary>
        /// Cluster identifier [0 - 65535].
        /// </summary>
        /// <returns>"True" if the identifier is changed.</returns>
        public bool ClusterIdentifier(ushort Identifier)
        {
            if (OperationMode == OperationModeEnum.Transparent)
            {
                ATCmdRsp ATCommandResponse;

                try
                {
                    // On ZNet firmware only the low byte is kept, e.g. 0x0111 becomes 0x11. The
                    // masked value is both sent and cached below.
                    if (XDMFirmware == FirmwareEnum.ZNet)
                    {
                        Identifier &= 0xFF;
                    }

                    ATCommandResponse = ATCommand("CI", Identifier);
                }
                catch (TimeoutException Ex) { throw new TimeoutException("ClusterIdentifier. " + Ex.Message); }
                catch (Exception Ex) { throw new Exception("ClusterIdentifier. " + Ex.Message); }

                if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
                {
                    // Caches the possibly masked identifier, not the caller's original argument.
                    XDMClusterId = Identifier;
                    return true;
                }
                else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Parameter) { throw new Exception("ClusterIdentifier. Invalid parameter."); }

                return false;
            }

            // API mode stores the full 16-bit value with no masking, since the ZNet check only
            // runs in transparent mode.
            XDMClusterId = Identifier;
            return true;
        }

        /// <summary>
        /// Profile identifier [0 - 65535].
        /// </summary>
        public ushort ProfileIdentifier()
        {
            // The profile identifier is never sent to or read from the module. It exists only in
            // XDMProfileId and is allowed only in API mode on non-ZNet firmware.
            if (OperationMode == OperationModeEnum.Transparent) { throw new NotSupportedException("ProfileIdentifier. Invalid command. This command is only supported in API operation mode."); }
            if (XDMFirmware == FirmwareEnum.ZNet) { throw new NotSupportedException("ProfileIdentifier. Invalid command. This command is only supported in devices running ZB firmware in API operation mode."); }

            // Returns the value last stored by the setter.
            return XDMProfileId;
        }

        /// <summary>
        /// Profile identifier [0 - 65535].
        /// </summary>
        /// <returns>"True" if the identifier is changed.</returns>
        public bool ProfileIdentifier(ushort Identifier)
        {
            // Same mode and firmware guards as the getter, checked before anything is stored.
            if (OperationMode == OperationModeEnum.Transparent) { throw new NotSupportedException("ProfileIdentifier. Invalid command. This command is only supported in API operation mode."); }
            if (XDMFirmware == FirmwareEnum.ZNet) { throw new NotSupportedException("ProfileIdentifier. Invalid command. This command is only supported in devices running ZB firmware in API operation mode."); }

            // Stored without any range check or module round trip; always reports true.
            XDMProfileId = Identifier;
            return true;
        }

        /// <summary>
        /// Maximum RF payload bytes. ZB firmware command.
        /// </summary>
        public ushort MaxRFPayloadBytes()
        {
            // No firmware pre-check here; a module that lacks NP answers Invalid_Command, which is
            // turned into NotSupportedException below.
            ATCmdRsp ATCommandResponse;

            try { ATCommandResponse = ATCommand("NP"); }
            catch (TimeoutException Ex) { throw new TimeoutException("MaxRFPayloadBytes. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("MaxRFPayloadBytes. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // The payload size arrives as bytes and is converted to 16 bits by ByteToUshort.
                return XDMHelperMethods.ByteToUshort(ATCommandResponse.CmdData);
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Command) { throw new NotSupportedException("MaxRFPayloadBytes. Invalid command. This command is only supported in devices running ZB firmware."); }

            throw new Exception("MaxRFPayloadBytes. Error.");
        }

        /// <summary>
        /// ZigBee application layer addressing. ZNet 2.5 firmware command.
        /// </summary>
        public bool ZigBeeApplicationLayerAddressing()
        {
            ATCmdRsp ATCommandResponse;

            try { ATCommandResponse = ATCommand("ZA"); }
            catch (TimeoutException Ex) { throw new TimeoutException("ZigBeeApplicationLayerAddressing. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("ZigBeeApplicationLayerAddressing. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // Only a first byte of 0 means disabled; any nonzero value counts as enabled.
                if (ATCommandResponse.CmdData[0] == 0)
                {
                    return false;
                }

                return true;
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Command) { throw new NotSupportedException("ZigBeeApplicationLayerAddressing. Invalid command. This command is only supported in devices running ZNet 2.5 firmware."); }

            throw new Exception("ZigBeeApplicationLayerAddressing. Error.");
        }

        /// <summary>
        /// ZigBee application layer addressing. ZNet 2.5 firmware command.
        /// </summary>
        public bool ZigBeeApplicationLayerAddressing(bool Enable)
        {
            ATCmdRsp ATCommandResponse;
            byte EnableByte;

            // The flag is sent as a single byte, 0 or 1.
            if (Enable == false) { EnableByte = 0; } else { EnableByte = 1; }

            try { ATCommandResponse = ATCommand("ZA", EnableByte); }
            catch (TimeoutException Ex) { throw new TimeoutException("ZigBeeApplicationLayerAddressing. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("ZigBeeApplicationLayerAddressing. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Command) { throw new NotSupportedException("ZigBeeApplicationLayerAddressing. Invalid command. This command is only supported in devices running ZNet 2.5 firmware."); }

            // Statuses other than Ok and Invalid_Command, including an invalid parameter, return
            // false.
            return false;
        }

        /// <summary>
        /// Binding table index. ZNet 2.5 firmware command.
        /// </summary>
        public byte BindingTableIndex()
        {
            ATCmdRsp ATCommandResponse;

            // Support depends on the module's reply, since no local firmware or mode check is
            // made.
            try { ATCommandResponse = ATCommand("BI"); }
            catch (TimeoutException Ex) { throw new TimeoutException("Binding Table Index. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("Binding Table Index. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // The index is the first response byte.
                return ATCommandResponse.CmdData[0];
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Command) { throw new NotSupportedException("BindingTableIndex. Invalid command. This command is only supported in devices running ZNet 2.5 firmware in transparent operation mode."); }

            throw new Exception("BindingTableIndex. Error.");
        }

        /// <summary>
        /// Binding table index. ZNet 2.5 firmware command.
        /// </summary>
        public bool BindingTableIndex(byte Index)
        {
            ATCmdRsp ATCommandResponse;

            try { ATCommandResponse = ATCommand("BI", Index); }
            catch (TimeoutException Ex) { throw new TimeoutException("BindingTableIndex. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("BindingTableIndex. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Command) { throw new NotSupportedException("BindingTableIndex. Invalid command. This command is only supported in devices running ZNet 2.5 firmware in transparent operation mode."); }

            // Any status other than Ok or Invalid_Command returns false.
            return false;
        }

        /// <summary>
        /// Operating channel.
        /// </summary>
        public byte OperatingChannel()
        {
            ATCmdRsp ATCommandResponse;

            try { ATCommandResponse = ATCommand("CH"); }
            catch (TimeoutException Ex) { throw new TimeoutException("OperatingChannel. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("OperatingChannel. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // Channel is the first response byte as reported by the module, with no
                // conversion.
                return ATCommandResponse.CmdData[0];
            }

            throw new Exception("OperatingChannel. Error.");
        }

        /// <summary>
        /// PAN identifier [0 - 65535]. ZNet 2.5 firmware command.
        /// </summary>
        public ushort PANID()
        {
            // ZB firmware is refused before sending, because under ZB the same ID command carries
            // the 64-bit value read by ExtendedPANID.
            if (XDMFirmware == FirmwareEnum.ZB) { throw new NotSupportedException("PANID. Invalid command. This command is only supported in devices running ZNet 2.5 firmware."); }

            ATCmdRsp ATCommandResponse = new ATCmdRsp();

            try { ATCommandResponse = ATCommand("ID"); }
            catch (TimeoutException Ex) { throw new TimeoutException("PANID. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("PANID. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // Under ZNet the ID reply is read as a 16-bit identifier.
                return XDMHelperMethods.ByteToUshort(ATCommandResponse.CmdData);
            }

            throw new Exception("PANID. Error.");
        }

        /// <summary>
        /// PAN identifier [0 - 65535]. ZNet 2.5 firmware command.
        /// </summary>
        public bool PANID(ushort Identifier)
        {
            if (XDMFirmware == FirmwareEnum.ZB) { throw new NotSupportedException("PANID. Invalid command. This command is only supported in devices running ZNet 2.5 firmware."); }

            ATCmdRsp ATCommandResponse = new ATCmdRsp();

            // Sends the 16-bit identifier through the ushort overload of ATCommand.
            try { ATCommandResponse = ATCommand("ID", Identifier); }
            catch (TimeoutException Ex) { throw new TimeoutException("PANID. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("PanID. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Parameter) { throw new Exception("PANID. Invalid parameter."); }

            // Other statuses return false without raising an error.
            return false;
        }

        /// <summary>
        /// Extended PAN identifier (8 bytes). ZB firmware command.
        /// </summary>
        public ulong ExtendedPANID()
        {
            // ZNet firmware is refused before sending; under ZB the ID command carries an 8-byte
            // extended identifier.
            if (XDMFirmware == FirmwareEnum.ZNet) { throw new NotSupportedException("ExtendedPANID. Invalid command. This command is only supported in devices running ZB firmware."); }

            ATCmdRsp ATCommandResponse = new ATCmdRsp();

            try { ATCommandResponse = ATCommand("ID"); }
            catch (TimeoutException Ex) { throw new TimeoutException("ExtendedPANID. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("ExtendedPANID. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // The 8 reply bytes are combined into a ulong by ByteToUlong.
                return XDMHelperMethods.ByteToUlong(ATCommandResponse.CmdData);
            }

            throw new Exception("ExtendedPANID. Error.");
        }

        /// <summary>
        /// Extended PAN identifier (8 bytes). ZB firmware command.
        /// </summary>
        public bool ExtendedPANID(ulong Identifier)
        {
            if (XDMFirmware == FirmwareEnum.ZNet) { throw new NotSupportedException("ExtendedPANID. Invalid command. This command is only supported in devices running ZB firmware."); }

            ATCmdRsp ATCommandResponse = new ATCmdRsp();

            // The ulong is split into bytes by UlongToByte before sending, the counterpart of the
            // conversion used when reading.
            try { ATCommandResponse = ATCommand("ID", XDMHelperMethods.UlongToByte(Identifier)); }
            catch (TimeoutException Ex) { throw new TimeoutException("ExtendedPANID. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("ExtendedPANID. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            // Every non-Ok status, including an invalid parameter, returns false.
            return false;
        }

        /// <summary>
        /// Operating extended PAN identifier.
        /// </summary>
        public ulong OperatingExtendedPANID()
        {
            ATCmdRsp ATCommandResponse;

            // OP is read as a 64-bit value here. OperatingPANID reads the same command as 16 bits
            // under non-ZB firmware, so its meaning depends on the firmware.
            try { ATCommandResponse = ATCommand("OP"); }
            catch (TimeoutException Ex) { throw new TimeoutException("OperatingExtendedPANID. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("OperatingExtendedPANID. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUlong(ATCommandResponse.CmdData);
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Command) { throw new NotSupportedException("OperatingExtendedPANID. Invalid command. This command is only supported in devices running ZB firmware."); }

            throw new Exception("OperatingExtendedPANID. Error.");
        }

        /// <summary>
        /// Maximum unicast hops, as time in ms (value * 50 + 100). ZB firmware command.
        /// </summary>
        public ushort MaxUnicastHops()
        {
            ATCmdRsp ATCommandResponse;

            try { ATCommandResponse = ATCommand("NH"); }
            catch (TimeoutException Ex) { throw new TimeoutException("MaxUnicastHops. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("MaxUnicastHops. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // Converts the raw byte to milliseconds, e.g. raw 3 gives 3 * 50 + 100 = 250 ms.
                return (ushort)((ATCommandResponse.CmdData[0] * 50) + 100);
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Command) { throw new NotSupportedException("MaxUnicastHops. Invalid command. This command is only supported in devices running ZB firmware."); }

            throw new Exception("MaxUnicastHops. Error.");
        }

        /// <summary>
        /// Maximum unicast hops, as time in ms (value * 50 + 100). ZB firmware command.
        /// </summary>
        public bool MaxUnicastHops(ushort Time)
        {
            ATCmdRsp ATCommandResponse;

            // Inverse of the getter, rounding up to the next 50 ms step: 250 ms gives ceil(5) - 2
            // = 3, and 260 ms gives ceil(5.2) - 2 = 4, which reads back as 300 ms.
            try { ATCommandResponse = ATCommand("NH", (byte)(Math.Ceiling(Time / 50.0) - 2)); }
            catch (TimeoutException Ex) { throw new TimeoutException("MaxUnicastHops. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("MaxUnicastHops. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Command) { throw new NotSupportedException("MaxUnicastHops. Invalid command. This command is only supported in devices running ZB firmware."); }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Parameter) { throw new Exception("MaxUnicastHops. Invalid parameter."); }

            return false;
        }

        /// <summary>
        /// Maximum broadcast hops (for broadcast transmission) [0 - 255].
        /// </summary>
        public byte MaxBroadcastHops()
        {
            ATCmdRsp ATCommandResponse;

            try { ATCommandResponse = ATCommand("BH"); }
            catch (TimeoutException Ex) { throw new TimeoutException("MaxBroadcastHops. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("MaxBroadcastHops. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // Returned unchanged as the hop count.
                return ATCommandResponse.CmdData[0];
            }

            // The error text carries the status enum name, unlike the other getters' generic
            // message.
            throw new Exception("MaxBroadcastHops. " + ATCommandResponse.CmdStatus);
        }

        /// <summary>
        /// Maximum broadcast hops (for broadcast transmission) [0 - 255].
        /// </summary>
        public bool MaxBroadcastHops(byte Hops)
        {
            ATCmdRsp ATCommandResponse;

            try { ATCommandResponse = ATCommand("BH", Hops); }
            catch (TimeoutException Ex) { throw new TimeoutException("MaxBroadcastHops. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("MaxBroadcastHops. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Parameter) { throw new Exception("MaxBroadcastHops. Invalid parameter."); }

            return false;
        }

        /// <summary>
        /// Operating PAN identifier / Operating identifier.
        /// </summary>
        public ushort OperatingPANID()
        {
            ATCmdRsp ATCommandResponse;

            // ZB firmware uses OI for the 16-bit operating identifier; other firmware uses OP for
            // it.
            try { if (XDMFirmware == FirmwareEnum.ZB) { ATCommandResponse = ATCommand("OI"); } else { ATCommandResponse = ATCommand("OP"); } }
            catch (TimeoutException Ex) { throw new TimeoutException("OperatingPANID. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("OperatingPANID. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // Reply bytes are converted to 16 bits by ByteToUshort.
                return XDMHelperMethods.ByteToUshort(ATCommandResponse.CmdData);
            }

            throw new Exception("OperatingPANID. Error.");
        }

        /// <summary>
        /// Timeout for node discovery in ms; the module stores it in intervals of 100 ms.
        /// </summary>
        public ushort NodeDiscoveryTimeout()
        {
            ATCmdRsp ATCommandResponse;

            try { ATCommandResponse = ATCommand("NT"); }
            catch (TimeoutException Ex) { throw new TimeoutException("NodeDiscoverTimeout. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("NodeDiscoverTimeout. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // The module's value counts 100 ms units, e.g. a raw 60 gives 6000 ms.
                // NodeDiscover relies on this millisecond value to size its wait.
                return (ushort)(XDMHelperMethods.ByteToUshort(ATCommandResponse.CmdData) * 100);
            }

            throw new Exception("NodeDiscoverTimeout. Error.");
        }

        /// <summary>
        /// Timeout for node discovery in ms; the module stores it in intervals of 100 ms.
        /// </summary>
        public bool NodeDiscoveryTimeout(ushort Timeout)
        {
            ATCmdRsp ATCommandResponse;

            // Milliseconds are rounded up to whole 100 ms units before sending, e.g. 2550 ms gives
            // 26, which reads back as 2600 ms.
            try { ATCommandResponse = ATCommand("NT", (byte)Math.Ceiling(Timeout / 100.0)); }
            catch (TimeoutException Ex) { throw new TimeoutException("NodeDiscoverTimeout. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("NodeDiscoverTimeout. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Parameter) { throw new Exception("NodeDiscoverTimeout. Invalid parameter."); }

            return false;
        }

        /// <summary>
        /// Network discovery options.
        /// </summary>
        public byte NetworkDiscoveryOptions()
        {
            ATCmdRsp ATCommandResponse;

            try { ATCommandResponse = ATCommand("NO"); }
            catch (TimeoutException Ex) { throw new TimeoutException("NetworkDiscoveryOptions. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("NetworkDiscoveryOptions. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                // Options are returned as the raw first byte; no bits are interpreted here.
                return ATCommandResponse.CmdData[0];
            }

            throw new Exception("NetworkDiscoveryOptions. Error.");
        }

        /// <summary>
        /// Network discovery options.
        /// </summary>
        public bool NetworkDiscoveryOptions(byte Options)
        {
            ATCmdRsp ATCommandResponse;

            // The options byte is forwarded unchanged, and the module decides validity.
            try { ATCommandResponse = ATCommand("NO", Options); }
            catch (TimeoutException Ex) { throw new TimeoutException("NetworkDiscoveryOptions. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("NetworkDiscoveryOptions. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }
            else if (ATCommandResponse.CmdStatus == StatusRspEnum.Invalid_Parameter) { throw new Exception("NetworkDiscoveryOptions. Invalid parameter."); }

            return false;
        }

        /// <summary>
        /// Network node discover.
        /// </summary>
        public Node NodeDiscover(string Identifier)
        {
            // Created up front because the transparent path fills CmdData itself rather than
            // receiving a response from ATCommand.
            ATCmdRsp ATCommandResponse = new ATCmdRsp();
            bool Found = false;

            // The identifier must match an entry already in NetworkNodes exactly (ordinal string
            // comparison). A null NetworkNodes is treated as empty, so every identifier is then
            // rejected.
            foreach (Node NetworkNode in NetworkNodes ?? new Node[0])
            {
                if (NetworkNode.Identifier == Identifier)
                {
                    Found = true;
                    break;
                }
            }

            if (!Found) { throw new Exception("NodeDiscover. Invalid parameter."); }

            Node Node = new Node();

            ushort NodeDiscoverTimeout;

            // Reads the module's discovery timeout in milliseconds first; both branches size their
            // wait from it.
            try { NodeDiscoverTimeout = NodeDiscoveryTimeout(); }
            catch (TimeoutException Ex) { throw new TimeoutException("NodeDiscover. " + Ex.Message); }
            catch (Exception Ex) { throw new Exception("NodeDiscover. " + Ex.Message); }

            if (OperationMode == OperationModeEnum.Transparent)
            {
                // Packet is "ATND", the identifier and a CR, e.g. "R1" gives 4 + 2 + 1 = 7 bytes.
                // Identifier.Length matches the ASCII byte count only for ASCII identifiers.
                byte[] PacketData = new byte[4 + Identifier.Length + 1];

                Array.Copy(Encoding.ASCII.GetBytes("ATND"), PacketData, 4);
                Array.Copy(Encoding.ASCII.GetBytes(Identifier), 0, PacketData, 4, Identifier.Length);
                PacketData[PacketData.Length - 1] = CR;

                // Transparent discovery needs AT command mode.
                if (!ATCommandMode)
                {
                    // Enters AT command mode only if not already in it.
                    try { EnterCommandMode(); }
                    catch (TimeoutException Ex) { throw new TimeoutException("NodeDiscover. " + Ex.Message); }
                    catch (Exception Ex) { throw new Exception("NodeDiscover. " + Ex.Message); }
                }

                // Gathers every reply frame that arrives during the wait window into one buffer.
                MemoryStream NDResponses = new MemoryStream();

                // Waits 1.2 times the discovery timeout, e.g. 6000 ms gives a 7200 ms deadline.
                DateTime TimeoutTime = DateTime.Now.AddMilliseconds(NodeDiscoverTimeout * 1.2);

                // The flag is set before transmitting, and the loop treats a cleared flag as a new
                // frame waiting in XBeeRspFrame.
                WaitXBeeRsp = true;
                XBeeSerialPortTx(PacketData);

                // The loop always runs until the deadline, even after replies stop; it sleeps 10
                // ms only after copying a frame.
                while (DateTime.Now < TimeoutTime)
                {
                    if (!WaitXBeeRsp)
                    {
                        NDResponses.Write(XBeeRspFrame, 0, XBeeRspFrame.Length);
                        // Re-arms the flag so the next cleared state means another frame.
                        WaitXBeeRsp = true;
                        Thread.Sleep(10);
                    }
                }

                // All collected frames become one byte array, parsed from offset 0 below.
                ATCommandResponse.CmdData = NDResponses.ToArray();

                // More than 23 bytes are required, which is the fixed part before the node name.
                if (ATCommandResponse.CmdData != null && ATCommandResponse.CmdData.Equals(ERROR) == false && ATCommandResponse.CmdData.Length > 23)
                {
                    byte[] Networkaddress = new byte[5];
                    // Offsets 0–4 hold the network address text, converted by AsciiToByte and then
                    // ByteToUshort.
                    Array.Copy(ATCommandResponse.CmdData, 0, Networkaddress, 0, 5);

                    Node.NetworkAddress = XDMHelperMethods.ByteToUshort(AsciiToByte(Networkaddress));

                    // The 64-bit address is assembled from offsets 5–12 and 14–22, skipping byte
                    // 13, giving 17 text bytes.
                    byte[] Address64bit = new byte[17];
                    Array.Copy(ATCommandResponse.CmdData, 5, Address64bit, 0, 8);
                    Array.Copy(ATCommandResponse.CmdData, 14, Address64bit, 8, 9);

                    Node.IEEEAddress = XDMHelperMethods.ByteToUlong(AsciiToByte(Address64bit));

                    // The node name starts at offset 23 and is scanned for its terminating CR.
                    int Index = 23;
                    bool TerminatorFound = false;

                    while (TerminatorFound == false && Index < ATCommandResponse.CmdData.Length)
                    {
                        if (ATCommandResponse.CmdData[Index] == CR) { TerminatorFound = true; }
                        Index++;
                    }

                    // Without a CR, or without more than 21 bytes after it, an empty Node is
                    // returned instead of an exception, unlike the API branch.
                    if (!TerminatorFound || ATCommandResponse.CmdData.Length <= (Index + 21)) { return new Node(); }

                    // Index points one past the CR, so the name length is Index - 24. For example,
                    // "R1" at 23–24 with CR at 25 gives Index 26 and length 2.
                    byte[] Name = new byte[Index - 24];
                    Array.Copy(ATCommandResponse.CmdData, 23, Name, 0, Name.Length);

                    Node.Identifier = XDMEncoding.GetString(Name, 0, Name.Length);

                    byte[] Parentnetworkaddress = new byte[5];
                    // The parent address text sits at Index to Index + 4. Bytes Index + 8 to Index
                    // + 10 are never read.
                    Array.Copy(ATCommandResponse.CmdData, Index, Parentnetworkaddress, 0, 5);

                    Node.ParentNetworkAddress = XDMHelperMethods.ByteToUshort(AsciiToByte(Parentnetworkaddress));

                    byte[] NodeType = new byte[3];
                    Array.Copy(ATCommandResponse.CmdData, (Index + 5), NodeType, 0, 3);

                    // The first converted byte of the three-byte field is cast to NodeTypeEnum.
                    Node.NodeType = (NodeTypeEnum)AsciiToByte(NodeType)[0];

                    byte[] Profileid = new byte[5];
                    Array.Copy(ATCommandResponse.CmdData, (Index + 11), Profileid, 0, 5);

                    Node.ProfileId = XDMHelperMethods.ByteToUshort(AsciiToByte(Profileid));

                    byte[] Manufacturerid = new byte[5];
                    Array.Copy(ATCommandResponse.CmdData, (Index + 16), Manufacturerid, 0, 5);

                    Node.ManufacturerId = XDMHelperMethods.ByteToUshort(AsciiToByte(Manufacturerid));

                    // Index + 21 is in bounds, because the earlier check required the length to
                    // exceed Index + 21.
                    byte NextByte = ATCommandResponse.CmdData[(Index + 21)];

                    // The device type is read only if the byte after the manufacturer field is not
                    // CR and 9 bytes remain. Otherwise DeviceTypeId keeps the new Node's default.
                    if (NextByte != CR && ATCommandResponse.CmdData.Length >= (Index + 30))
                    {
                        byte[] Deviceid = new byte[9];
                        Array.Copy(ATCommandResponse.CmdData, (Index + 21), Deviceid, 0, 9);

                        Node.DeviceTypeId = XDMHelperMethods.ByteToUint(AsciiToByte(Deviceid));
                    }
                }

                // Only the record at offset 0 is parsed, even if the buffer holds several frames.
                return Node;
            }

            // XDMTimeout is raised so ATCommand waits 1.2 times the discovery timeout, e.g. 6000
            // ms becomes 7200. Every exit path below restores the saved value.
            int Backup = XDMTimeout;
            XDMTimeout = (int)(NodeDiscoverTimeout * 1.2);

            // The identifier is passed as a string parameter to ND.
            try { ATCommandResponse = ATCommand("ND", Identifier); }
            catch (TimeoutException Ex) { XDMTimeout = Backup; throw new TimeoutException("NodeDiscover. " + Ex.Message); }
            catch (Exception Ex) { XDMTimeout = Backup; throw new Exception("NodeDiscover. " + Ex.Message); }

            if (ATCommandResponse.CmdStatus == StatusRspEnum.Ok)
            {
                XDMTimeout = Backup;

                // More than 10 bytes are needed: a 2-byte network address and an 8-byte IEEE
                // address, followed by the name.
                if (ATCommandResponse.CmdData == null || ATCommandResponse.CmdData.Length <= 10) { throw new Exception("NodeDiscover. Error."); }

                byte[] Networkaddress = new byte[2];
                Array.Copy(ATCommandResponse.CmdData, 0, Networkaddress, 0, 2);

                Node.NetworkAddress = XDMHelperMethods.ByteToUshort(Networkaddress);

                byte[] Address64bit = new byte[8];
                Array.Copy(ATCommandResponse.CmdData, 2, Address64bit, 0, 8);

                Node.IEEEAddress = XDMHelperMethods.ByteToUlong(Address64bit);

                // The name starts at offset 10 and ends at a NULL byte.
                int Index = 10;
                bool TerminatorFound = false;

                while (TerminatorFound == false && Index < ATCommandResponse.CmdData.Length)
                {
                    if (ATCommandResponse.CmdData[Index] == NULL) { TerminatorFound = true; }
                    Index++;
                }

                // At least 8 bytes must follow the terminator: parent address (2), node type (1),
                // one unread byte, profile (2) and manufacturer (2).
                if (!TerminatorFound || ATCommandResponse.CmdData.Length < (Index + 8)) { throw new Exception("NodeDiscover. Error."); }

                // Index is one past the terminator, so the name length is Index - 11. For example,
                // "R1" at 10–11 with NULL at 12 gives Index 13 and length 2.
                byte[] Name = new byte[Index - 11];
                Array.Copy(ATCommandResponse.CmdData, 10, Name, 0, Name.Length);

                Node.Identifier = XDMEncoding.GetString(Name, 0, Name.Length);

                byte[] Parentnetworkaddress = new byte[2];
                Array.Copy(ATCommandResponse.CmdData, Index, Parentnetworkaddress, 0, 2);

                Node.ParentNetworkAddress = XDMHelperMethods.ByteToUshort(Parentnetworkaddress);

                // The node type is one byte at Index + 2; the byte at Index + 3 is skipped.
                Node.NodeType = (NodeTypeEnum)ATCommandResponse.CmdData[(Index + 2)];

                byte[] Profileid = new byte[2];
                Array.Copy(ATCommandResponse.CmdData, (Index + 4), Profileid, 0, 2);

                Node.ProfileId = XDMHelperMethods.ByteToUshort(Profileid);

                byte[] Manufacturerid = new byte[2];
                Array.Copy(ATCommandResponse.CmdData, (Index + 6), Manufacturerid, 0, 2);

                Node.ManufacturerId = XDMHelperMethods.ByteToUshort(Manufacturerid);

                if (ATCommandResponse.CmdData.Length >= (Index + 12))
                {
                    // Optional 4-byte device type identifier.
                    byte[] Deviceid = new byte[4];
                    Array.Copy(ATCommandResponse.CmdData, (Index + 8), Deviceid, 0, 4);

                    // Without these 4 bytes, DeviceTypeId keeps the new Node's default.
                    Node.DeviceTypeId = XDMHelperMethods.ByteToUint(Deviceid);
                }

                return Node;
            }

            // Any non-Ok status restores the saved timeout and raises the same generic error as a
            // malformed reply.
            XDMTimeout = Backup;
            throw new Exception("NodeDiscover. Error.");
        }

        #endregion
    }
}
