// Stand-in for X-Plane's UDP interface on 127.0.0.1:49000: answers RREF subscriptions with the
// values it holds, applies DREF writes, logs CMND/DREF/RREF. With the argument "wait" it only runs,
// as the simulator process (FlightSimulator, Prepar3D) that GameStatus looks for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class Program
{
    static readonly Dictionary<string, float> values = new Dictionary<string, float>();
    // subscriber -> index -> dataref name
    static readonly Dictionary<IPEndPoint, SortedDictionary<int, string>> subscriptions = new Dictionary<IPEndPoint, SortedDictionary<int, string>>();
    static DateTime valuesTime;

    static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "wait")
        {
            Thread.Sleep(Timeout.Infinite);
        }
        UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 49000));
        // Replies go out every 100 ms, whatever frequency the RREF request asked for. X-Plane
        // instead sends each subscribed dataref at its requested rate per second.
        new Timer(_ => Reply(udp), null, 0, 100);
        while (true)
        {
            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
            byte[] packet = udp.Receive(ref from);
            if (packet.Length < 5) continue;
            string header = Encoding.ASCII.GetString(packet, 0, 4);
            lock (values)
            {
                if (header == "CMND")
                {
                    // A command is only logged here; X-Plane would run it.
                    Log("CMND " + Text(packet, 5));
                }
                else if (header == "DREF" && packet.Length >= 9)
                {
                    string name = Text(packet, 9);
                    // A written value is only stored, to be echoed to RREF subscribers and
                    // overwritten by the values file when that file changes; X-Plane applies it to
                    // the running simulation.
                    values[name] = BitConverter.ToSingle(packet, 5);
                    Log("DREF " + name + " " + values[name].ToString(CultureInfo.InvariantCulture));
                }
                else if (header == "RREF" && packet.Length >= 13)
                {
                    int frequency = BitConverter.ToInt32(packet, 5), index = BitConverter.ToInt32(packet, 9);
                    string name = Text(packet, 13);
                    if (!subscriptions.TryGetValue(from, out var refs)) subscriptions[from] = refs = new SortedDictionary<int, string>();
                    if (frequency == 0) refs.Remove(index); else refs[index] = name;
                    Log("RREF " + frequency + " " + index + " " + name + " from " + from.Port);
                }
            }
        }
    }

    // Sends each subscriber "RREF," and its (int index, float value) records.
    static void Reply(UdpClient udp)
    {
        lock (values)
        {
            LoadValues();
            foreach (var subscriber in subscriptions)
            {
                var reply = new List<byte>(Encoding.ASCII.GetBytes("RREF,"));
                foreach (var d in subscriber.Value)
                {
                    values.TryGetValue(d.Value, out float value);
                    reply.AddRange(BitConverter.GetBytes(d.Key));
                    reply.AddRange(BitConverter.GetBytes(value));
                }
                try { udp.Send(reply.ToArray(), reply.Count, subscriber.Key); } catch (SocketException) { }
            }
        }
    }

    static string Text(byte[] packet, int start)
    {
        int end = Array.IndexOf(packet, (byte)0, start);
        return Encoding.ASCII.GetString(packet, start, (end < 0 ? packet.Length : end) - start);
    }

    // Reads dataref/path=value lines from XPLANE_STUB_VALUES whenever the file changes.
    static void LoadValues()
    {
        string path = Environment.GetEnvironmentVariable("XPLANE_STUB_VALUES");
        if (string.IsNullOrEmpty(path) || !File.Exists(path) || File.GetLastWriteTimeUtc(path) == valuesTime) return;
        valuesTime = File.GetLastWriteTimeUtc(path);
        foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('=')))
        {
            int eq = line.LastIndexOf('=');
            if (float.TryParse(line.Substring(eq + 1).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
                values[line.Substring(0, eq).Trim()] = v;
        }
    }

    static void Log(string line)
    {
        string path = Environment.GetEnvironmentVariable("XPLANE_STUB_LOG");
        if (!string.IsNullOrEmpty(path)) File.AppendAllText(path, line + Environment.NewLine);
    }
}
