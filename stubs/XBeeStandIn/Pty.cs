// Stand-in for XBee radio hardware, not the real thing: a pseudo-terminal whose slave is linked at a given path.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace XBeeStandIn
{
    /// <summary>
    /// Where a real XBee module reaches its host through a serial port, here the host opens the
    /// pseudo-terminal slave linked at Path, which is set to raw mode. Bytes the host writes reach
    /// the received callback from a background reader thread, and Write sends data back through the
    /// master. Close removes the link at Path.
    /// </summary>
    public class Pty
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc")] static extern int unlink(string path);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int poll(int[] fds, uint nfds, int timeout);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);

        public readonly string Path, SlaveName;
        private readonly int master, slave;   // the slave stays open here so the master never reads a hang-up
        private readonly Action<byte[], int> received;
        private readonly Thread reader;
        private volatile bool running = true;

        public Pty(string path, Action<byte[], int> received)
        {
            Path = path;
            this.received = received;
            master = posix_openpt(2 | 0x100);   // O_RDWR | O_NOCTTY
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new IOException("No pseudo-terminal (errno " + Marshal.GetLastWin32Error() + ").");
            SlaveName = Marshal.PtrToStringAnsi(ptsname(master));
            slave = open(SlaveName, 2 | 0x100);
            byte[] t = new byte[256];
            tcgetattr(slave, t);
            cfmakeraw(t);
            tcsetattr(slave, 0, t);
            unlink(path);
            if (symlink(SlaveName, path) != 0)
                throw new IOException("Cannot link " + path + " (errno " + Marshal.GetLastWin32Error() + ").");
            reader = new Thread(ReadLoop) { IsBackground = true, Name = "pty " + path };
            reader.Start();
        }

        public void Write(byte[] data)
        {
            lock (this)
                for (int done = 0; done < data.Length; )
                {
                    byte[] rest = new byte[data.Length - done];
                    Array.Copy(data, done, rest, 0, rest.Length);
                    int n = (int)write(master, rest, (IntPtr)rest.Length);
                    if (n <= 0)
                        return;
                    done += n;
                }
        }

        public void Close()
        {
            running = false;
            reader.Join();
            unlink(Path);
            close(slave);
            close(master);
        }

        private void ReadLoop()
        {
            byte[] buf = new byte[4096];
            while (running)
            {
                int[] pfd = { master, 1 };   // struct pollfd, events = POLLIN
                if (poll(pfd, 1, 100) <= 0)
                    continue;
                int n = (int)read(master, buf, (IntPtr)buf.Length);
                if (n > 0)
                    received(buf, n);
                else
                    Thread.Sleep(50);
            }
        }
    }
}
