using System;


namespace Fentetor.ZigBee
{
    public partial class XBeeDeviceManager : XBeeSerialPort
    {
        #region Local device configuration methods and properties.

        #region APIMode

        ///<summary>
        ///  <para>Gets the API operation settings of the session's local XBee device (ATAP).</para>
        ///  <para>This method sends the AP command to the local XBee device to get the
        ///API operation settings of the local XBee device and returns the configured API operation mode.</para>
        ///  <para>Use the APIMode(APIModeEnum) method to set the API operation mode.</para>
        ///  <para>This method is only supported in API operation mode.</para>
        ///  <para>Possible API operation modes of the local XBee device are [see APIModeEnum]:</para>
        ///  <para> * XBee_API_OM_DISABLED: API operation mode of the local XBee device is disabled.</para>
        ///  <para> * XBee_API_OM_ENABLED: API operation mode of the local XBee device is enabled.</para>
        ///  <para> * XBee_API_OM_ENABLED_ESCAPED: API operation with escaped byte mode of the local XBee device is enabled.</para>
        ///  <para>Only applies to serial interface connection.</para>
        ///</summary>
        ///
        public APIModeEnum APIMode()
        {
            // Checked before any bytes are sent, so in transparent mode the device is never
            // queried and a NotSupportedException is thrown.
            if (OperationMode == OperationModeEnum.Transparent)
                throw new NotSupportedException("APIMode. Invalid command. This command is only supported in API operation mode.");

            ATCmdRsp AtRsp;
            try
            {
                // The query form sends AP with no parameter. The reply's first data byte holds the
                // mode.
                AtRsp = ATCommand("AP");
            }
            catch (TimeoutException e)
            {
                // A timeout is rethrown as a TimeoutException, so callers can still tell it apart
                // from other failures. Only the message is carried over, with the method name
                // prefixed.
                throw new TimeoutException("APIMode. " + e.Message);
            }
            catch (Exception e)
            {
                // Every other failure becomes a plain Exception with the method name prefixed to
                // the message.
                throw new Exception("APIMode. " + e.Message);
            }
            
            // Any status other than OK is thrown with the status name in the message, not
            // returned.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // The cached OperationMode changes only when the reply came from the local device.
                // A reply to a remote AT command describes another node and must not change how
                // this session frames its own serial traffic.
                if (XDMRemoteATCmdEnable == false)
                    switch ((APIModeEnum)AtRsp.CmdData[0])
                    {
                        // Only the two enabled modes update OperationMode. A reply of Disabled
                        // leaves the cached mode as it was.
                        case APIModeEnum.Enabled:
                            OperationMode = OperationModeEnum.API;
                            break;
                        case APIModeEnum.Enabled_With_Escaped:
                            OperationMode = OperationModeEnum.API_With_Escaped;
                            break;
                    }
                // The raw byte is cast without an Enum.IsDefined check, so a value the enum does
                // not name is returned unchanged.
                return (APIModeEnum)AtRsp.CmdData[0];
            }
            else
                throw new Exception("APIMode. " + AtRsp.CmdStatus);   
        }
        ///<summary>
        ///  <para>Sets the API operation mode of the session's local XBee device (ATAP).</para>
        ///  <para>This method sends the AP command to the local XBee device to set the desired API operation mode.
        ///The AP command sets the API operation settings of the local XBee device.
        ///This method sets the API operation settings of the local XBee device.</para>
        ///  <para>Use the APIMode method to get the current API operation mode.</para>
        ///  <para>This method is only supported in API operation mode.</para>
        ///  <para>Possible API operation modes of the local XBee device are [see APIModeEnum]:</para>
        ///  <para> * XBee_API_OM_DISABLED: API operation mode of the local XBee device is disabled.</para>
        ///  <para> * XBee_API_OM_ENABLED: API operation mode of the local XBee device is enabled.</para>
        ///  <para> * XBee_API_OM_ENABLED_ESCAPED: API operation with escaped byte mode of the local XBee device is enabled.</para>
        ///  <para>Only applies to serial interface connection.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        ///
        public bool APIMode(APIModeEnum Mode)
        {
            // The mode check runs before parameter validation, so transparent mode always gives
            // NotSupportedException, even for an undefined Mode.
            if (OperationMode == OperationModeEnum.Transparent)
                throw new NotSupportedException("APIMode. Invalid command. This command is only supported in API operation mode.");
            // Enum.IsDefined rejects integers cast into APIModeEnum that have no named member, so
            // only a named value is ever sent.
            if (!Enum.IsDefined(typeof(APIModeEnum), Mode))
                throw new Exception("APIMode. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                // The set form sends the enum's underlying value as a single parameter byte.
                AtRsp = ATCommand("AP", (byte)Mode);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("APIMode. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("APIMode. " + e.Message);
            }
            
            // OperationMode is updated only after the device reports OK, so a rejected or failed
            // command leaves the session state untouched.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // As in the getter, only a local reply may change this session's framing mode.
                // Setting Disabled leaves OperationMode as it was.
                if (XDMRemoteATCmdEnable == false)
                    switch (Mode)
                    {
                        case APIModeEnum.Enabled:
                            OperationMode = OperationModeEnum.API;
                            break;
                        case APIModeEnum.Enabled_With_Escaped:
                            OperationMode = OperationModeEnum.API_With_Escaped;
                            break;
                    }
                // A status other than OK is reported as false, not thrown, unlike the getter.
                return true;
            }
            return false;
        }

        /// <summary>
        ///  <para>Gets the API options of the session's local XBee device (ATAO).</para>
        ///  <para>This method sends the AO command to the local XBee device to get the API options of the local XBee device.
        ///The AO is used to configure Explicit RX if enabled or not and returns the current configured option.</para>
        ///  <para>Use the ApiOptions(bool) method to set the ApiOptions.</para>
        ///  <para>This method is only supported in API operation mode.</para>
        ///  <para>Possible API operation modes of the local XBee device are [see XBee.XBeeAPIMode]:</para>
        ///  <para> * XBee_API_OM_DISABLED: API operation mode of the local XBee device is disabled.</para>
        ///  <para> * XBee_API_OM_ENABLED: API operation mode of the local XBee device is enabled.</para>
        ///  <para> * XBee_API_OM_ENABLED_ESCAPED: API operation with escaped byte mode of the local XBee device is enabled.</para>
        ///  <para>Only applies to serial interface connection.</para>
        ///</summary>
        public bool APIOptions()
        {
            // Like AP, AO is refused in transparent mode before anything is sent.
            if (OperationMode == OperationModeEnum.Transparent)
                throw new NotSupportedException("APIOptions. Invalid command. This command is only supported in API operation mode.");
            
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("AO");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("APIOptions. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("APIOptions. " + e.Message);
            }

            // The option is read from the first data byte only. Zero means disabled and any
            // nonzero value is treated as enabled.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                if (AtRsp.CmdData[0] == 0)
                {
                    // The cached XDMAPIOptions mirrors the local device only. It is left alone
                    // when the reply came from a remote node.
                    if (XDMRemoteATCmdEnable == false)
                        XDMAPIOptions = false;
                    return false;
                }
                else
                {
                    if (XDMRemoteATCmdEnable == false)
                        XDMAPIOptions = true;
                    return true;
                }
            else
                throw new Exception("APIOptions. Error.");
        }

