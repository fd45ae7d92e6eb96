/*
 * Wraps a SerialPort to carry XBee traffic in both directions. Outgoing buffers pass through
 * XBeeSerialPortTx, which in escaped API mode rewrites reserved bytes before writing. Incoming
 * bytes arrive through the DataReceived handler, which reassembles them in a shared MemoryStream
 * and raises XBeeFrameReceived once per complete unit. What counts as a unit depends on state: raw
 * chunks while uploading or in transparent mode, delimiter-and-length frames in the API modes, and
 * CR-terminated replies in AT command mode. OpenSerialPort must run before any transmit; it
 * attaches the receive handler, which CloseSerialPort detaches while dropping any partial data.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;

using Fentetor.ZigBee;


namespace Fentetor.ZigBee
{
    /// <summary>
    /// One instance owns one SerialPort, created in the constructor and never replaced, so a port
    /// name or data-bit change needs a new instance.
    /// </summary>
    public class XBeeSerialPort
    {
        /* Enumeration for the serial port baud rates. */
        public enum BaudRateEnum
        {
            /// <summary>
            /// Each member's value is the rate in bits per second, so casting to int gives the
            /// value SerialPort expects directly.
            /// </summary>
            _1200 = 1200,
            _2400 = 2400,
            _4800 = 4800,
            _9600 = 9600,
            _19200 = 19200,
            _38400 = 38400,
            _57600 = 57600,
            _115200 = 115200,
        }


        /* Enumeration for the serial port parities. */
        public enum ParityEnum
        {
            /// <summary>
            /// Values line up with System.IO.Ports.Parity, which lets the constructors and the
            /// Parity setter convert by a plain cast.
            /// </summary>
            None = 0,
            Odd = 1,
            Even = 2,
            Mark = 3,
        }


        /* Enumeration for the operation mode of the XBee module. */
        internal enum OperationModeEnum : byte
        {
            Transparent = 0x00,
            API = 0x01,
            API_With_Escaped = 0x02
        }


        /* Enumaration for handshake. */
        internal enum HandshakeEnum
        {
            /// <summary>
            /// Values line up with System.IO.Ports.Handshake, so the Handshake property converts
            /// both ways by casting.
            /// </summary>
            None = 0,
            XOn_XOff = 1,
            Request_To_Send = 2,
            Request_To_Send_XOn_XOff = 3
        }


        /// <summary>
        /// In escaped API mode, these four bytes are never sent as they are after the first byte of
        /// a frame; each becomes the Escape byte followed by the original XORed with 0x20.
        /// </summary>
        private enum EscapeCharactersEnum : byte
        {
            XOn = 0x11,
            XOff = 0x13,
            Escape = 0x7D,
            FrameDelimiter = 0x7E,
        }

        /* Serial Port CR = Carriage Return. */
        private const byte CR = 0x0D;
        /* Serial Port name to use per XBee module. */
        private string XSPPortName = "COM1";
        /* Serial Port baud rate definition. */
        private BaudRateEnum XSPBaudRate = BaudRateEnum._9600;
        /* PC Serial Port object. Used to open, close, read and write bytes to the port. */
        private SerialPort XSPSerialPort;
        /* Serial port parity. */
        private ParityEnum XSPParity;
        /// <summary>
        /// Data bits and stop bits have no setters, so every port runs at 8 data bits and one stop
        /// bit.
        /// </summary>
        private int XSPDataBits = 8;
        private StopBits XSPStopBits = StopBits.One;
        /// <summary>
        /// Defaults to unescaped API, so received data is framed by delimiter and length unless
        /// OperationMode is changed.
        /// </summary>
        private OperationModeEnum XSPOperationMode = OperationModeEnum.API;
        /* Use for message streaming. */
        private MemoryStream XSPMemoryStream = new MemoryStream(4096);
        /// <summary>
        /// Static, so switching AT command mode on one instance changes how every instance parses
        /// received data.
        /// </summary>
        private static bool XSPATCmdMode = false;
        /// <summary>
        /// While true, both escaping on transmit and all framing on receive are bypassed.
        /// </summary>
        private bool XSPUploading = false;
        /// <summary>
        /// Carries an escape across DataReceived calls: it is set when a chunk ends right after an
        /// Escape byte, so the first byte of the next chunk gets unescaped.
        /// </summary>
        private bool Escape = false;


        /// <summary>
        /// Parity is still the enum default None here, so the port opens at 9600 bps, no parity, 8
        /// data bits, one stop bit.
        /// </summary>
        public XBeeSerialPort(string XBeePortName)
        {
            this.XSPPortName = XBeePortName;
            this.XSPSerialPort = new SerialPort(this.XSPPortName, (int)XSPBaudRate, (Parity)this.XSPParity, this.XSPDataBits, this.XSPStopBits);
        }


        /// <summary>
        /// Same defaults as the one-argument constructor except for the given baud rate.
        /// </summary>
        public XBeeSerialPort(string XBeePortName, BaudRateEnum XBeeBaudRate)
        {
            this.XSPPortName = XBeePortName;
            this.XSPBaudRate = XBeeBaudRate;
            this.XSPSerialPort = new SerialPort(this.XSPPortName, (int)XSPBaudRate, (Parity)this.XSPParity, this.XSPDataBits, this.XSPStopBits);

        }


        /// <summary>
        /// The parity is cast straight to System.IO.Ports.Parity; no range check is done here,
        /// unlike the Parity setter.
        /// </summary>
        public XBeeSerialPort(string XBeePortName, BaudRateEnum XBeeBaudRate, ParityEnum XBeeParity)
        {
            this.XSPPortName = XBeePortName;
            this.XSPBaudRate = XBeeBaudRate;
            this.XSPParity = XBeeParity;
            this.XSPSerialPort = new SerialPort(this.XSPPortName, (int)XSPBaudRate, (Parity)this.XSPParity, this.XSPDataBits, this.XSPStopBits);
        }


        /************************************************************************/
        /************************* Public Properties ****************************/
        /************************************************************************/


        internal BaudRateEnum BaudRate
        {
            set
            {
                // Enum.IsDefined rejects casts of arbitrary integers such as (BaudRateEnum)300,
                // which the type system alone would allow.
                if (!Enum.IsDefined(typeof(BaudRateEnum), value))
                    throw new ArgumentOutOfRangeException("BaudRate", "Baud Rate is out of legal range.");
                this.XSPBaudRate = value;
                // Pushes the rate to the SerialPort immediately, so the change takes effect
                // whether or not the port is open.
                this.XSPSerialPort.BaudRate = (int)this.XSPBaudRate;
            }
            get { return this.XSPBaudRate; }
        }


        internal ParityEnum Parity
        {
            set
            {
                if (!Enum.IsDefined(typeof(ParityEnum), value))
                    throw new ArgumentOutOfRangeException("Parity", "Parity is out of legal range.");
                this.XSPParity = value;
                // Same pattern as BaudRate: validate, store locally, then apply to the live port.
                this.XSPSerialPort.Parity = (System.IO.Ports.Parity)this.XSPParity;
            }
            get { return this.XSPParity; }
        }

        internal HandshakeEnum Handshake
        {
            set
            {
                if (!Enum.IsDefined(typeof(HandshakeEnum), value))
                    throw new ArgumentOutOfRangeException("Handshake", "Handshake is out of legal range.");

                // No local copy is kept; the SerialPort itself holds the handshake, so this value
                // is replaced when OpenSerialPort sets RequestToSend.
                this.XSPSerialPort.Handshake = (System.IO.Ports.Handshake)value;
            }

            // Reads the handshake back from the SerialPort, so it shows the setting in effect.
            get { return (HandshakeEnum)this.XSPSerialPort.Handshake; }
        }


        internal OperationModeEnum OperationMode
        {
            set
            {
                if (!Enum.IsDefined(typeof(OperationModeEnum), value))
                    throw new ArgumentOutOfRangeException("Operation Mode", "Operation Mode is out of legal range.");
                // Only the stored mode changes; the next transmit and the next received chunk use
                // it, while bytes already held in the memory stream stay as they are.
                this.XSPOperationMode = value;
            }

            get { return this.XSPOperationMode; }
        }


        internal static bool ATCommandMode
        {
            set
            {
                XSPATCmdMode = value;
            }

            get
            {
                return XSPATCmdMode;
            }
        }


        /// <summary>
        /// Write-only; transmit checks it before escaping, and receive checks it before any
        /// framing.
        /// </summary>
        internal bool Uploading
        {
            set
            {
                XSPUploading = value;
            }
        }


        /************************************************************************/
        /********************** End of Public Properties ************************/
        /************************************************************************/

        /************************************************************************/
        /************************** Public Functions ****************************/
        /************************************************************************/

        /*
         * Used to open the serial port the xbee module is connected to.
         */
        public void OpenSerialPort()
        {
            // Opening an already-open port throws instead of being ignored, so callers must track
            // the state or catch the exception.
            if (!this.XSPSerialPort.IsOpen)
            {
                this.XSPSerialPort.ReadTimeout = 2000;
                this.XSPSerialPort.WriteTimeout = 2000;
                // Always overrides any earlier Handshake setting with RTS flow control.
                this.XSPSerialPort.Handshake = System.IO.Ports.Handshake.RequestToSend;
                this.XSPSerialPort.Open();
                // Discards whatever the driver buffered before the open, so framing starts from
                // fresh bytes.
                this.XSPSerialPort.DiscardInBuffer();
                this.XSPSerialPort.DiscardOutBuffer();
                // The handler is attached only after opening and discarding, so it never sees
                // those discarded bytes.
                this.XSPSerialPort.DataReceived += new SerialDataReceivedEventHandler(XBeeSerialPortRx);
                // The open event fires synchronously on the caller's thread, after the port is
                // ready to use.
                if (m_XBeeSerialPortOpen != null)
                    m_XBeeSerialPortOpen(this);
            }
            else
                throw new InvalidOperationException("The specified serial port is open.");
        }


        /* Used to close the serial port used by the xbee module. */
        public void CloseSerialPort()
        {
            // Unlike opening, closing a port that is not open is a silent no-op.
            if (this.XSPSerialPort != null && this.XSPSerialPort.IsOpen)
            {
                // Removing a new delegate instance works because delegate equality compares target
                // and method, so this matches the one added in OpenSerialPort.
                this.XSPSerialPort.DataReceived -= new SerialDataReceivedEventHandler(XBeeSerialPortRx);
                this.XSPSerialPort.Close();
                // Throws away any partly received frame, so a reopened port does not mix old bytes
                // with new ones.
                this.XSPMemoryStream = new MemoryStream(4096);
            }
        }


        /************************* End of Public Functions ***********************/

        /************************************************************************/
        /*********************** Internal Functions *****************************/
        /************************************************************************/


        /* Function is called when trying to transmit a serial data buffer. */
        internal void XBeeSerialPortTx(byte[] OutBuffer)
        {
            /* Prepare data payload in API mode with escape characters?. */
            if(XSPOperationMode == OperationModeEnum.API_With_Escaped && !XSPUploading) {
                // Escaping can only grow the buffer, so it is built in a fresh stream rather than
                // in place.
                MemoryStream MS = new MemoryStream();
                MS.WriteByte((byte)EscapeCharactersEnum.FrameDelimiter);

                // Starts at index 1: the caller's first byte is dropped and a FrameDelimiter is
                // written in its place, so it is never escaped. For example, {7E 00 02 11 7D}
                // becomes {7E 00 02 7D 31 7D 5D}.
                for (int i = 1; i < OutBuffer.Length; i++)
                {
                    if (OutBuffer[i] == (byte)EscapeCharactersEnum.XOn || 
                        OutBuffer[i] == (byte)EscapeCharactersEnum.XOff ||
                        OutBuffer[i] == (byte)EscapeCharactersEnum.Escape ||
                        OutBuffer[i] == (byte)EscapeCharactersEnum.FrameDelimiter )
                    {
                        MS.WriteByte((byte)EscapeCharactersEnum.Escape);
                        MS.WriteByte((byte)(0x20 ^ OutBuffer[i]));
                    }
                    else
                        MS.WriteByte(OutBuffer[i]);
                }

                OutBuffer = MS.ToArray();
            }

            // Writes the whole buffer in one call; with the 2000 ms write timeout set on open, a
            // stalled port raises a TimeoutException here.
            this.XSPSerialPort.Write(OutBuffer, 0, OutBuffer.Length);
        }


        /************************************************************************/
        /**************************** Event Handlers ****************************/
        /************************************************************************/


        private void XBeeSerialPortRx(Object sender, SerialDataReceivedEventArgs e)
        {
            // With no subscriber, the handler reads nothing and the bytes stay in the driver
            // buffer until a later event finds a subscriber.
            if (m_XBeeFrameReceived != null)
            {
                // DataReceived runs on a SerialPort worker thread, so every frame event below is
                // raised on that thread.
                int lCount = this.XSPSerialPort.BytesToRead;
                byte[] lBuffer = new byte[lCount];
                this.XSPSerialPort.Read(lBuffer, 0, lCount);

                // During an upload, each chunk is handed on exactly as read, with no buffering or
                // framing.
                if (XSPUploading)
                {
                    m_XBeeFrameReceived(this, lBuffer);
                    return;
                }

                // Both API modes share the frame extraction below; they differ only in whether
                // bytes are unescaped on the way into the memory stream.
                if (XSPOperationMode == OperationModeEnum.API || XSPOperationMode == OperationModeEnum.API_With_Escaped)
                {
                    if (XSPOperationMode == OperationModeEnum.API_With_Escaped)
                    {
                        for (int i = 0; i < lCount; i++)
                        {
                            if (this.Escape)
                            {
                                this.Escape = false;
                                XSPMemoryStream.WriteByte((byte)(0x20 ^ lBuffer[i]));
                            }
                            else if (lBuffer[i] == (byte)EscapeCharactersEnum.Escape)
                            {
                                // Skips the Escape byte and XORs the next one with 0x20, so 7D 5E
                                // becomes 7E.
                                i++;
                                if (i >= lBuffer.Length)
                                {
                                    // The Escape byte was the last in this chunk, so the flag
                                    // makes the next chunk's first byte get unescaped.
                                    this.Escape = true;
                                    continue;
                                }
                                XSPMemoryStream.WriteByte((byte)(0x20 ^ lBuffer[i]));
                            }
                            else
                                XSPMemoryStream.WriteByte(lBuffer[i]);
                        }
                    }
                    else 
                        XSPMemoryStream.Write(lBuffer, 0, lCount);

                    // Needs more than 3 bytes, meaning the delimiter and both length bytes, before
                    // the frame length can be read.
                    while (XSPMemoryStream.Length > 3) 
                    {
                        lBuffer = XSPMemoryStream.ToArray();
                        // The stream is emptied first, and only the unconsumed bytes are written
                        // back, so each pass sees just what is left.
                        XSPMemoryStream.SetLength(0);

                        if (lBuffer[0] == (byte)EscapeCharactersEnum.FrameDelimiter)
                        {
                            // The length is big-endian and counts only the frame data; the full
                            // frame adds 3 header bytes and 1 checksum byte. For example, 00 05
                            // gives 5, so 9 bytes are needed.
                            ushort lLength = (ushort)(lBuffer[1] * 256 + lBuffer[2]);
                            // Too few bytes: everything is put back and the loop waits for the
                            // next DataReceived call.
                            if (lBuffer.Length < (3 + lLength + 1))
                            {
                                XSPMemoryStream.Write(lBuffer, 0, lBuffer.Length);
                                break;
                            }
                            else if (lBuffer.Length == (3 + lLength + 1))
                            {
                                // Each delivery is preceded by a fixed 10 ms pause on the receive
                                // thread.
                                Thread.Sleep(10);
                                m_XBeeFrameReceived(this, lBuffer);
                            }
                            else
                            {
                                // More than one frame is buffered: the first 4 + length bytes are
                                // delivered and the rest go back for the next pass of the loop.
                                byte[] lTempBuffer = new byte[3 + lLength + 1];
                                Array.Copy(lBuffer, lTempBuffer, (3 + lLength + 1));
                                XSPMemoryStream.Write(lBuffer, (3 + lLength + 1), lBuffer.Length - (3 + lLength + 1));
                                Thread.Sleep(10);
                                m_XBeeFrameReceived(this, lTempBuffer);
                            }
                        }
                        else
                        {
                            // Without a leading delimiter, the bytes before the next 0x7E are
                            // dropped so the loop can resync on it.
                            int i = 0;
                            foreach (byte lByte in lBuffer)
                            {
                                if (lByte == (byte)EscapeCharactersEnum.FrameDelimiter)
                                    break;
                                i++;
                            }

                            // No delimiter anywhere: the whole buffer is discarded, since the
                            // stream was already cleared.
                            if(i >= lBuffer.Length)
                                break;

                            XSPMemoryStream.Write(lBuffer, i, lBuffer.Length - i);
                        }
                    }
                }
                else if (XSPATCmdMode)
                {
                    // In AT command mode, replies are lines ending in CR, which is the byte 0x0D.
                    XSPMemoryStream.Write(lBuffer, 0, lCount);

                    int i = 0;
                    while (true)
                    {
                        if (XSPMemoryStream.Length <= 0)
                            return;

                        lBuffer = XSPMemoryStream.ToArray();
                        XSPMemoryStream.SetLength(0);

                        // Starts at 1 so that i ends as the length up to and including the first
                        // CR: for "OK\r", i is 3. Without a CR, i ends at Length + 1.
                        i = 1;
                        foreach (byte lByte in lBuffer)
                        {
                            if (lByte == CR)
                                break;
                            i++;
                        }

                        // Leaves the loop when the CR is the last byte (i == Length) or there is
                        // no CR at all (i == Length + 1); the check after the loop tells these
                        // apart.
                        if(i >= lBuffer.Length)
                            break;

                        // A CR before the end: that line, CR included, is delivered and the rest
                        // is put back. For example, "OK\rA" sends "OK\r" and keeps "A".
                        byte[] lTempBuffer = new byte[i];
                        Array.Copy(lBuffer, lTempBuffer, lTempBuffer.Length);
                        Thread.Sleep(10);
                        m_XBeeFrameReceived(this, lTempBuffer);
                        XSPMemoryStream.Write(lBuffer, i, lBuffer.Length - i);
                    }

                    // A buffer ending in CR is delivered whole; otherwise the partial line is
                    // stored to wait for more bytes.
                    if (i == lBuffer.Length && (lBuffer[i - 1] == CR))
                    {
                        Thread.Sleep(10);
                        m_XBeeFrameReceived(this, lBuffer);
                    }
                    else
                        XSPMemoryStream.Write(lBuffer, 0, lBuffer.Length);
                }
                else
                {
                    // Transparent mode outside AT command mode passes each chunk through without
                    // framing.
                    Thread.Sleep(10);
                    m_XBeeFrameReceived(this, lBuffer);
                }
            }
        }


        /************************************************************************/
        /*********************** Internal Events ********************************/
        /************************************************************************/


        /* Declaration of the event handler for frames received per the XBee module. */
        internal delegate void XBeeFrameReceivedEventHandler(XBeeSerialPort sender, byte[] XBeeSerialData);
        /// <summary>
        /// The backing delegate is private so only this class can raise it; the explicit accessors
        /// expose just subscribe and unsubscribe.
        /// </summary>
        private event XBeeFrameReceivedEventHandler m_XBeeFrameReceived;
        /// <summary>
        /// Handlers receive complete frames, CR-terminated lines or raw chunks, depending on the
        /// mode in effect when the bytes arrived.
        /// </summary>
        internal event XBeeFrameReceivedEventHandler XBeeFrameReceived
        {
            add
            {
                m_XBeeFrameReceived += value;
            }

            remove
            {
                m_XBeeFrameReceived -= value;
            }
        }

        /* Declaration of the event handler for when a serial port of an XBee module has open. */
        internal delegate void XBeeSerialPortOpenEventHandler(XBeeSerialPort sender);
        /// <summary>
        /// Raised from OpenSerialPort only when the port actually opens, never when opening throws.
        /// </summary>
        private event XBeeSerialPortOpenEventHandler m_XBeeSerialPortOpen;
        internal event XBeeSerialPortOpenEventHandler XBeeSerialPortOpen
        {
            add
            {
                m_XBeeSerialPortOpen += value;
            }
            remove
            {
                m_XBeeSerialPortOpen -= value;
            }
        }
    }
}
