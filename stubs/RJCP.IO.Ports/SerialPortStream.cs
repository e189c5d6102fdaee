// Stand-in for the outside RJCP.IO.Ports library: a Stream over a Linux serial device through libc
// (Mono's System.IO.Ports.SerialPort cannot open pseudo-terminals: its Open always sets DTR/RTS,
// which a pty refuses). RJCP_PORT_MAP (e.g. "COM3=/dev/pts/5;COM4=/dev/pts/6") maps COM names to
// device paths; an unmapped name is opened as given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RJCP.IO.Ports
{
    public enum Parity { None }

    public enum StopBits { One }

    public class SerialDataReceivedEventArgs : EventArgs { }

    public class PortDescription
    {
        public PortDescription(string port) { Port = port; }
        public string Port { get; }
    }

    public class SerialPortStream : Stream
    {
        private readonly string device;
        private readonly int baud;
        private int fd = -1;
        private volatile bool consumed; // bytes were read or discarded since the last DataReceived

        // 8 data bits, no parity and one stop bit are the only settings the enums allow; raw mode sets them.
        public SerialPortStream(string port, int baud, int dataBits, Parity parity, StopBits stopBits)
        {
            this.device = PortMap().TryGetValue(port, out string path) ? path : port;
            this.baud = baud;
        }

        /// <summary>Raised from a polling thread when bytes are buffered and their count changed or some were taken since the last event.</summary>
        public event EventHandler<SerialDataReceivedEventArgs> DataReceived;

        public void Open()
        {
            int f = Check(open(device, 2 | 0x100)); // O_RDWR | O_NOCTTY
            byte[] termios = new byte[256];
            if (tcgetattr(f, termios) != 0 || Set(termios) != 0 || tcsetattr(f, 0, termios) != 0)
            {
                int err = Marshal.GetLastWin32Error();
                close(f);
                throw new IOException(device + ": serial setup failed, errno " + err);
            }
            fd = f;
            new Thread(() =>
            {
                int last = 0;
                while (IsOpen)
                {
                    int n = ioctl(fd, 0x541B, out int count) == 0 ? count : 0; // FIONREAD
                    if (n > 0 && (n != last || consumed))
                    {
                        consumed = false;
                        DataReceived?.Invoke(this, new SerialDataReceivedEventArgs());
                    }
                    last = n;
                    Thread.Sleep(10);
                }
            }) { IsBackground = true }.Start();
        }

        private int Set(byte[] termios)
        {
            cfmakeraw(termios);
            return cfsetspeed(termios, (uint)baud);
        }

        public bool IsOpen => fd >= 0;

        public int BytesToRead
        {
            get { Check(ioctl(fd, 0x541B, out int count)); return count; }
        }

        public void DiscardInBuffer() { Check(tcflush(fd, 0)); consumed = true; }   // TCIFLUSH
        public void DiscardOutBuffer() => Check(tcflush(fd, 1));  // TCOFLUSH

        public void Write(char[] buffer, int offset, int count)
        {
            byte[] data = Encoding.ASCII.GetBytes(buffer, offset, count);
            Write(data, 0, data.Length);
        }

        /// <summary>Mapped COM names whose device exists, plus the ports the system reports.</summary>
        public static IEnumerable<PortDescription> GetPortDescriptions() =>
            PortMap().Where(p => File.Exists(p.Value)).Select(p => p.Key)
                .Concat(System.IO.Ports.SerialPort.GetPortNames())
                .Select(p => new PortDescription(p)).ToArray();

        private static Dictionary<string, string> PortMap() =>
            (Environment.GetEnvironmentVariable("RJCP_PORT_MAP") ?? "")
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(e => e.Split(new[] { '=' }, 2)).Where(e => e.Length == 2)
                .ToDictionary(e => e[0].Trim(), e => e[1].Trim(), StringComparer.OrdinalIgnoreCase);

        public override bool CanRead => IsOpen;
        public override bool CanWrite => IsOpen;
        public override bool CanSeek => false;

        /// <summary>Blocks until at least one byte is there and returns what is buffered, up to count.</summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0) return 0;
            byte[] tmp = new byte[count];
            int n = Check(read(fd, tmp, (IntPtr)count));
            consumed = true;
            Buffer.BlockCopy(tmp, 0, buffer, offset, n);
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] rest = buffer.Skip(offset).Take(count).ToArray();
            while (rest.Length > 0)
                rest = rest.Skip(Check(write(fd, rest, (IntPtr)rest.Length))).ToArray();
        }

        // Stream's own async calls share one lock between reads and writes, so a read waiting for
        // data would hold up every write; here writes go out at once and reads wait on their own.
        public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) =>
            Task.Run(() => Read(buffer, offset, count));

        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            Write(buffer, offset, count);
            return Task.CompletedTask;
        }

        public override void Flush() => Check(tcdrain(fd));
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            int f = Interlocked.Exchange(ref fd, -1);
            if (f >= 0) close(f);
            base.Dispose(disposing);
        }

        // A failed libc call becomes an IOException naming errno.
        private int Check(int result)
        {
            if (result < 0)
                throw new IOException(device + ": errno " + Marshal.GetLastWin32Error());
            return result;
        }

        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern int write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern int ioctl(int fd, int request, out int value);
        [DllImport("libc", SetLastError = true)] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int cfsetspeed(byte[] termios, uint speed);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int tcflush(int fd, int queue);
        [DllImport("libc", SetLastError = true)] private static extern int tcdrain(int fd);
    }
}