        /// <summary>
        ///  <para>Sets the API options of the session's local XBee device (ATAO).</para>
        ///  <para>This method sends the AO command to the local XBee device to set the API options of the local XBee 
        ///device. The AO command is used to configure Explicit RX if enabled or not. Use this method when using
        ///OperationModeEnum.API_With_Escaped; AO set to 01; or OperationModeEnum.API: AO set to 0</para>
        ///  <para>This method is only supported in API operation mode.</para>
        ///  <para>Possible API operation modes of the local XBee device are [see XBee.XBeeAPIMode]:</para>
        ///  <para> * XBee_API_OM_DISABLED: API operation mode of the local XBee device is disabled.</para>
        ///  <para> * XBee_API_OM_ENABLED: API operation mode of the local XBee device is enabled.</para>
        ///  <para> * XBee_API_OM_ENABLED_ESCAPED: API operation with escaped byte mode of the local XBee device is enabled.</para>
        ///  <para>Only applies to serial interface connection.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        ///
        public bool APIOptions(bool Enable)
        {
            if (OperationMode == OperationModeEnum.Transparent)
                throw new NotSupportedException("APIOptions. Invalid command. This command is only supported in API operation mode.");

            ATCmdRsp AtRsp;
            byte Options;

            // The bool is mapped to the parameter byte, 0 for false and 1 for true.
            if (Enable == false)
                Options = 0;
            else
                Options = 1;

            try
            {
                AtRsp = ATCommand("AO", Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("APIOptions. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("APIOptions. " + e.Message);
            }
            
            // XDMAPIOptions is updated only on OK, so the cache never records a value the device
            // refused.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
            {
                if (XDMRemoteATCmdEnable == false)
                    XDMAPIOptions = Enable;
                return true;
            }
            return false;
        }
        #endregion
        #region InterfaceDataRate
        /// <summary>
        ///  <para>Gets the interface data rate of the session's local XBee device (ATBD).</para>
        ///  <para>This method sends the BD command to the local XBee device to get the baud rate of the local XBee device.</para>
        ///  <para>Use the InterfaceDataRate(InterfaceDataRateEnum) method to set the baud rate.</para>
        ///  <para>The system will work fine with non-standard baud rates if available. The non-standard
        ///baud rates that have been tested are 250000bps and 500000bps. These can be achieved on
        ///at least Windows or Linux platforms by using the standard System.IO.Ports.SerialPort class.</para>
        ///  <para>Configured baud rates of the local XBee device are [see BaudRateEnum]:</para>
        ///  <para> * B1200 = 1200bps</para>
        ///  <para> * B2400 = 2400bps</para>
        ///  <para> * B4800 = 4800bps</para>
        ///  <para> * B9600 = 9600bps</para>
        ///  <para> * B19200 = 19200bps</para>
        ///  <para> * B38400 = 38400bps</para>
        ///  <para> * B57600 = 57600bps</para>
        ///  <para> * B115200 = 115200bps</para>
        ///</summary>
        public BaudRateEnum InterfaceDataRate()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("BD");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("InterfaceDataRate. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("InterfaceDataRate. " + e.Message);
            }

            // The value is taken from the last data byte. A reply of one byte or of several gives
            // the same low-order byte, e.g. data {0x00, 0x03} yields 3.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (BaudRateEnum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("InterfaceDataRate. " + AtRsp.CmdStatus);
        }
        /// <summary>
        ///  <para>Sets the interface data rate of the session's local XBee device (ATBD).</para>
        ///  <para>This method sends the BD command to the local XBee device to set the desired baud rate.</para>
        ///  <para>The BD command sets the baud rate used for UART communications between the host
        ///and the local XBee device.</para>
        ///  <para>It is required that the baud rate of the local XBee device and the serial port for the session
        ///match in order to achieve proper communications.</para>
        ///  <para>Use the InterfaceDataRate() method to get the current baud rate.</para>
        ///  <para>The system will work fine with non-standard baud rates if available. The non-standard
        ///baud rates that have been tested are 250000bps and 500000bps. These can be achieved on
        ///at least Windows or Linux platforms by using the standard System.IO.Ports.SerialPort class.</para>
        ///  <para>Configurable baud rates of the local XBee device are [see BaudRateEnum]:</para>
        ///  <para> * B1200 = 1200bps</para>
        ///  <para> * B2400 = 2400bps</para>
        ///  <para> * B4800 = 4800bps</para>
        ///  <para> * B9600 = 9600bps</para>
        ///  <para> * B19200 = 19200bps</para>
        ///  <para> * B38400 = 38400bps</para>
        ///  <para> * B57600 = 57600bps</para>
        ///  <para> * B115200 = 115200bps</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool InterfaceDataRate(BaudRateEnum XBeeBaudRate)
        {
            // Undefined values are rejected before the command is sent, which also guarantees that
            // the switch below matches one of its cases.
            if (!Enum.IsDefined(typeof(BaudRateEnum), XBeeBaudRate))
                throw new Exception("InterfaceDataRate. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                // The baud rate is sent as its enum value, a one-byte index, not as bits per
                // second.
                AtRsp = ATCommand("BD", (byte)XBeeBaudRate);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("InterfaceDataRate. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("InterfaceDataRate. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // Only a change to the local device requires the host port to follow. A remote
                // node's rate does not affect this link.
                if (XDMRemoteATCmdEnable == false)
                {
                    // In transparent mode ApplyChanges is called first, while the host port is
                    // still at the old rate, so the call reaches the device before the port is
                    // switched.
                    if (OperationMode == OperationModeEnum.Transparent)
                        ApplyChanges();
                    // The device-side BaudRateEnum and XBeeSerialPort.BaudRateEnum are separate
                    // types, so each member is mapped by name instead of cast.
                    switch (XBeeBaudRate)
                    {
                        case BaudRateEnum._1200:
                            // Assigning BaudRate moves the host side of the link to the same rate
                            // the device was just given, so the two ends keep matching.
                            BaudRate = XBeeSerialPort.BaudRateEnum._1200;
                            break;
                        case BaudRateEnum._2400:
                            BaudRate = XBeeSerialPort.BaudRateEnum._2400;
                            break;
                        case BaudRateEnum._4800:
                            BaudRate = XBeeSerialPort.BaudRateEnum._4800;
                            break;
                        case BaudRateEnum._9600:
                            BaudRate = XBeeSerialPort.BaudRateEnum._9600;
                            break;
                        case BaudRateEnum._19200:
                            BaudRate = XBeeSerialPort.BaudRateEnum._19200;
                            break;
                        case BaudRateEnum._38400:
                            BaudRate = XBeeSerialPort.BaudRateEnum._38400;
                            break;
                        case BaudRateEnum._57600:
                            BaudRate = XBeeSerialPort.BaudRateEnum._57600;
                            break;
                        case BaudRateEnum._115200:
                            BaudRate = XBeeSerialPort.BaudRateEnum._115200;
                            break;
                    }
                }
                // True means the device accepted the rate, and for a local device the host port
                // has already been switched.
                return true;
            }
            return false;
        }
        #endregion
        #region SerialParity
        ///<summary>
        ///  <para>Gets the parity setting of the session's local XBee device (ATNB).</para>
        ///  <para>This method sends the NB command to the local XBee device to get the serial port
        ///parity of the local XBee device and returns the configured serial port parity.</para>
        ///  <para>Use the SerialParity(ParityEnum) method to set the serial port parity of
        ///the local XBee device.</para>
        ///  <para>Configured serial parity of the local XBee device are [see SerialParityEnum]:</para>
        ///  <para> * None: Serial port parity of the local XBee device is disabled.</para>
        ///  <para> * Even: Serial port parity of the local XBee device is even.</para>
        ///  <para> * Odd: Serial port parity of the local XBee device is odd.</para>
        ///  <para> * Mark: Serial port parity of the local XBee device is mark</para>
        ///</summary>
        public ParityEnum SerialParity()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("NB");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SerialParity. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SerialParity. " + e.Message);
            }

            // As with BD, the value comes from the last data byte.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (ParityEnum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("SerialParity. Error.");
        }

