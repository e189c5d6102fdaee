// Stand-in for the USB HID devices the hub finds through HidSharp (no kernel HID device can be made
// here): HidDevice/HidStream subclasses with the vendor ID, product IDs and report lengths the hub's
// device classes expect, and a DeviceList that holds the plugged ones.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using HidSharp;

namespace HidDevices
{
    /// <summary>One kind of device: product ID, report lengths, product name, and whether it has the two
    /// interfaces (mi_00 for the backlight, mi_01 for the direct-mode reports) of a G1000 direct unit.</summary>
    public class DeviceKind
    {
        public string Name, ProductName;
        public int ProductId, InputLength, OutputLength;
        public bool TwoInterfaces;

        DeviceKind(string name, int pid, int input, int output, string product, bool two = false)
        {
            Name = name; ProductId = pid; InputLength = input; OutputLength = output; ProductName = product; TwoInterfaces = two;
        }

        public static readonly DeviceKind[] All =
        {
            new DeviceKind("yoko", 0x0A89, 8, 0, "Yoko"),
            new DeviceKind("yoko-plus", 0x0DA0, 8, 0, "Yoko Plus"),
            new DeviceKind("yoko-plus2", 0x119F, 8, 0, "Yoko Plus 2"),
            new DeviceKind("yoko-neo", 0x1111, 12, 0, "Yoko Neo"),
            new DeviceKind("ruddo", 0x0A8C, 8, 0, "Ruddo"),
            new DeviceKind("ruddo-plus", 0x0DA3, 8, 0, "Ruddo Plus"),
            new DeviceKind("ruddo-plus2", 0x1244, 8, 0, "Ruddo Plus 2"),
            new DeviceKind("tq3", 0x0A8A, 8, 0, "TQ3"),
            new DeviceKind("tq3-plus", 0x0DA1, 8, 0, "TQ3 Plus"),
            new DeviceKind("tq3-plus2", 0x1247, 8, 0, "TQ3 Plus 2"),
            new DeviceKind("tq6", 0x0A8B, 13, 0, "TQ6"),
            new DeviceKind("tq6-plus", 0x0DA2, 13, 0, "TQ6 Plus"),
            new DeviceKind("tq6-plus2", 0x1246, 13, 0, "TQ6 Plus 2"),
            new DeviceKind("tqneo", 0x10AC, 14, 0, "TQ Neo"),
            new DeviceKind("vernio", 0x0DA4, 8, 0, "Vernio"),
            new DeviceKind("vernio2", 0x1245, 8, 0, "Vernio 2"),
            new DeviceKind("tqtrims", 0x1110, 8, 8, "TQ Trims"),
            new DeviceKind("composs", 0x0DA8, 8, 8, "Composs"),
            new DeviceKind("g1000-audio", 0x0DA7, 8, 6, "G1000 Audio Panel"),
            new DeviceKind("g1000-pfd", 0x0DA5, 20, 6, "G1000 PFD DIRECT", true),
            new DeviceKind("g1000-pfd2", 0x0DA9, 20, 6, "G1000 PFD2 DIRECT", true),
            new DeviceKind("g1000-mfd", 0x0DA6, 20, 6, "G1000 MFD DIRECT", true),
            new DeviceKind("g1000-pfd-hid", 0x0EF2, 20, 6, "G1000 PFD"),
            new DeviceKind("g1000-mfd-hid", 0x0EF3, 20, 6, "G1000 MFD"),
        };

        public static DeviceKind Get(string name) => All.FirstOrDefault(k => k.Name == name) ?? throw new ArgumentException("unknown device kind " + name);
    }

    /// <summary>One plugged interface. Every stream opened on it receives each input report; the report
    /// it last received is handed to a new stream first, as the device's current state.</summary>
    public class StandInHidDevice : HidDevice
    {
        public const int VendorId = 0x16D0;
        public readonly DeviceKind Kind;
        public readonly string Name;
        readonly string path;
        readonly List<StandInHidStream> streams = new List<StandInHidStream>();
        byte[] state;
        bool unplugged;

        /// <summary>Called with (interface name, bytes) for every output report the hub writes.</summary>
        public static Action<string, byte[]> OnOutputReport = (name, report) => { };

        public StandInHidDevice(DeviceKind kind, string name, string iface = null)
        {
            Kind = kind;
            Name = iface == null ? name : name + "/" + iface;
            path = $"standin:{name}#vid_{VendorId:x4}&pid_{kind.ProductId:x4}" + (iface == null ? "" : "&" + iface);
        }

        /// <summary>Sends an input report (padded or cut to the input length) to every open stream.</summary>
        public void Report(byte[] bytes)
        {
            var report = new byte[Kind.InputLength];
            Array.Copy(bytes, report, Math.Min(bytes.Length, report.Length));
            StandInHidStream[] open;
            lock (streams) { state = report; open = streams.ToArray(); }
            foreach (var s in open) s.Deliver(report);
        }

        /// <summary>Ends every open stream: pending and later reads fail as on a real unplug.</summary>
        public void Unplug()
        {
            StandInHidStream[] open;
            lock (streams) { unplugged = true; open = streams.ToArray(); }
            foreach (var s in open) s.Close();
        }

        internal void Detach(StandInHidStream s) { lock (streams) streams.Remove(s); }

        /// <summary>True when every open stream has taken all reports and waits for the next one.</summary>
        public bool AllRead { get { lock (streams) return streams.All(s => s.Waiting); } }

