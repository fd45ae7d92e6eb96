// Stand-in for System.IO.Ports.SerialPort under Mono on Linux, not the real class: Mono's one cannot open a
// pseudo-terminal and never raises DataReceived. Compiled into Fentetor.ZigBee only when not building on Windows;
// it has only the members XBeeSerialPort calls. The port name is a device path (e.g. /dev/ttyUSB0 or /tmp/xbee0).
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.IO.Ports
{
    /// <summary>
    /// Opens the device path through libc in raw mode; a background poll thread fills a locked byte
    /// queue that Read drains, then raises DataReceived.
    /// </summary>
    internal class SerialPort
    {
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int poll(int[] fds, uint nfds, int timeout);
        [DllImport("libc")] static extern int tcflush(int fd, int queue);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int cfsetspeed(byte[] termios, uint speed);

        private readonly string portName;
        private int baudRate;
        private Parity parity;
        private int fd = -1;
        private Thread reader;
        private readonly Queue<byte> received = new Queue<byte>();

        /// <summary>
        /// dataBits and stopBits are ignored, unlike the public class; Apply always sets raw 8-bit
        /// mode.
        /// </summary>
        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            this.portName = portName;
            this.baudRate = baudRate;
            this.parity = parity;
        }

        public int BaudRate { get { return baudRate; } set { baudRate = value; Apply(); } }
        public Parity Parity { get { return parity; } set { parity = value; Apply(); } }
        /// <summary>
        /// Handshake and WriteTimeout are only stored here, unlike the public class, which applies
        /// them.
        /// </summary>
        public Handshake Handshake { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        public bool IsOpen { get { return fd >= 0; } }
        public event SerialDataReceivedEventHandler DataReceived;

        /// <summary>
        /// Opening an open port is not refused, unlike the public class, which throws
        /// InvalidOperationException.
        /// </summary>
        public void Open()
        {
            int f = open(portName, 2 | 0x100);   // O_RDWR | O_NOCTTY
            if (f < 0)
                throw new IOException("Cannot open " + portName + " (errno " + Marshal.GetLastWin32Error() + ").");
            fd = f;
            Apply();
            reader = new Thread(ReadLoop) { IsBackground = true, Name = "SerialPort " + portName };
            reader.Start();
        }

        public void Close()
        {
            int f = fd;
            fd = -1;
            if (reader != null && reader != Thread.CurrentThread)
                reader.Join();
            if (f >= 0)
                close(f);
        }

        public void DiscardInBuffer()
        {
            tcflush(fd, 0);   // TCIFLUSH
            lock (received) received.Clear();
        }

        public void DiscardOutBuffer()
        {
            tcflush(fd, 1);   // TCOFLUSH
        }

        public int BytesToRead { get { lock (received) return received.Count; } }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (received)
            {
                if (received.Count == 0 && !Monitor.Wait(received, ReadTimeout))
                    throw new TimeoutException();
                int n = 0;
                while (n < count && received.Count > 0)
                    buffer[offset + n++] = received.Dequeue();
                return n;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            for (int done = 0; done < count; )
            {
                byte[] rest = new byte[count - done];
                Array.Copy(buffer, offset + done, rest, 0, rest.Length);
                int n = (int)write(fd, rest, (IntPtr)rest.Length);
                if (n < 0)
                    throw new IOException("Write to " + portName + " failed (errno " + Marshal.GetLastWin32Error() + ").");
                done += n;
            }
        }

        /* Raw 8-bit mode with the current speed and parity (Linux termios: c_cflag at offset 8). */
        private void Apply()
        {
            if (fd < 0)
                return;
            byte[] t = new byte[256];
            tcgetattr(fd, t);
            cfmakeraw(t);
            uint cflag = BitConverter.ToUInt32(t, 8) & ~(0x100u | 0x200u | 0x40000000u);   // PARENB, PARODD, CMSPAR
            if (parity != Parity.None)
                cflag |= 0x100u | (parity == Parity.Odd || parity == Parity.Mark ? 0x200u : 0) | (parity >= Parity.Mark ? 0x40000000u : 0);
            Array.Copy(BitConverter.GetBytes(cflag), 0, t, 8, 4);
            int[] rates = { 1200, 9, 2400, 11, 4800, 12, 9600, 13, 19200, 14, 38400, 15, 57600, 0x1001, 115200, 0x1002 };
            for (int i = 0; i < rates.Length; i += 2)
                if (rates[i] == baudRate)
                    cfsetspeed(t, (uint)rates[i + 1]);
            tcsetattr(fd, 0, t);   // TCSANOW
        }

        private void ReadLoop()
        {
            byte[] buf = new byte[4096];
            while (fd >= 0)
            {
                int[] pfd = { fd, 1 };   // struct pollfd { fd; events = POLLIN; revents }
                if (poll(pfd, 1, 100) <= 0)
                    continue;
                int n = (int)read(fd, buf, (IntPtr)buf.Length);
                if (n <= 0)
                {
                    Thread.Sleep(100);   // hang-up: nothing to read until the other side comes back
                    continue;
                }
                lock (received)
                {
                    for (int i = 0; i < n; i++)
                        received.Enqueue(buf[i]);
                    Monitor.PulseAll(received);
                }
                SerialDataReceivedEventHandler handler = DataReceived;
                // Handlers get null event args here, unlike the public class, which passes
                // SerialDataReceivedEventArgs.
                if (handler != null)
                    handler(this, null);
            }
        }
    }
}