        ///<summary>
        ///  <para>Sets the parity setting of the session's local XBee device (ATNB).</para>
        ///  <para>This method sends the NB command to the local XBee device to set the desired serial port parity.</para>
        ///  <para>Use the SerialParity() method to get the current serial port parity setting.</para>
        ///  <para>Possible serial port parity of the local XBee device are [see SerialParityEnum]:</para>
        ///  <para> * None: Serial port parity of the local XBee device is disabled.</para>
        ///  <para> * Even: Serial port parity of the local XBee device is even.</para>
        ///  <para> * Odd: Serial port parity of the local XBee device is odd.</para>
        ///  <para> * Mark: Serial port parity of the local XBee device is mark</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool SerialParity(ParityEnum XBeeParity)
        {
            // Undefined values are rejected before sending, so the switch below always matches a
            // case.
            if (!Enum.IsDefined(typeof(ParityEnum), XBeeParity))
                throw new Exception("SerialParity. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                // Parity is sent as its enum value in one byte.
                AtRsp = ATCommand("NB", (byte)XBeeParity);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SerialParity. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SerialParity. " + e.Message);
            }
            
            // The host port's parity is changed only after the device confirms, so both sides
            // change together or not at all.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
            {
                if (XDMRemoteATCmdEnable == false)
                {
                    // In transparent mode ApplyChanges is called before the host port's parity is
                    // switched, while both ends still agree.
                    if (OperationMode == OperationModeEnum.Transparent)
                        ApplyChanges();
                    // The device-side ParityEnum and XBeeSerialPort.ParityEnum are distinct types,
                    // mapped member by member.
                    switch (XBeeParity)
                    {
                        case ParityEnum.None:
                            Parity = XBeeSerialPort.ParityEnum.None;
                            break;
                        case ParityEnum.Even:
                            Parity = XBeeSerialPort.ParityEnum.Even;
                            break;
                        case ParityEnum.Odd:
                            Parity = XBeeSerialPort.ParityEnum.Odd;
                            break;
                        case ParityEnum.Mark:
                            Parity = XBeeSerialPort.ParityEnum.Mark;
                            break;
                    }
                }
                return true;
            }
            return false;
        }
        #endregion
        #region PacketizationTimeout
        /// <summary>
        ///  <para>Gets the packetization timeout setting of the session's local XBee device (ATRO).</para>
        ///  <para>This method sends the RO command to the local XBee device to get the packetization
        ///timeout of the local XBee device.</para>
        ///  <para>Use the PacketizationTimeout(byte) method to set the packetization timeout.</para>
        ///  <para>This method is only supported in transparent operation mode.</para>
        ///</summary>
        public byte PacketizationTimeout()
        {
            // The order of checks is reversed here: the transparent-mode branch does the work and
            // every other mode throws NotSupportedException.
            if (OperationMode == OperationModeEnum.Transparent)
            {
                ATCmdRsp AtRsp;
                try
                {
                    AtRsp = ATCommand("RO");
                }
                catch (TimeoutException e)
                {
                    throw new TimeoutException("PacketizationTimeout. " + e.Message);
                }
                catch (Exception e)
                {
                    throw new Exception("PacketizationTimeout. " + e.Message);
                }
                
                // The timeout is read from the first data byte as a count of character times.
                if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                    return AtRsp.CmdData[0];
                else
                    throw new Exception("PacketizationTimeout. Error.");
            }
            else
                throw new NotSupportedException("PacketizationTimeout. Invalid commad. This command is only supported in transparent operation mode.");
        }
        /// <summary>
        ///  <para>Sets the packetization timeout of the session's local XBee device (ATRO).</para>
        ///  <para>This method sends the RO command to the local XBee device to set the packetization
        ///timeout of the local XBee device.</para>
        ///  <para>The RO command is used to set the number of character times of inter-character
        ///silence required before transmission begins when operating in Transparent Operation.</para>
        ///  <para>Use the PacketizationTimeout method to get the packetization timeout of
        ///the local XBee device.</para>
        ///  <para>This method is only supported in transparent operation mode.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool PacketizationTimeout(byte Characters)
        {
            // Allowed only in transparent mode. In API modes the call throws before sending.
            if (OperationMode == OperationModeEnum.Transparent)
            {
                ATCmdRsp AtRsp;
                try
                {
                    // Any byte value is passed through unchecked, including 0.
                    AtRsp = ATCommand("RO", Characters);
                }
                catch (TimeoutException e)
                {
                    throw new TimeoutException("PacketizationTimeout. " + e.Message);
                }
                catch (Exception e)
                {
                    throw new Exception("PacketizationTimeout. " + e.Message);
                }

                // A status other than OK gives false. Only exceptions from ATCommand itself are
                // thrown.
                if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                    return true;
                else
                    return false;
            }
            else
                throw new NotSupportedException("PacketizationTimeout. Invalid commad. This command is only supported in transparent operation mode.");
        }
        #endregion
        #region DIO6Configuration
        /// <summary>
        ///  <para>Gets the DIO6 pin configuration of the session's local XBee device (ATD6).</para>
        ///  <para>This method sends the D6 command to the local XBee device to get the configured function
        ///of the DIO6 pin.</para>
        ///  <para>Use the DIO6Configuration(DIO6Enum) method to set the DIO6 pin configuration.</para>
        ///  <para>Pin configuration of DIO6 [see DIO6Enum]:</para>
        ///  <para> *DIO6_RTS_FLOW_CONTROL: Enables RTS flow control.</para>
        ///  <para> *DIO6_GPIO6: GPIO input with optional glitch detection.</para>
        ///  <para> *DIO6_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> *DIO6_GPIO: GPIO input monitoring.</para>
        ///  <para> *DIO6_GPIO10: GPIO output.</para>
        ///  <para> *DIO6_GPIO11: GPO output default low.</para>
        ///  <para> *DIO6_GPIO12: GPO output default high.</para>
        ///</summary>
        public DIO6Enum DIO6Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D6");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO6Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO6Configuration. " + e.Message);
            }
            
            // The pin function is read from the last data byte and cast without range checking.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (DIO6Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("DIO6Configuration. " + AtRsp.CmdStatus);
        }
        /// <summary>
        ///  <para>Sets the DIO6 pin configuration of the session's local XBee device (ATD6).</para>
        ///  <para>This method sends the D6 command to the local XBee device to set the desired function
        ///of the DIO6 pin.</para>
        ///  <para>Use the DIO6Configuration method to get the DIO6 pin configuration.</para>
        ///  <para>Pin configuration of DIO6 [see DIO6Enum]:</para>
        ///  <para> *DIO6_RTS_FLOW_CONTROL: Enables RTS flow control.</para>
        ///  <para> *DIO6_GPIO6: GPIO input with optional glitch detection.</para>
        ///  <para> *DIO6_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> *DIO6_GPIO: GPIO input monitoring.</para>
        ///  <para> *DIO6_GPIO10: GPIO output.</para>
        ///  <para> *DIO6_GPIO11: GPO output default low.</para>
        ///  <para> *DIO6_GPIO12: GPO output default high.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool DIO6Configuration(DIO6Enum Options)
        {
            // Only named DIO6Enum members are sent. Any other value throws before the command goes
            // out.
            if (!Enum.IsDefined(typeof(DIO6Enum), Options))
                throw new Exception("DIO6Configuration. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D6", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO6Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO6Configuration. " + e.Message);
            }

            // This setter does not touch cached session state, unlike the AP, BD and NB setters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region DIO7Configuration
        /// <summary>
        ///  <para>Gets the DIO7 pin configuration of the session's local XBee device (ATD7).</para>
        ///  <para>This method sends the D7 command to the local XBee device to get the configured function
        ///of the DIO7 pin.</para>
        ///  <para>Use the DIO7Configuration(DIO7Enum) method to set the DIO7 pin configuration.</para>
        ///  <para>Pin configuration of DIO7 [see DIO7Enum]:</para>
        ///  <para> *DIO7_CTS_FLOW_CONTROL: Enables CTS flow control.</para>
        ///  <para> *DIO7_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> *DIO7_GPIO: GPIO input monitoring.</para>
        ///  <para> *DIO7_GPIO10: GPIO output.</para>
        ///  <para> *DIO7_GPIO11: GPO output default low.</para>
        ///  <para> *DIO7_GPIO12: GPO output default high.</para>
        ///</summary>
        public DIO7Enum DIO7Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D7");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO7Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO7Configuration. " + e.Message);
            }
            
            // Same last-byte rule as the other pin getters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (DIO7Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("DIO7Configuration. Error.");
        }
        /// <summary>
        ///  <para>Sets the DIO7 pin configuration of the session's local XBee device (ATD7).</para>
        ///  <para>This method sends the D7 command to the local XBee device to set the desired function
        ///of the DIO7 pin.</para>
        ///  <para>Use the DIO7Configuration method to get the DIO7 pin configuration.</para>
        ///  <para>Pin configuration of DIO7 [see DIO7Enum]:</para>
        ///  <para> *DIO7_CTS_FLOW_CONTROL: Enables CTS flow control.</para>
        ///  <para> *DIO7_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> *DIO7_GPIO: GPIO input monitoring.</para>
        ///  <para> *DIO7_GPIO10: GPIO output.</para>
        ///  <para> *DIO7_GPIO11: GPO output default low.</para>
        ///  <para> *DIO7_GPIO12: GPO output default high.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool DIO7Configuration(DIO7Enum Options)
        {
            // Undefined values throw before anything is sent to the device.
            if (!Enum.IsDefined(typeof(DIO7Enum), Options))
                throw new Exception("DIO7Configuration. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D7", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO7Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO7Configuration. " + e.Message);
            }

            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region IOSampling
        /// <summary>
        ///  <para>Forces the session's local XBee device to immediately sample all enabled inputs once (ATIS).</para>
        ///  <para>This method sends the IS command to the local XBee device to force the enabled status of
        ///I/O inputs that are monitored.</para>
        ///  <para>This method returns a Samples structure which has the number of samples, mask of the digital
        ///samples, mask of the analog samples, array with digital samples value and array with analog samples
        ///value. All masks are bit masks active low.</para>
        ///</summary>
        public Samples ForceSample()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("IS");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("ForceSample. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("ForceSample. " + e.Message);
            }

            // Expected layout of the IS reply: byte 0 is the sample count, bytes 1-2 the digital
            // mask, byte 3 the analog mask, bytes 4-5 the digital samples (present only when the
            // digital mask is nonzero), then two bytes per analog sample.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
            {
                Samples XBeeSamples;
                int Index;
                int AnalogOffset;

                XBeeSamples = new Samples();
                XBeeSamples.NumberOfSamples = AtRsp.CmdData[0];
                byte[] DigitalMaskBytes = new byte[2];
                Array.Copy(AtRsp.CmdData, 1, DigitalMaskBytes, 0, 2);
                // The two mask bytes are converted by the shared ByteToUshort helper, the same one
                // used for the sample words below.
                XBeeSamples.DigitalMask = XDMHelperMethods.ByteToUshort(DigitalMaskBytes);
                XBeeSamples.AnalogMask = AtRsp.CmdData[3];
                // The analog data starts at offset 4 unless digital samples are present.
                AnalogOffset = 4;

                // A zero mask means no digital lines are enabled. It is reported as null, and
                // DigitalSamples is left unset.
                if (XBeeSamples.DigitalMask == 0)
                    XBeeSamples.DigitalMask = null;
                else
                {
                    byte[] DigitalSamplesBytes = new byte[2];
                    Array.Copy(AtRsp.CmdData, 4, DigitalSamplesBytes, 0, 2);
                    XBeeSamples.DigitalSamples = XDMHelperMethods.ByteToUshort(DigitalSamplesBytes);
                    // Two bytes of digital samples push the analog data start from offset 4 to
                    // offset 6.
                    AnalogOffset = 6;
                }

                // A zero analog mask is reported as null with no AnalogSamples array.
                if (XBeeSamples.AnalogMask == 0)
                    XBeeSamples.AnalogMask = null;
                else
                {
                    // The analog sample count comes from the bytes left after the header. For
                    // example, a 10-byte reply with digital samples gives (10 - 6) / 2 = 2 samples
                    // at offsets 6 and 8, and an 8-byte reply without them gives (8 - 4) / 2 = 2
                    // samples at offsets 4 and 6. An odd leftover byte is dropped by the integer
                    // division.
                    XBeeSamples.AnalogSamples = new ushort[(AtRsp.CmdData.Length - AnalogOffset) / 2];
                    // One two-byte buffer is reused for every sample, since each value is
                    // converted before the next copy overwrites it.
                    byte[] AnalogSamplesBytes = new byte[2];
                    for (Index = 0; Index < XBeeSamples.AnalogSamples.Length; Index++)
                    {
                        Array.Copy(AtRsp.CmdData, AnalogOffset + (Index * 2), AnalogSamplesBytes, 0, 2);
                        XBeeSamples.AnalogSamples[Index] = XDMHelperMethods.ByteToUshort(AnalogSamplesBytes);
                    }
                }

                return XBeeSamples;
            }

            // Invalid_Command is thrown as NotSupportedException so callers can tell a device
            // without IS apart from a general error.
            if (AtRsp.CmdStatus == StatusRspEnum.Invalid_Command)
                throw new NotSupportedException("ForceSample. Invalid command.");
            throw new Exception("ForceSample. Error.");
        }
        /// <summary>
        /// Not in use.
        /// </summary>
        internal byte[] XBeeSensorSample()
        {
            ATCmdRsp AtRsp;
            try
            {
                // Sends 1S and returns the reply data as raw bytes, without parsing.
                AtRsp = ATCommand("1S");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("XBeeSensorSample. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("XBeeSensorSample. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return AtRsp.CmdData;

            // Invalid_Command is mapped to NotSupportedException, as for IS.
            if (AtRsp.CmdStatus == StatusRspEnum.Invalid_Command)
                throw new NotSupportedException("XBeeSensorSample. Invalid command. This command is only supported in XBee sensor devices.");
            throw new Exception("XBeeSensorSample. Error.");
        }
        /// <summary>
        ///  <para>Gets the IO sample rate of the session's local XBee device (ATIR).</para>
        ///  <para>This method sends the IR command to the local XBee device to get the sample rate to use
        ///when sampling I/O lines.</para>
        ///  <para>Use the IOSampleRate(ushort) method to set the sample rate.</para>
        ///  <para>This method is not supported in the XBee Series 1.</para>
        ///</summary>
        public ushort IOSampleRate()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("IR");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("IOSampleRate. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("IOSampleRate. " + e.Message);
            }
            
            // The whole reply data is passed to ByteToUshort to form the sample rate in
            // milliseconds.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return XDMHelperMethods.ByteToUshort(AtRsp.CmdData);

            if (AtRsp.CmdStatus == StatusRspEnum.Invalid_Command)
                throw new NotSupportedException("IOSampleRate. Invalid command.");
            throw new Exception("IOSampleRate. Error.");
        }
        /// <summary>
        ///  <para>Sets the IO sample rate of the session's local XBee device (ATIR).</para>
        ///  <para>This method sends the IR command to the local XBee device to set the sample rate to use
        ///when sampling I/O lines.</para>
        ///  <para>IS forces an immediate sample.</para>
        ///  <para>IR verifies that I/O lines are enabled and sets the sample rate.</para>
        ///  <para>The SampleRate is 2 bytes long and is measured in milliseconds.</para>
        ///  <para>Use the IOSampleRate method to get the current sample rate.</para>
        ///  <para>This method is not supported in the XBee Series 1.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool IOSampleRate(ushort SampleRate)
        {
            ATCmdRsp AtRsp;
            try
            {
                // The ushort is sent as the command parameter; the two-byte form is left to the
                // ATCommand overload.
                AtRsp = ATCommand("IR", SampleRate);
            }

            catch (TimeoutException e)
            {
                throw new TimeoutException("IOSampleRate. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("IOSampleRate. " + e.Message);
            }

            // OK gives true and Invalid_Command throws NotSupportedException. Any other status
            // gives false.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            if (AtRsp.CmdStatus == StatusRspEnum.Invalid_Command)
                throw new NotSupportedException("IOSampleRate. Invalid command.");
            return false;            
        }
        /// <summary>
        ///  <para>Gets the IO digital change detection mask of the session's local XBee device (ATIC).</para>
        ///  <para>This method sends the IC command to the local XBee device to get the mask that controls
        ///which digital I/O lines are sampled.</para>
        ///  <para>Use the IODigitalChangeDetection(ushort) method to set the mask.</para>
        ///  <para>This method is only supported in zigbee end devices.</para>
        ///</summary>
        public ushort IODigitalChangeDetection()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("IC");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("IODigitalChangeDetection. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("IODigitalChangeDetection. " + e.Message);
            }

            // The whole reply data is converted to the 16-bit mask. Each set bit marks a DIO line
            // with edge detection enabled.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return XDMHelperMethods.ByteToUshort(AtRsp.CmdData);

            if (AtRsp.CmdStatus == StatusRspEnum.Invalid_Command)
                throw new NotSupportedException("IODigitalChangeDetection. Invalid command. This command is only supported in end devices nodes.");
            throw new Exception("IODigitalChangeDetection. Error.");
        }
        /// <summary>
        ///  <para>Sets the IO digital change detection mask of the session's local XBee device (ATIC).</para>
        ///  <para>This method sends the IC command to the local XBee device to set the mask that controls
        ///which digital I/O lines are sampled.</para>
        ///  <para>When one or more DIO lines are set to a digital input, they can be monitored and reported
        ///in an I/O Data Sample for any state changes. Using the IC command, setting a corresponding
        ///bit to 1 enables edge detection on the DIO line.</para>
        ///  <para> bit = 1: Edge detection enabled.</para>
        ///  <para> bit = 0: Edge detection disabled.</para>
        ///  <para>Use the IODigitalChangeDetection method to get the mask.</para>
        ///  <para>This method is only supported in zigbee end devices.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool IODigitalChangeDetection(ushort Mask)
        {
            ATCmdRsp AtRsp;
            try
            {
                // Each bit of Mask is a DIO line, with 1 enabling edge detection on that line. 0
                // disables detection on every line.
                AtRsp = ATCommand("IC", Mask);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("IODigitalChangeDetection. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("IODigitalChangeDetection. " + e.Message);
            }

            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            // Invalid_Command throws instead of returning false, so an unsupported device is told
            // apart from a refused value.
            if (AtRsp.CmdStatus == StatusRspEnum.Invalid_Command)
                throw new NotSupportedException("IODigitalChangeDetection. Invalid command. This command is only supported in end devices nodes.");
            return false;
        }
        #endregion
        #region PWMConfiguration
        /// <summary>
        ///  <para>Gets the PWM configurations of the session's local XBee device's PWM0 pin (ATP0).</para>
        ///  <para>This method sends the P0 command to the local XBee device to get the configured function
        ///of the PWM0 pin.</para>
        ///  <para>Use the PWM0Configuration(PWM0Enum) method to set the PWM0 pin configuration.</para>
        ///  <para>Pin configuration of PWM0 [see PWM0Enum]:</para>
        ///  <para> *PWM0_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> *PWM0_RSSI_OUTPUT: RSSI out.</para>
        ///  <para> *PWM0_GPIO: GPIO input monitoring.</para>
        ///  <para> *PWM0_GPIO10: GPIO output.</para>
        ///  <para> *PWM0_GPIO11: GPO output default low.</para>
        ///  <para> *PWM0_GPIO12: GPO output default high.</para>
        ///</summary>
        public PWM0Enum PWM0Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("P0");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("PWM0Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("PWM0Configuration. " + e.Message);
            }
            
            // Same last-byte rule as the other pin getters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (PWM0Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("PWM0Configuration. Error.");
        }
        /// <summary>
        ///  <para>Sets the PWM0 configurations of the session's local XBee device's PWM0 pin (ATP0).</para>
        ///  <para>This method sends the P0 command to the local XBee device to set the desired function
        ///of the PWM0 pin.</para>
        ///  <para>Use the PWM0Configuration method to get the PWM0 pin configuration.</para>
        ///  <para>Pin configuration of PWM0 [see PWM0Enum]:</para>
        ///  <para> *PWM0_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> *PWM0_RSSI_OUTPUT: RSSI out.</para>
        ///  <para> *PWM0_GPIO: GPIO input monitoring.</para>
        ///  <para> *PWM0_GPIO10: GPIO output.</para>
        ///  <para> *PWM0_GPIO11: GPO output default low.</para>
        ///  <para> *PWM0_GPIO12: GPO output default high.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool PWM0Configuration(PWM0Enum Options)
        {
            // Undefined values throw before the P0 command is sent.
            if (!Enum.IsDefined(typeof(PWM0Enum), Options))
                throw new Exception("PWM0Configuration. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("P0", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("PWM0Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("PWM0Configuration. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region AD0DIO0Configuration

        /// <summary>
        ///  <para>Gets the AD0/DIO0 pin configuration (ATD0).</para>
        ///  <para>This method sends the D0 command to the local XBee device to get the configured function
        ///of the AD0/DIO0 pin.</para>
        ///  <para>Use the AD0DIO0Configuration(AD0DIO0Enum) method to set the AD0/DIO0 pin configuration.</para>
        ///  <para>Pin configuration of AD0/DIO0 [see AD0DIO0Enum]:</para>
        ///  <para> *AD0_DIO0_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> *AD0_COMMISIONING_BUTTON: SPT commisioning button (zigbee only).</para>
        ///  <para> *AD0_GPIO: GPIO input monitoring.</para>
        ///  <para> *AD0_GPIO10: GPIO output.</para>
        ///  <para> *AD0_GPIO11: GPO output default low.</para>
        ///  <para> *AD0_GPIO12: GPO output default high.</para>
        ///  <para> *AD0_ANALOG_INPUT: ADC input.</para>
        ///</summary>
        public AD0DIO0Enum AD0DIO0Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D0");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("AD0/DIO0Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("AD0/DIO0Configuration. " + e.Message);
            }
            
            // Same last-byte rule as the other pin getters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (AD0DIO0Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("AD0/DIO0Configuration. Error.");
        }
        /// <summary>
        ///  <para>Sets the AD0/DIO0 pin configuration (ATD0).</para>
        ///  <para>This method sends the D0 command to the local XBee device to set the desired function
        ///of the AD0/DIO0 pin.</para>
        ///  <para>Use the AD0DIO0Configuration method to get the AD0/DIO0 pin configuration.</para>
        ///  <para>Pin configuration of AD0/DIO0 [see AD0DIO0Enum]:</para>
        ///  <para> *AD0_DIO0_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> *AD0_COMMISIONING_BUTTON: SPT commisioning button (zigbee only).</para>
        ///  <para> *AD0_GPIO: GPIO input monitoring.</para>
        ///  <para> *AD0_GPIO10: GPIO output.</para>
        ///  <para> *AD0_GPIO11: GPO output default low.</para>
        ///  <para> *AD0_GPIO12: GPO output default high.</para>
        ///  <para> *AD0_ANALOG_INPUT: ADC input.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool AD0DIO0Configuration(AD0DIO0Enum Options)
        {
            // Undefined values throw before D0 is sent.
            if (!Enum.IsDefined(typeof(AD0DIO0Enum), Options))
                throw new Exception("AD0/DIO0Configuration. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D0", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("AD0/DIO0Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("AD0/DIO0Configuration. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region AD1DIO1Configuration
        /// <summary>
        ///  <para>Gets the AD1/DIO1 pin configuration (ATD1).</para>
        ///  <para>This method sends the D1 command to the local XBee device to get the configured function
        ///of the AD1/DIO1 pin.</para>
        ///  <para>Use the AD1DIO1Configuration(AD1DIO1Enum) method to set the AD1/DIO1 pin configuration.</para>
        ///  <para>Pin configuration of AD1/DIO1 [see AD1DIO1Enum]:</para>
        ///  <para> * AD1_DIO1_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * AD1_GPIO: GPIO input monitoring.</para>
        ///  <para> * AD1_GPIO10: GPIO output.</para>
        ///  <para> * AD1_GPIO11: GPO output default low.</para>
        ///  <para> * AD1_GPIO12: GPO output default high.</para>
        ///  <para> * AD1_ANALOG_INPUT: ADC input.</para>
        ///</summary>
        public AD1DIO1Enum AD1DIO1Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D1");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("AD1/DIO1Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("AD1/DIO1Configuration. " + e.Message);
            }
            
            // Same last-byte rule as the other pin getters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (AD1DIO1Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("AD1/DIO1Configuration. Error.");
        }
        /// <summary>
        ///  <para>Sets the AD1/DIO1 pin configuration (ATD1).</para>
        ///  <para>This method sends the D1 command to the local XBee device to set the desired function
        ///of the AD1/DIO1 pin.</para>
        ///  <para>Use the AD1DIO1Configuration method to get the AD1/DIO1 pin configuration.</para>
        ///  <para>Pin configuration of AD1/DIO1 [see AD1DIO1Enum]:</para>
        ///  <para> * AD1_DIO1_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * AD1_GPIO: GPIO input monitoring.</para>
        ///  <para> * AD1_GPIO10: GPIO output.</para>
        ///  <para> * AD1_GPIO11: GPO output default low.</para>
        ///  <para> * AD1_GPIO12: GPO output default high.</para>
        ///  <para> * AD1_ANALOG_INPUT: ADC input.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool AD1DIO1Configuration(AD1DIO1Enum Options)
        {
            // Undefined values throw before D1 is sent.
            if (!Enum.IsDefined(typeof(AD1DIO1Enum), Options))
                throw new Exception("AD1/DIO1Configuration. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D1", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("AD1/DIO1Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("AD1/DIO1Configuration. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region AD2DIO2Configuration
        /// <summary>
        ///  <para>Gets the AD2/DIO2 pin configuration (ATD2).</para>
        ///  <para>This method sends the D2 command to the local XBee device to get the configured function
        ///of the AD2/DIO2 pin.</para>
        ///  <para>Use the AD2DIO2Configuration(AD2DIO2Enum) method to set the AD2/DIO2 pin configuration.</para>
        ///  <para>Pin configuration of AD2/DIO2 [see AD2DIO2Enum]:</para>
        ///  <para> * AD2_DIO2_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * AD2_GPIO: GPIO input monitoring.</para>
        ///  <para> * AD2_GPIO10: GPIO output.</para>
        ///  <para> * AD2_GPIO11: GPO output default low.</para>
        ///  <para> * AD2_GPIO12: GPO output default high.</para>
        ///  <para> * AD2_ANALOG_INPUT: ADC input.</para>
        ///</summary>
        public AD2DIO2Enum AD2DIO2Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D2");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("AD2/DIO2Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("AD2/DIO2Configuration. " + e.Message);
            }
            
            // Same last-byte rule as the other pin getters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (AD2DIO2Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("AD2/DIO2Configuration. Error.");
        }
        /// <summary>
        ///  <para>Sets the AD2/DIO2 pin configuration (ATD2).</para>
        ///  <para>This method sends the D2 command to the local XBee device to set the desired function
        ///of the AD2/DIO2 pin.</para>
        ///  <para>Use the AD2DIO2Configuration method to get the AD2/DIO2 pin configuration.</para>
        ///  <para>Pin configuration of AD2/DIO2 [see AD2DIO2Enum]:</para>
        ///  <para> * AD2_DIO2_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * AD2_GPIO: GPIO input monitoring.</para>
        ///  <para> * AD2_GPIO10: GPIO output.</para>
        ///  <para> * AD2_GPIO11: GPO output default low.</para>
        ///  <para> * AD2_GPIO12: GPO output default high.</para>
        ///  <para> * AD2_ANALOG_INPUT: ADC input.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool AD2DIO2Configuration(AD2DIO2Enum Options)
        {
            // Undefined values throw before D2 is sent.
            if (!Enum.IsDefined(typeof(AD2DIO2Enum), Options))
                throw new Exception("AD2/DIO2Configuration. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D2", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("AD2/DIO2Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("AD2/DIO2Configuration. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region AD3DIO3Configuration
        /// <summary>
        ///  <para>Gets the AD3/DIO3 pin configurations (ATD3).</para>
        ///  <para>This method sends the D3 command to the local XBee device to get the configured function
        ///of the AD3/DIO3 pin.</para>
        ///  <para>Use the AD3DIO3Configuration(AD3DIO3Enum) method to set the AD3/DIO3 pin configuration.</para>
        ///  <para>Pin configuration of AD3/DIO3 [see AD3DIO3Enum]:</para>
        ///  <para> * AD3_DIO3_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * AD3_GPIO: GPIO input monitoring.</para>
        ///  <para> * AD3_GPIO10: GPIO output.</para>
        ///  <para> * AD3_GPIO11: GPO output default low.</para>
        ///  <para> * AD3_GPIO12: GPO output default high.</para>
        ///  <para> * AD3_ANALOG_INPUT: ADC input.</para>
        ///</summary>
        public AD3DIO3Enum AD3DIO3Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D3");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("AD3/DIO3Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("AD3/DIO3Configuration. " + e.Message);
            }
            
            // Same last-byte rule as the other pin getters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (AD3DIO3Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("AD3/DIO3Configuration. Error.");
        }
        /// <summary>
        ///  <para>Sets the AD3/DIO3 pin configurations (ATD3).</para>
        ///  <para>This method sends the D3 command to the local XBee device to set the desired function
        ///of the AD3/DIO3 pin.</para>
        ///  <para>Use the AD3DIO3Configuration method to get the AD3/DIO3 pin configuration.</para>
        ///  <para>Pin configuration of AD3/DIO3 [see AD3DIO3Enum]:</para>
        ///  <para> * AD3_DIO3_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * AD3_GPIO: GPIO input monitoring.</para>
        ///  <para> * AD3_GPIO10: GPIO output.</para>
        ///  <para> * AD3_GPIO11: GPO output default low.</para>
        ///  <para> * AD3_GPIO12: GPO output default high.</para>
        ///  <para> * AD3_ANALOG_INPUT: ADC input.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool AD3DIO3Configuration(AD3DIO3Enum Options)
        {
            // Undefined values throw before D3 is sent.
            if (!Enum.IsDefined(typeof(AD3DIO3Enum), Options))
                throw new Exception("AD3/DIO3Configuration. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D3", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("AD3/DIO3Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("AD3/DIO3Configuration. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region DIO4Configuration
        /// <summary>
        ///  <para>Gets the DIO4 pin configuration (ATD4).</para>
        ///  <para>This method sends the D4 command to the local XBee device to get the configured function
        ///of the DIO4 pin.</para>
        ///  <para>Use the DIO4Configuration(DIO4Enum) method to set the DIO4 pin configuration.</para>
        ///  <para>Pin configuration of DIO4 [see DIO4Enum]:</para>
        ///  <para> * DIO4_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * DIO4_GPIO: GPIO input monitoring.</para>
        ///  <para> * DIO4_GPIO10: GPIO output.</para>
        ///  <para> * DIO4_GPIO11: GPO output default low.</para>
        ///  <para> * DIO4_GPIO12: GPO output default high.</para>
        ///</summary>
        public DIO4Enum DIO4Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D4");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO4Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO4Configuration. " + e.Message);
            }
            
            // Same last-byte rule as the other pin getters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (DIO4Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("DIO4Configuration. Error.");
        }
        /// <summary>
        ///  <para>Sets the DIO4 pin configuration (ATD4).</para>
        ///  <para>This method sends the D4 command to the local XBee device to set the desired function
        ///of the DIO4 pin.</para>
        ///  <para>Use the DIO4Configuration method to get the DIO4 pin configuration.</para>
        ///  <para>Pin configuration of DIO4 [see DIO4Enum]:</para>
        ///  <para> * DIO4_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * DIO4_GPIO: GPIO input monitoring.</para>
        ///  <para> * DIO4_GPIO10: GPIO output.</para>
        ///  <para> * DIO4_GPIO11: GPO output default low.</para>
        ///  <para> * DIO4_GPIO12: GPO output default high.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool DIO4Configuration(DIO4Enum Options)
        {
            // Undefined values throw before D4 is sent.
            if (!Enum.IsDefined(typeof(DIO4Enum), Options))
                throw new Exception("DIO4Configuration. Invalid parameter.");
            
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D4", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO4Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO4Configuration. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region DIO5Configuration
        /// <summary>
        ///  <para>Gets the DIO5 pin configuration (ATD5).</para>
        ///  <para>This method sends the D5 command to the local XBee device to get the configured function
        ///of the DIO5 pin.</para>
        ///  <para>Use the DIO5Configuration(DIO5Enum) method to set the DIO5 pin configuration.</para>
        ///  <para>Pin configuration of DIO5 [see DIO5Enum]:</para>
        ///  <para> * DIO5_ASS_INDICATOR</para>
        ///  <para> * DIO5_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * DIO5_GPIO: GPIO input monitoring.</para>
        ///  <para> * DIO5_GPIO10: GPIO output.</para>
        ///  <para> * DIO5_GPIO11: GPO output default low.</para>
        ///  <para> * DIO5_GPIO12: GPO output default high.</para>
        ///</summary>
        public DIO5Enum DIO5Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D5");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO5Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO5Configuration. " + e.Message);
            }
            
            // Same last-byte rule as the other pin getters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (DIO5Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("DIO5Configuration. Error.");
        }
        /// <summary>
        ///  <para>Sets the DIO5 pin configuration (ATD5).</para>
        ///  <para>This method sends the D5 command to the local XBee device to set the desired function
        ///of the DIO5 pin.</para>
        ///  <para>Use the DIO5Configuration method to get the DIO5 pin configuration.</para>
        ///  <para>Pin configuration of DIO5 [see DIO5Enum]:</para>
        ///  <para> * DIO5_ASS_INDICATOR</para>
        ///  <para> * DIO5_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * DIO5_GPIO: GPIO input monitoring.</para>
        ///  <para> * DIO5_GPIO10: GPIO output.</para>
        ///  <para> * DIO5_GPIO11: GPO output default low.</para>
        ///  <para> * DIO5_GPIO12: GPO output default high.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool DIO5Configuration(DIO5Enum Options)
        {
            // Undefined values throw before D5 is sent.
            if (!Enum.IsDefined(typeof(DIO5Enum), Options))
                throw new Exception("DIO5Configuration. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("D5", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO5Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO5Configuration. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region DIO8Configuration
        /// <summary>
        ///  <para>Gets the DIO8 pin configuration of the session's local XBee device (ATD8).</para>
        ///  <para>This command is not yet supported; the method always throws an exception.</para>
        ///  <para>Pin configuration of DIO8 [see DIO8Enum]:</para>
        ///  <para> * DIO8_RTS_FLOW_CONTROL: Enables RTS flow control.</para>
        ///  <para> * DIO8_GPIO6: GPIO input with optional glitch detection.</para>
        ///  <para> * DIO8_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * DIO8_GPIO: GPIO input monitoring.</para>
        ///  <para> * DIO8_GPIO10: GPIO output.</para>
        ///  <para> * DIO8_GPIO11: GPO output default low.</para>
        ///  <para> * DIO8_GPIO12: GPO output default high.</para>
        ///</summary>
        public DIO8Enum DIO8Configuration()
        {
            // Always throws; no command is sent to the device.
            throw new Exception("DIO8Configuration. This Command is not yet supported.");
        }
        /// <summary>
        ///  <para>Sets the DIO8 pin configuration of the session's local XBee device (ATD8).</para>
        ///  <para>This command is not yet supported; the method always throws an exception.</para>
        ///  <para>Pin configuration of DIO8 [see DIO8Enum]:</para>
        ///  <para> * DIO8_RTS_FLOW_CONTROL: Enables RTS flow control.</para>
        ///  <para> * DIO8_GPIO6: GPIO input with optional glitch detection.</para>
        ///  <para> * DIO8_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * DIO8_GPIO: GPIO input monitoring.</para>
        ///  <para> * DIO8_GPIO10: GPIO output.</para>
        ///  <para> * DIO8_GPIO11: GPO output default low.</para>
        ///  <para> * DIO8_GPIO12: GPO output default high.</para>
        ///</summary>
        public bool DIO8Configuration(DIO8Enum Options)
        {
            // Always throws, whatever Options holds; nothing is sent.
            throw new Exception("DIO8Configuration. This Command is not yet supported.");
        }
        #endregion
        #region DIO11Configuration
        ///<summary>
        /// <para>Gets the DIO11 pin configuration of the session's local XBee device (ATP1).</para>
        /// <para>This method sends the P1 command to the local XBee device to get the configured function
        /// of the DIO11 pin.</para>
        /// <para>Use the DIO11Configuration(DIO11Enum) method to set the DIO11 pin configuration.</para>
        /// <para>Pin configuration of DIO11 [see DIO11Enum]:</para>
        /// <para> * DIO11_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        /// <para> * DIO11_RSSI_OUT: RSSI out.</para>
        /// <para> * DIO11_GPIO: GPIO input monitoring.</para>
        /// <para> * DIO11_GPIO10: GPIO output.</para>
        /// <para> * DIO11_GPIO11: GPO output default low.</para>
        /// <para> * DIO11_GPIO12: GPO output default high.</para>
        ///</summary>
        public DIO11Enum DIO11Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                // DIO11 is reached through the P1 command, not a D-prefixed one.
                AtRsp = ATCommand("P1");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO11Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO11Configuration. " + e.Message);
            }
            
            // Same last-byte rule as the other pin getters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (DIO11Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("DIO11Configuration. Error.");
        }
        /// <summary>
        /// <para>Sets the DIO11 pin configurations of the session's local XBee device (ATP1).</para>
        /// <para>This method sends the P1 command to the local XBee device to set the desired function
        /// of the DIO11 pin.</para>
        /// <para>Use the DIO11Configuration method to get the DIO11 pin configuration.</para>
        /// <para>Pin configuration of DIO11 [see DIO11Enum]:</para>
        /// <para> * DIO11_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        /// <para> * DIO11_RSSI_OUT: RSSI out.</para>
        /// <para> * DIO11_GPIO: GPIO input monitoring.</para>
        /// <para> * DIO11_GPIO10: GPIO output.</para>
        /// <para> * DIO11_GPIO11: GPO output default low.</para>
        /// <para> * DIO11_GPIO12: GPO output default high.</para>
        /// <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool DIO11Configuration(DIO11Enum Options)
        {
            // Undefined values throw before P1 is sent.
            if (!Enum.IsDefined(typeof(DIO11Enum), Options))
                throw new Exception("DIO11Configuration. Invalid parameter.");
            
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("P1", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO11Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO11Configuration. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region DIO12Configuration
        /// <summary>
        ///  <para>Gets the DIO12 pin configuration of the session's local XBee device (ATP2).</para>
        ///  <para>This method sends the P2 command to the local XBee device to get the configured function
        ///of the DIO12 pin.</para>
        ///  <para>Use the DIO12Configuration(DIO12Enum) method to set the DIO12 pin configuration.</para>
        ///  <para>Pin configuration of DIO12 [see DIO12Enum]:</para>
        ///  <para> * DIO12_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * DIO12_GPIO: GPIO input monitoring.</para>
        ///  <para> * DIO12_GPIO10: GPIO output.</para>
        ///  <para> * DIO12_GPIO11: GPO output default low.</para>
        ///  <para> * DIO12_GPIO12: GPO output default high.</para>
        ///</summary>
        public DIO12Enum DIO12Configuration()
        {
            ATCmdRsp AtRsp;
            try
            {
                // DIO12 is reached through the P2 command.
                AtRsp = ATCommand("P2");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO12Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO12Configuration. " + e.Message);
            }
            
            // Same last-byte rule as the other pin getters.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (DIO12Enum)AtRsp.CmdData[AtRsp.CmdData.Length - 1];
            else
                throw new Exception("DIO12Configuration. Error.");
        }
        /// <summary>
        ///  <para>Sets the DIO12 pin configurations of the session's local XBee device (ATP2).</para>
        ///  <para>This method sends the P2 command to the local XBee device to set the desired function
        ///of the DIO12 pin.</para>
        ///  <para>Use the DIO12Configuration method to get the DIO12 pin configuration.</para>
        ///  <para>Pin configuration of DIO12 [see DIO12Enum]:</para>
        ///  <para> * DIO12_UNMONITORED_INPUT: Digital input, unmonitored.</para>
        ///  <para> * DIO12_GPIO: GPIO input monitoring.</para>
        ///  <para> * DIO12_GPIO10: GPIO output.</para>
        ///  <para> * DIO12_GPIO11: GPO output default low.</para>
        ///  <para> * DIO12_GPIO12: GPO output default high.</para>
        ///  <para>Returns true on success, false otherwise.</para>
        ///</summary>
        public bool DIO12Configuration(DIO12Enum Options)
        {
            // Undefined values throw before P2 is sent.
            if (!Enum.IsDefined(typeof(DIO12Enum), Options))
                throw new Exception("DIO12Configuration. Invalid parameter.");

            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("P2", (byte)Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("DIO12Configuration. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("DIO12Configuration. " + e.Message);
            }
            
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return true;
            else
                return false;
        }
        #endregion
        #region DIO13Configuration
        /// <summary>
        ///  <para>Gets the DIO13 pin configuration of the session's local XBee device.</para>
        ///  <para>This command is not yet supported; the method always throws an exception.</para>
        ///  <para>Pin configuration of DIO13 [see DIO13Enum]:</para>
        ///  <para> * FP: First pulse monitoring.</para>
        ///  <para> * BP: Burst pulse monitoring.</para>
        ///  <para> * FP_BP: First Burst &amp; Burst Pulse Monitoring.</para>
        ///</summary>
        public DIO13Enum DIO13Configuration()
        {
            // Always throws; no command is sent.
            throw new Exception("DIO13Configuration. This Command is not yet supported.");
        }
        /// <summary>
        /// <para>Sets the DIO13 pin configuration of the session's local XBee device.</para>
        /// <para>This command is not yet supported; the method always throws an exception.</para>
        /// <para>Pin configuration of DIO13 [see DIO13Enum]:</para>
        /// <para> * FP: First pulse monitoring.</para>
        /// <para> * BP: Burst pulse monitoring.</para>
        /// <para> * FP_BP: First Burst &amp; Burst Pulse Monitoring.</para>
        ///</summary>
        public bool DIO13Configuration(DIO13Enum Options)
        {
            // Always throws, whatever Options holds; nothing is sent.
            throw new Exception("DIO13Configuration. This Command is not yet supported.");
        }
        #endregion
        #region AssociationLED
        /// <summary>
        ///  <para>Gets the blink time of the Associate LED of the session's local XBee device (ATLT).</para>
        ///  <para>This method sends the LT command to the local XBee device to get the blink time of the
        ///Associate LED.</para>
        ///  <para>Times returned in milliseconds.</para>
        ///</summary>
        public ushort AssociateLEDBlinkTime()
        {
            ATCmdRsp AtRsp;
            try
            {
                AtRsp = ATCommand("LT");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("AssociateLEDBlinkTime. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("AssociateLEDBlinkTime. " + e.Message);
            }
            
            // The device reports the blink time in units of 10 ms, so the first data byte is
            // multiplied by 10. For example, 0x32 (50) gives 500 ms. The largest byte gives 255 ×
            // 10 = 2550, which fits in a ushort.
            if (AtRsp.CmdStatus == StatusRspEnum.Ok)
                return (ushort)(AtRsp.CmdData[0] * 10);
            else
                throw new Exception("AssociateLEDBlinkTime. Error.");
        }
        #endregion
        #endregion
    }
}