        protected override DeviceStream OpenDeviceDirectly(OpenConfiguration openConfig)
        {
            var s = new StandInHidStream(this);
            lock (streams)
            {
                if (unplugged) throw new IOException("device unplugged");
                streams.Add(s);
                if (state != null) s.Deliver(state);
            }
            return s;
        }

        protected override DeviceStream OpenDeviceAndRestrictAccess(OpenConfiguration openConfig) => OpenDeviceDirectly(openConfig);
        public override string DevicePath => path;
        public override string GetFileSystemName() => path;
        public override string GetProductName(GetStringFlags flags) => Kind.ProductName;
        public override string GetManufacturer(GetStringFlags flags) => "Stand-in";
        public override string GetSerialNumber(GetStringFlags flags) => Name;
        public override int GetMaxInputReportLength() => Kind.InputLength;
        public override int GetMaxOutputReportLength() => Kind.OutputLength;
        public override int GetMaxFeatureReportLength() => 0;
        public override int ProductID => Kind.ProductId;
        public override int VendorID => VendorId;
        public override int ReleaseNumberBcd => 0x0100;
    }

    /// <summary>Reads complete when a report arrives, without holding a thread while they wait: the read
    /// callback runs on the thread that delivers the report (or inside BeginRead when one is queued).</summary>
    public class StandInHidStream : HidStream
    {
        readonly StandInHidDevice device;
        readonly Queue<byte[]> reports = new Queue<byte[]>();
        PendingRead pending;
        bool closed;

        internal StandInHidStream(StandInHidDevice device) : base(device) { this.device = device; }

        internal bool Waiting { get { lock (reports) return pending != null; } }

        internal void Deliver(byte[] report)
        {
            PendingRead p;
            lock (reports)
            {
                if (closed) return;
                if (pending == null) { reports.Enqueue(report); return; }
                p = pending; pending = null;
            }
            p.Complete(report, null);
        }

        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            var p = new PendingRead(buffer, offset, count, callback, state);
            byte[] report = null;
            lock (reports)
            {
                if (!closed && reports.Count == 0) { pending = p; return p; }
                if (!closed) report = reports.Dequeue();
            }
            p.Complete(report, report == null ? new IOException("device unplugged") : null);
            return p;
        }

        public override int EndRead(IAsyncResult asyncResult)
        {
            var p = (PendingRead)asyncResult;
            p.AsyncWaitHandle.WaitOne();
            if (p.Error != null) throw p.Error;
            return p.Length;
        }

        public override int Read(byte[] buffer, int offset, int count) => EndRead(BeginRead(buffer, offset, count, null, null));

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (closed) throw new IOException("device unplugged");
            var report = new byte[count];
            Array.Copy(buffer, offset, report, 0, count);
            StandInHidDevice.OnOutputReport(device.Name, report);
        }

        protected override void Dispose(bool disposing)
        {
            PendingRead p;
            lock (reports) { closed = true; p = pending; pending = null; }
            p?.Complete(null, new IOException("device unplugged"));
            device.Detach(this);
            base.Dispose(disposing);
        }

        public override void GetFeature(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override void SetFeature(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override int ReadTimeout { get; set; }
        public override int WriteTimeout { get; set; }

        class PendingRead : IAsyncResult
        {
            readonly byte[] buffer;
            readonly int offset, count;
            readonly AsyncCallback callback;
            readonly ManualResetEvent done = new ManualResetEvent(false);
            public int Length;
            public Exception Error;

            public PendingRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
            {
                this.buffer = buffer; this.offset = offset; this.count = count; this.callback = callback; AsyncState = state;
            }

            public void Complete(byte[] report, Exception error)
            {
                if (report != null) { Length = Math.Min(report.Length, count); Array.Copy(report, 0, buffer, offset, Length); }
                Error = error;
                IsCompleted = true;
                done.Set();
                callback?.Invoke(this);
            }

            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle => done;
            public bool CompletedSynchronously => false;
            public bool IsCompleted { get; private set; }
        }
    }

    /// <summary>The devices plugged so far; Install makes it HidSharp's DeviceList.Local.</summary>
    public class StandInDeviceList : DeviceList
    {
        readonly Dictionary<string, StandInHidDevice[]> plugged = new Dictionary<string, StandInHidDevice[]>();

        /// <summary>Local has only a private setter in HidSharp 2.6.4; it is set through reflection.</summary>
        public void Install() => typeof(DeviceList).GetProperty("Local").SetValue(null, this);

        /// <summary>Plugs a device under a name of its own; a G1000 direct unit brings its two interfaces.</summary>
        public StandInHidDevice[] Plug(string name, string kind, bool raise = true)
        {
            var k = DeviceKind.Get(kind);
            var devices = k.TwoInterfaces
                ? new[] { new StandInHidDevice(k, name, "mi_00"), new StandInHidDevice(k, name, "mi_01") }
                : new[] { new StandInHidDevice(k, name) };
            lock (plugged) plugged[name] = devices;
            if (raise) RaiseChanged();
            return devices;
        }

        public void Unplug(string name, bool raise = true)
        {
            StandInHidDevice[] devices;
            lock (plugged) { devices = plugged[name]; plugged.Remove(name); }
            foreach (var d in devices) d.Unplug();
            if (raise) RaiseChanged();
        }

        /// <summary>Input reports go to the interface the hub reads: mi_01 of a two-interface unit.</summary>
        public void Report(string name, byte[] bytes)
        {
            lock (plugged) plugged[name].Last().Report(bytes);
        }

        public override IEnumerable<Device> GetAllDevices()
        {
            lock (plugged) return plugged.Values.SelectMany(d => d).ToArray();
        }

        public override bool AreDriversBeingInstalled => false;
    }
}
