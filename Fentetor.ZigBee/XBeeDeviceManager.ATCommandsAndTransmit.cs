namespace Fentetor.ZigBee
{
    using System;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// XBee device manager class.
    /// </summary>
    /// <remarks>
    /// The XBeeDeviceManager class provides several methods to configure and send data via an XBee 
    /// device or a RS232 serial port.
    /// </remarks>
    public partial class XBeeDeviceManager : XBeeSerialPort
    {
        #region Variables

        /// <summary>
        /// Modem status frame received.
        /// </summary>
        internal event XDMModemStatusEventHandler XDMModemStatus
        {
            add
            {
                // Adds and removes lock on this instance so concurrent subscriptions do not lose
                // handlers. The same pattern is used for the other events below.
                lock (this)
                {
                    XDMModemStatusHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    XDMModemStatusHandler -= value;
                }
            }
        }

        /// <summary>
        /// Receive RF data frame received.
        /// </summary>
        internal event XDMReceivePacketEventHandler XDMReceivePacket
        {
            add
            {
                lock (this)
                {
                    XDMReceivePacketHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    XDMReceivePacketHandler -= value;
                }
            }
        }

        /// <summary>
        /// I/O data sample RX indicator frame received.
        /// </summary>
        internal event XDMIOSampleEventHandler XDMIOSample
        {
            add
            {
                lock (this)
                {
                    XDMIOSampleHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    XDMIOSampleHandler -= value;
                }
            }
        }

        /// <summary>
        /// Sensor read indicator frame received.
        /// </summary>
        internal event XDMSensorSampleEventHandler XDMSensorSample
        {
            add
            {
                lock (this)
                {
                    XDMSensorSampleHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    XDMSensorSampleHandler -= value;
                }
            }
        }

        /// <summary>
        /// Node identify indicator frame received.
        /// </summary>
        internal event XDMNodeIdentificationEventHandler XDMNodeIdentification
        {
            add
            {
                lock (this)
                {
                    XDMNodeIdentificationHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    XDMNodeIdentificationHandler -= value;
                }
            }
        }

        #endregion //Variables

        #region Methods

        #region Local Configuration AT Commands

        /// <summary>
        /// Configures the LED blink time that indicates success or error while a node is associated.
        /// </summary>
        /// <param name="Time">Time value in ms.</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool AssociateLEDBlinkTime(ushort Time)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                // The module takes the time in 10 ms units, rounded up. For example, 25 ms is sent
                // as 3.
                LocalATCmdRsp = ATCommand("LT", (byte)Math.Ceiling(Time / 10.0));
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("AssociateLEDBlinkTime. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("AssociateLEDBlinkTime. " + e.Message);
            }

            // Any status other than OK or Invalid_Parameter returns false rather than throwing.
            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("AssociateLEDBlinkTime. Invalid parameter.");
            }

            return false;
        }

        /// <summary>
        /// Gets the value of the internal pullup resistor status for I/O lines that can be configured.
        /// </summary>
        /// <returns>Status</returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort PullUpResistor()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("PR");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("PullUpResistor. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("PullUpResistor. " + e.Message);
            }

            // Any status other than OK throws, so a returned value always comes from a successful
            // reply.
            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData);
            }

            throw new Exception("PullUpResistor. Error.");
        }

        /// <summary>
        /// Configures internal pull-up resistor status for I/O lines.
        /// </summary>
        /// <param name="Status">Status</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool PullUpResistor(ushort Status)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("PR", Status);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("PullUpResistor. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("PullUpResistor. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("PullUpResistor. Invalid parameter.");
            }

            return false;
        }

        /// <summary>
        /// Gets the RSSI PWM time.
        /// </summary>
        /// <returns>Time in ms.</returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort RSSIPWMTimer()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("RP");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("RSSIPWMTimer. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("RSSIPWMTimer. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // The reply is in 100 ms units. For example, raw 3 returns 300 ms.
                return (ushort)(LocalATCmdRsp.CmdData[0] * 100);
            }

            throw new Exception("RSSIPWMTimer. Error.");
        }

        /// <summary>
        /// Configures the RSSI PWM time.
        /// </summary>
        /// <param name="Time">Time in ms.</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool RSSIPWMTimer(ushort Time)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                // The time is sent in 100 ms units, rounded up. For example, 250 ms is sent as 3,
                // which reads back as 300.
                LocalATCmdRsp = ATCommand("RP", (byte)Math.Ceiling(Time / 100.0));
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("RSSIPWMTimer. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("RSSIPWMTimer. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("RSSIPWMTimer. Invalid parameter.");
            }

            return false;
        }

        /// <summary>
        /// Configures remote commissioning pushbutton functionality.
        /// </summary>
        /// <param name="Button">Commissioning pushbutton value.</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool CommissioningPushbutton(byte Button)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("CB", Button);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("CommissioningPushbutton. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("CommissioningPushbutton. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("CommissioningPushbutton. Invalid parameter.");
            }

            return false;
        }

        #endregion

        #region AT Commands - Diagnostics

        /// <summary>
        /// Reads the input voltage on the Tx (DIN) pin.
        /// </summary>
        /// <returns>Voltage</returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort SupplyVoltage()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("%V");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SupplyVoltage. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SupplyVoltage. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // The 10-bit reading is scaled so that raw 1023 gives 1200. For example, raw 512
                // gives 600.58, truncated to 600.
                return (ushort)((float)(XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData) / 1023.0) * 1200.0F);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("SupplyVoltage. Invalid command. This command is only supported in end devices nodes.");
            }

            throw new Exception("SupplyVoltage. Error.");
        }

        /// <summary>
        /// Gets the voltage threshold of the input voltage on the Tx (DIN) pin.
        /// </summary>
        /// <returns>Voltage</returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort SupplyVoltageThreshold()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("V+");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SupplyVoltageThreshold. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SupplyVoltageThreshold. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("SupplyVoltageThreshold. Invalid command. This command is only supported in end devices nodes.");
            }

            throw new Exception("SupplyVoltageThreshold. Error.");
        }

        /// <summary>
        /// Sets the voltage threshold of the input voltage on the Tx (DIN) pin.
        /// </summary>
        /// <param name="Voltage">Voltage</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool SupplyVoltageThreshold(ushort Voltage)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("V+", Voltage);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SupplyVoltageThreshold. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SupplyVoltageThreshold. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("SupplyVoltageThreshold. Invalid command. This command is only supported in end devices nodes.");
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("SupplyVoltageThreshold. Invalid parameter.");
            }

            return false;
        }

        /// <summary>
        /// Gets the firmware version of the module.
        /// </summary>
        /// <returns>Firmware version.</returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort FirmwareVersion()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("VR");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("FirmwareVersion. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("FirmwareVersion. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData);
            }

            throw new Exception("FirmwareVersion. Error.");
        }
        
        /// <summary>
        /// Reads the hardware version of the module.
        /// </summary>
        /// <returns>Hardware version.</returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort HardwareVersion()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("HV");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("HardwareVersion. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("HardwareVersion. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData);
            }

            throw new Exception("HardwareVersion. Error.");
        }

        #endregion

        #region AT Commands - Command Mode Options

        /// <summary>
        /// Immediately apply changes and enter command mode.
        /// </summary>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        public bool EnterCommandMode()
        {
            // The escape sequence only applies in transparent mode. Other modes throw before
            // anything is written.
            if (OperationMode == OperationModeEnum.Transparent)
            {
                // The port must be silent for a guard time before the escape sequence, so this
                // pause comes before "+++" is written.
                Thread.Sleep(1000);

                WaitXBeeRsp = true;

                // The deadline is set before the post-sequence pause, so that second of sleep
                // counts against XDMTimeout.
                DateTime TimeoutTime = DateTime.Now.AddMilliseconds(XDMTimeout);

                //Command mode flag to true
                ATCommandMode = true;

                //Send escape command sequence char
                XBeeSerialPortTx(Encoding.ASCII.GetBytes("+++"));

                // The guard time after "+++" must also pass in silence before the module answers.
                Thread.Sleep(1000);

                // WaitXBeeRsp is cleared outside this method when a reply arrives. The loop polls
                // every 10 ms until then or until the deadline.
                while ((WaitXBeeRsp) && (DateTime.Now < TimeoutTime))
                {
                    Thread.Sleep(10);
                }

                if (!WaitXBeeRsp)
                {
                    // Only a reply equal to OK counts as success. Any other reply clears the
                    // command mode flag and returns false.
                    if (Equals(XBeeRspFrame, OK))
                    {
                        return true;
                    }

                    //Command mode flag to false
                    ATCommandMode = false;

                    return false;
                }
                else
                {
                    // No reply came before the deadline. The command mode flag is left set here.
                    throw new TimeoutException("EnterCommandMode. Timeout exceed with no response.");
                }
            }
            else
            {
                throw new NotSupportedException("EnterCommandMode. Invalid command. This command is only supported in transparent operation mode.");
            }
        }

        /// <summary>
        /// Gets the command mode timeout.
        /// </summary>
        /// <returns>Timeout value in ms.</returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort CommandModeTimeout()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("CT");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("CommandModeTimeout. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("CommandModeTimeout. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // The reply is in 100 ms units. For example, raw 100 returns 10000 ms. A raw value
                // above 655 overflows the ushort cast.
                return (ushort)(XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData) * 100);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("CommandModeTimeout. Invalid command. This Command is only supported in Transparent Operation Mode.");
            }

            throw new Exception("CommandModeTimeout. Error.");
        }

        /// <summary>
        /// Sets the command mode timeout, which defines the amount of time in command mode, first a wait 
        /// time for the guard time, second a wait time for the command mode timeouth. If the timeouth 
        /// expires with no data transmission, then the RF module returns to data mode. The default 
        /// command mode timeout is 10 seconds, 1 second guard time and.
        /// </summary>
        /// <param name="Timeout">Timeout value in ms.</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool CommandModeTimeout(ushort Timeout)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                // Integer division truncates here, unlike the rounded-up setters. For example,
                // 1050 ms is sent as 10 and reads back as 1000.
                LocalATCmdRsp = ATCommand("CT", (ushort)(Timeout / 100));
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("CommandModeTimeout. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("CommandModeTimeout. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("CommandModeTimeout. Invalid command. This Command is only supported in Transparent Operation Mode.");
            }

            return false;
        }

        /// <summary>
        /// Exit command mode.
        /// </summary>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        public bool ExitCommandMode()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("CN");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("ExitCommandMode. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("ExitCommandMode. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                //Command mode flag to false
                ATCommandMode = false;

                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("ExitCommandMode. Invalid command. This Command is only supported in transparent operation mode.");
            }

            return false;
        }

        /// <summary>
        /// Gets the guard times before and after the command sequence character.
        /// </summary>
        /// <returns>Time value in ms.</returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort GuardTimes()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("GT");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("GuardTimes. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("GuardTimes. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("GuardTimes. Invalid command. This command is only supported in transparent operation mode.");
            }

            throw new Exception("GuardTimes. Error.");
        }

        /// <summary>
        /// Sets the guard times before and after the command sequence character.
        /// </summary>
        /// <param name="Time">Time value in ms.</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool GuardTimes(ushort Time)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("GT", Time);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("GuardTimes. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("GuardTimes. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("GuardTimes. Invalid command. This command is only supported in transparent operation mode.");
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new NotSupportedException("GuardTimes. Invalid parameter.");
            }

            return false;
        }

        /// <summary>
        /// Gets the command sequence character. Defines the command sequence trigger character.
        /// </summary>
        /// <returns>Character</returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public char CommandSequenceCharacter()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("CC");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("CommandSequenceCharacter. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("CommandSequenceCharacter. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // The first reply byte is returned as the character.
                return (char)LocalATCmdRsp.CmdData[0];
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("CommandSequenceCharacter. Invalid command. This Command is only supported in transparent operation mode.");
            }

            throw new Exception("CommandSequenceCharacter. Error.");
        }

        /// <summary>
        /// Sets the command sequence character.
        /// </summary>
        /// <param name="Character">Character</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool CommandSequenceCharacter(char Character)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                // The character is sent by its code as a ushort value.
                LocalATCmdRsp = ATCommand("CC", (ushort)Character);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("CommandSequenceCharacter. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("CommandSequenceCharacter. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("CommandSequenceCharacter. Invalid command. This Command is only supported in transparent operation mode.");
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("CommandSequenceCharacter. Invalid parameter.");
            }

            return false;
        }

        #endregion //AT Commands - Command Mode Options

        #region AT Commands - Sleep Commands
        
        /// <summary>
        /// Gets the sleep mode configuration on the device.
        /// </summary>
        /// <returns>SleepModeEnum</returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        public SleepModeEnum SleepMode()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("SM");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SleepMode. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SleepMode. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // Only the last byte of the reply is used, so a reply of one or more bytes maps to
                // the enum.
                return (SleepModeEnum)LocalATCmdRsp.CmdData[LocalATCmdRsp.CmdData.Length - 1];
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("SleepMode. Invalid command.");
            }

            throw new Exception("SleepMode. Error.");
        }

        /// <summary>
        /// Sets the sleep mode configuration on the device.
        /// </summary>
        /// <param name="Mode">Sleep mode</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        public bool SleepMode(SleepModeEnum Mode)
        {
            // An undefined enum value is rejected before being sent, so the cast to byte below
            // always carries a known mode.
            if (!Enum.IsDefined(typeof(SleepModeEnum), Mode))
            {
                throw new Exception("SleepMode. Invalid parameter.");
            }

            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("SM", (byte)Mode);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SleepMode. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SleepMode. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                //Sleep mode
                if (XDMRemoteATCmdEnable)
                {
                    for (int index = 0; index < NetworkNodes.Length; index++)
                    {
                        if (NetworkNodes[index].IEEEAddress == XDMDestIEEEAddr)
                        {
                            if (Mode == SleepModeEnum.Disabled)
                            {
                                NetworkNodes[index].NodeType = NodeTypeEnum.Router;
                                break;
                            }
                            else
                            {
                                NetworkNodes[index].NodeType = NodeTypeEnum.End_Device;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Without remote commands, entry 0 of NetworkNodes is taken as the local
                    // device.
                    if (Mode == SleepModeEnum.Disabled)
                    {
                        NetworkNodes[0].NodeType = NodeTypeEnum.Router;
                    }
                    else
                    {
                        NetworkNodes[0].NodeType = NodeTypeEnum.End_Device;
                    }
                }
                
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("SleepMode. Invalid command.");
            }

            return false;
        }

        /// <summary>
        /// Gets the number of sleep periods to not assert the On/Sleep pin before waking or attempting 
        /// to wake for transmissions. Can be used to extend the wake time to allow other routers time to 
        /// wake up before sending the transmission.
        /// </summary>
        /// <returns>Number of sleep periods</returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort NumberOfSleepPeriods()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("SN");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("NumberOfSleepPeriods. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("NumberOfSleepPeriods. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("NumberOfSleepPeriods. Invalid command. This command is only supported in routers and end devices nodes.");
            }

            throw new Exception("NumberOfSleepPeriods. Error.");
        }

        /// <summary>
        /// Sets the number of sleep periods to not assert the On/Sleep pin before waking or attempting 
        /// to wake for transmissions. Can be used to extend the wake time to allow other routers time to 
        /// wake up before sending the transmission.
        /// </summary>
        /// <param name="Periods">Number of sleep periods</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool NumberOfSleepPeriods(ushort Periods)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("SN", Periods);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("NumberOfSleepPeriods. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("NumberOfSleepPeriods. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("NumberOfSleepPeriods. Invalid command. This command is only supported in routers and end devices nodes.");
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("NumberOfSleepPeriods. Invalid parameter.");
            }

            return false;
        }

        /// <summary>
        /// Gets the sleep time per period cycle.
        /// </summary>
        /// <returns>Time in ms</returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort SleepPeriod()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("SP");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SleepPeriod. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SleepPeriod. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                // The reply is in 10 ms units. For example, raw 3 returns 30 ms.
                return (ushort)(XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData) * 10);
            }

            throw new Exception("SleepPeriod. Error.");
        }

        /// <summary>
        /// Sets the sleep time per period cycle.
        /// </summary>
        /// <param name="Time">Time in ms</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool SleepPeriod(ushort Time)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                // The time is sent in 10 ms units, rounded up. For example, 25 ms is sent as 3,
                // which reads back as 30.
                LocalATCmdRsp = ATCommand("SP", (ushort)Math.Ceiling(Time / 10.0));
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SleepPeriod. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SleepPeriod. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("SleepPeriod. Invalid parameter.");
            }

            return false;
        }

        /// <summary>
        /// Gets the time that a router device waits after no data transceptions before beginning sleep.
        /// </summary>
        /// <returns>Time in ms</returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort TimeBeforeSleep()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("ST");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("TimeBeforeSleep. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("TimeBeforeSleep. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("TimeBeforeSleep. Invalid command.");
            }

            throw new Exception("TimeBeforeSleep. Error.");
        }

        /// <summary>
        /// Sets the time that a router device waits after no data transceptions before beginning sleep.
        /// </summary>
        /// <param name="Time">Time in ms</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool TimeBeforeSleep(ushort Time)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("ST", Time);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("TimeBeforeSleep. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("TimeBeforeSleep. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("TimeBeforeSleep. Invalid command.");
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new Exception("TimeBeforeSleep. Invalid parameter.");
            }

            return false;
        }

        /// <summary>
        /// Gets the different sleep options settings for the device.
        /// </summary>
        /// <returns>Enabled or disabled sleep options</returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public byte SleepOptions()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("SO");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SleepOptions. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SleepOptions. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return LocalATCmdRsp.CmdData[0];
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("SleepOptions. Invalid command. This command is only supported in end devices nodes.");
            }

            throw new Exception("SleepOptions. Error.");
        }

        /// <summary>
        /// Sets the different sleep options settings for the device.
        /// </summary>
        /// <param name="Options">Enabled or disabled sleep options</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool SleepOptions(byte Options)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("SO", Options);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SleepOptions. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SleepOptions. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("SleepOptions. Invalid command. This command is only supported in end devices nodes.");
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Parameter)
            {
                throw new NotSupportedException("SleepOptions. Invalid parameter.");
            }

            return false;
        }

        /// <summary>
        /// Configures the total sleep time by splitting it into a sleep period and a number of sleep periods.
        /// </summary>
        /// <param name="Time">Time in ms</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool TimeSleep(ulong Time)
        {
            // Values outside this range are rejected before any command is sent, so nothing is
            // changed on the device.
            if ((Time < 200) || (Time > 1834980000))
            {
                throw new Exception("TimeSleep. Invalid parameter.");
            }

            try
            {
                // Up to 28000 ms fits one sleep period, so the count is fixed at 1 and the options
                // byte is cleared.
                if ((Time >= 200) && (Time <= 28000))
                {
                    // The settings are sent in order and the chain stops at the first false, so a
                    // failure can leave some values already changed.
                    if (SleepOptions(0) && NumberOfSleepPeriods(1) && SleepPeriod((ushort)Time))
                    {
                        return true;
                    }

                    return false;
                }

                if (Time > 28000)
                {
                    // The total is split as Period times count. Factors come out of Time into
                    // Period while Period stays below 28000, and the count is then Time / Period.
                    // For example, 32768 ms doubles Period up to 16384 (doubling again would reach
                    // 32768, not below 28000). That leaves remainder 2, so it sends 2 periods of
                    // 16384 ms, and SleepPeriod stores ceil(1638.4) = 1639 ten-ms units.
                    ushort Period = 1;
                    ulong Remainder = Time;

                    //Take out the factors of two first.
                    while ((Remainder % 2 == 0) && (Period * 2 < 28000))
                    {
                        Period *= 2;
                        Remainder /= 2;
                    }

                    //Then take out the odd factors.
                    ushort Factor = 3;

                    // The inner loop keeps dividing by the same factor before the next test, and
                    // the factor only advances when it no longer divides, so the remainder is
                    // worked down one prime at a time.
                    while ((Factor <= Math.Sqrt(Remainder) + 1) && (Remainder > 1) && (Period * Factor < 28000))
                    {
                        if (Remainder % Factor == 0)
                        {
                            while ((Remainder % Factor == 0) && (Period * Factor < 28000))
                            {
                                Period *= Factor;
                                Remainder /= Factor;
                            }
                        }
                        else
                        {
                            Factor += 2;
                        }
                    }

                    // Few small factors leave Period under SP's 320 ms or the count over 65535. Then
                    // the fewest periods up to 28000 ms are used and the count is rounded up, so
                    // 28001 ms sends 2 periods of 14001 ms.
                    if ((Period < 320) || (Time / Period > 65535))
                    {
                        Period = (ushort)Math.Ceiling(Time / Math.Ceiling(Time / 28000.0));
                    }

                    // The options are written before the count and period. A false from any step
                    // stops the rest and returns false.
                    if (SleepOptions(6) && NumberOfSleepPeriods((ushort)Math.Ceiling((double)Time / Period)) && SleepPeriod(Period))
                    {
                        return true;
                    }

                    return false;
                }

                // Reached only if neither branch above applied. The range check above means every
                // accepted Time is handled by one of them.
                return true;
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("TimeSleep. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("TimeSleep. " + e.Message);
            }
        }

        /// <summary>
        /// Sets the wake time before the Tx (DIN) pin asks the host to wake.
        /// </summary>
        /// <param name="Time">Time in ms</param>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool WakeHost(ushort Time)
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("WH", Time);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("WakeHost. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("WakeHost. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("WakeHost. Invalid command. This command is only supported in end devices nodes running ZB firmware.");
            }

            return false;
        }

        /// <summary>
        /// Gets the time asserted after waking from sleep before de-asserting the CTS.
        /// </summary>
        /// <returns>Time in ms</returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public ushort WakeHost()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("WH");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("WakeHost. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("WakeHost. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return XDMHelperMethods.ByteToUshort(LocalATCmdRsp.CmdData);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("WakeHost. Invalid command. This command is only supported in end devices nodes running ZB firmware.");
            }

            throw new Exception("WakeHost. Error.");
        }

        /// <summary>
        /// Puts the device to sleep immediately.
        /// </summary>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public bool SleepImmediately()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                LocalATCmdRsp = ATCommand("SI");
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("SleepImmediately. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("SleepImmediately. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Invalid_Command)
            {
                throw new NotSupportedException("SleepImmediately. Invalid command. This command is only supported in end devices nodes running ZB firmware.");
            }

            return false;
        }

        #endregion //AT Commands - Sleep Commands

        #region AT Commands - Special Commands

        /// <summary>
        /// Invokes bootloader mode utilizing the serial port for communication.
        /// </summary>
        /// <returns>
        /// true if the operation was successfull
        /// false if the operation failed
        /// </returns>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        private bool InvokeBootloader()
        {
            ATCmdRsp LocalATCmdRsp;

            try
            {
                // This is a private method that sends a fixed parameter and reports only whether
                // the reply status was OK.
                LocalATCmdRsp = ATCommand("%P", (ushort)0x5441);
            }
            catch (TimeoutException e)
            {
                throw new TimeoutException("InvokeBootloader. " + e.Message);
            }
            catch (Exception e)
            {
                throw new Exception("InvokeBootloader. " + e.Message);
            }

            if (LocalATCmdRsp.CmdStatus == StatusRspEnum.Ok)
            {
                return true;
            }

            return false;
        }

        #endregion //AT Commands - Special Commands

        #region RF Data Transmit

        /// <summary>
        /// Sends a serial data frame to the previously designated destination node with standard or explicit 
        /// addressing according to the XBeeDeviceManager.XDMExplicitAddressingEnable variable.
        /// </summary>
        /// <param name="RFData">Data to be sent to a remote node</param>
        /// <returns> 
        /// TransmitStatus.Success
        /// TransmitStatus.MaxNumberOfRetriesReached
        /// TransmitStatus.InvalidDestinationNode
        /// TransmitStatus.ResourceError
        /// TransmitStatus.OperationNotSupportInAPI
        /// TransmitStatus.OperationError
        /// TransmitStatus.SourceAddressOrEndpointNotAllocatedOnTheNetwork
        /// TransmitStatus.TimeoutRequestNotSupported
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public TransmitStatus Transmit(byte[] RFData)
        {
            TransmitStatus LocalTransmitStatus = new TransmitStatus();

            // In transparent mode the bytes are written straight to the port with no framing, and
            // a default TransmitStatus is returned.
            if (OperationMode == OperationModeEnum.Transparent)
            {
                //Command mode
                if (ATCommandMode)
                {
                    ExitCommandMode();
                }

                XBeeSerialPortTx(RFData);

                // Gives the module time to take the raw bytes before the caller can send again.
                Thread.Sleep(200);

                return LocalTransmitStatus;
            }
            else
            {
                // Payloads of up to 72 bytes go out as one frame, with explicit or standard
                // addressing chosen by XDMExplicitAddressingEnable.
                if (RFData.Length <= 72)
                {
                    if (XDMExplicitAddressingEnable)
                    {
                        return APIExplicitTransmit(RFData);
                    }
                    else
                    {
                        return APITransmit(RFData);
                    }                    
                }
                else
                {
                    int Frames;
                    // A single 72-byte buffer is reused for every full frame and overwritten on
                    // each pass.
                    byte[] LocalRFData = new byte[72];

                    // RFData.Length / 72 is integer division done before the cast, so Frames
                    // counts whole 72-byte frames only. For example, 200 bytes gives 2 frames (144
                    // bytes) and a 56-byte tail, which is sent by the block after the loop.
                    Frames = (int)Math.Ceiling((double)(RFData.Length / 72));

                    for (int i = 0; i < Frames; i++)
                    {
                        // Each full frame is a 72-byte slice at offset i * 72.
                        Array.Copy(RFData, i * 72, LocalRFData, 0, 72);
                        
                        if (XDMExplicitAddressingEnable)
                        {
                            LocalTransmitStatus = APIExplicitTransmit(LocalRFData);
                        }
                        else
                        {
                            LocalTransmitStatus = APITransmit(LocalRFData);
                        }
                    }

                    // The remaining bytes, fewer than 72, go in their own frame of exact length.
                    if (RFData.Length > (Frames * 72))
                    {
                        LocalRFData = new byte[RFData.Length - (Frames * 72)];
                        Array.Copy(RFData, Frames * 72, LocalRFData, 0, LocalRFData.Length);
                        
                        if (XDMExplicitAddressingEnable)
                        {
                            LocalTransmitStatus = APIExplicitTransmit(LocalRFData);
                        }
                        else
                        {
                            LocalTransmitStatus = APITransmit(LocalRFData);
                        }
                    }

                    // Only the status of the last frame sent is returned. Statuses of earlier
                    // frames are overwritten in the loop.
                    return LocalTransmitStatus;
                }
            }
        }

        /// <summary>
        /// Sends a serial data frame to the previously designated destination node with standard or explicit 
        /// addressing according to the XBeeDeviceManager.XDMExplicitAddressingEnable variable.
        /// </summary>
        /// <param name="RFData">Data to be sent to a remote node</param>
        /// <returns>
        /// TransmitStatus.Success
        /// TransmitStatus.MaxNumberOfRetriesReached
        /// TransmitStatus.InvalidDestinationNode
        /// TransmitStatus.ResourceError
        /// TransmitStatus.OperationNotSupportInAPI
        /// TransmitStatus.OperationError
        /// TransmitStatus.SourceAddressOrEndpointNotAllocatedOnTheNetwork
        /// TransmitStatus.TimeoutRequestNotSupported
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public TransmitStatus Transmit(string RFData)
        {
            // The string is ASCII-encoded, so each character sends one byte.
            return Transmit(Encoding.ASCII.GetBytes(RFData));
        }

        /// <summary>
        /// Sends a serial data frame to the previously designated destination node with standard or explicit 
        /// addressing according to the XBeeDeviceManager.XDMExplicitAddressingEnable variable.
        /// </summary>
        /// <param name="RFData">Data to be sent to a remote node</param>
        /// <returns>
        /// TransmitStatus.Success
        /// TransmitStatus.MaxNumberOfRetriesReached
        /// TransmitStatus.InvalidDestinationNode
        /// TransmitStatus.ResourceError
        /// TransmitStatus.OperationNotSupportInAPI
        /// TransmitStatus.OperationError
        /// TransmitStatus.SourceAddressOrEndpointNotAllocatedOnTheNetwork
        /// TransmitStatus.TimeoutRequestNotSupported
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public TransmitStatus Transmit(byte RFData)
        {
            // A single byte is wrapped as a one-byte payload and goes through the same path as
            // arrays.
            byte[] LocalRFData = { RFData };

            return Transmit(LocalRFData);
        }

        /// <summary>
        /// Sends a serial data frame to the previously designated destination node with standard or explicit 
        /// addressing according to the XBeeDeviceManager.XDMExplicitAddressingEnable variable.
        /// </summary>
        /// <param name="RFData">Data to be sent to a remote node</param>
        /// <returns>
        /// TransmitStatus.Success
        /// TransmitStatus.MaxNumberOfRetriesReached
        /// TransmitStatus.InvalidDestinationNode
        /// TransmitStatus.ResourceError
        /// TransmitStatus.OperationNotSupportInAPI
        /// TransmitStatus.OperationError
        /// TransmitStatus.SourceAddressOrEndpointNotAllocatedOnTheNetwork
        /// TransmitStatus.TimeoutRequestNotSupported
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public TransmitStatus Transmit(ushort RFData)
        {
            // Wider integers are converted to bytes first and then take the array path, including
            // the 72-byte framing.
            return Transmit(XDMHelperMethods.UshortToByte(RFData));
        }

        /// <summary>
        /// Sends a serial data frame to the previously designated destination node with standard or explicit 
        /// addressing according to the XBeeDeviceManager.XDMExplicitAddressingEnable variable.
        /// </summary>
        /// <param name="RFData">Data to be sent to a remote node</param>
        /// <returns>
        /// TransmitStatus.Success
        /// TransmitStatus.MaxNumberOfRetriesReached
        /// TransmitStatus.InvalidDestinationNode
        /// TransmitStatus.ResourceError
        /// TransmitStatus.OperationNotSupportInAPI
        /// TransmitStatus.OperationError
        /// TransmitStatus.SourceAddressOrEndpointNotAllocatedOnTheNetwork
        /// TransmitStatus.TimeoutRequestNotSupported
        /// </returns>
        /// <exception cref="NotSupportedException">NotSupportedException</exception>
        /// <exception cref="TimeoutException">TimeoutException</exception>
        public TransmitStatus Transmit(ulong RFData)
        {
            return Transmit(XDMHelperMethods.UlongToByte(RFData));
        }

        #endregion //RF Data Transmit

        #region Private Functions

        /// <summary>
        /// Compares for equality two arrays.
        /// </summary>
        /// <param name="Array1">First array</param>
        /// <param name="Array2">Second array</param>
        /// <returns>true if the arrays are equal; otherwise, false</returns>
        private bool Equals(byte[] Array1, byte[] Array2)
        {
            // A null array on either side, or a length mismatch, counts as unequal without
            // comparing elements.
            if ((Array1 == null) || (Array2 == null) || (Array1.Length != Array2.Length))
            {
                return false;
            }

            // Elements are compared by value in order. The first difference returns false.
            for (int i = 0; i < Array1.Length; i++)
            {
                if (!Array1[i].Equals(Array2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses hex digits ending in one trailing byte, which is excluded from parsing. Only
        /// digits and uppercase letters are handled.
        /// </summary>
        private byte[] AsciiToByte(byte[] Ascii)
        {
            byte[] Byte;

            // An odd digit count needs one extra byte for the leading single digit. For example,
            // "ABC" plus the trailing byte gives 2 bytes: 0x0A and 0xBC.
            if (((Ascii.Length - 1) % 2) == 1)
            {
                Byte = new byte[((Ascii.Length - 1) / 2) + 1];
            }
            else
            {
                Byte = new byte[(Ascii.Length - 1) / 2];
            }

            // Walks from the last digit back in pairs, so the final pair fills the highest index
            // and a lone leading digit lands in Byte[0].
            for (int i = Ascii.Length - 2; i >= 0; i -= 2)
            {
                if (i != 0)
                {
                    // Values above 0x40 are taken as 'A' to 'F'. Subtracting 55 maps them to 10 to
                    // 15, so 'A' becomes 10.
                    if (Ascii[i - 1] > 0x40)
                    {
                        //Subtract 55 to convert the uppercase hex letter to an integer.
                        Byte[i / 2] = (byte)((Ascii[i - 1] - 55) << 4);
                    }
                    else
                    {
                        //Subtract 0x30 to convert the ASCII to hex.
                        Byte[i / 2] = (byte)((Ascii[i - 1] - 0x30) << 4);
                    }

                    if (Ascii[i] > 0x40)
                    {
                        //Add the second byte.
                        Byte[i / 2] = (byte)(Byte[i / 2] + (Ascii[i] - 55));
                    }
                    else
                    {
                        //Add the second byte.
                        Byte[i / 2] = (byte)(Byte[i / 2] + (Ascii[i] - 0x30));
                    }
                }
                else
                {
                    // At index 0 there is no preceding digit, so this digit alone becomes the low
                    // nibble of Byte[0].
                    if (Ascii[i] > 0x40)
                    {
                        //Add the second byte.
                        Byte[i / 2] = (byte)(Byte[i / 2] + (Ascii[i] - 55));
                    }
                    else
                    {
                        //Add the second byte.
                        Byte[i / 2] = (byte)(Byte[i / 2] + (Ascii[i] - 0x30));
                    }
                }
            }

            return Byte;
        }

        #endregion //Private Functions

        #endregion //Methods
    }
}
