// Stand-in for the managed SimConnect client of MSFS 2020 (Microsoft.FlightSimulator.SimConnect) and,
// built with P3D, of Prepar3D (LockheedMartin.Prepar3D.SimConnect): a plain in-process simulator.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

#if P3D
namespace LockheedMartin.Prepar3D.SimConnect
#else
namespace Microsoft.FlightSimulator.SimConnect
#endif
{
    public enum SIMCONNECT_DATATYPE { INT32, FLOAT64, STRING256 }
    public enum SIMCONNECT_EVENT_FLAG { GROUPID_IS_PRIORITY }
    public enum SIMCONNECT_DATA_SET_FLAG { DEFAULT }
    public enum SIMCONNECT_SIMOBJECT_TYPE { USER }

    public class SIMCONNECT_RECV { }
    public class SIMCONNECT_RECV_OPEN : SIMCONNECT_RECV { }
    public class SIMCONNECT_RECV_EXCEPTION : SIMCONNECT_RECV { }
    public class SIMCONNECT_RECV_SIMOBJECT_DATA : SIMCONNECT_RECV
    {
        public uint dwRequestID;
        public object[] dwData;
    }
    public class SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE : SIMCONNECT_RECV_SIMOBJECT_DATA { }

    public class SimConnect : IDisposable
    {
#if P3D
        const string SimProcess = "Prepar3D", Setting = "P3D_SIMCONNECT_STUB_";
#else
        const string SimProcess = "FlightSimulator", Setting = "SIMCONNECT_STUB_";
#endif
        public const uint SIMCONNECT_OBJECT_ID_USER = 0;
        public const uint SIMCONNECT_UNUSED = 0xFFFFFFFF;
        public const uint SIMCONNECT_GROUP_PRIORITY_HIGHEST = 1;

        public delegate void RecvOpenEventHandler(SimConnect sender, SIMCONNECT_RECV_OPEN data);
        public delegate void RecvQuitEventHandler(SimConnect sender, SIMCONNECT_RECV data);
        public delegate void RecvExceptionEventHandler(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data);
        public delegate void RecvSimobjectDataEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data);
        public delegate void RecvSimobjectDataBytypeEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data);
        public event RecvOpenEventHandler OnRecvOpen;
        public event RecvQuitEventHandler OnRecvQuit;
        public event RecvExceptionEventHandler OnRecvException;
        public event RecvSimobjectDataEventHandler OnRecvSimobjectData;
        public event RecvSimobjectDataBytypeEventHandler OnRecvSimobjectDataBytype;

        // The simulator's variables (by datum name) outlive a client connection.
        static readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static DateTime valuesTime;
        static readonly object logLock = new object();

        readonly IntPtr hWnd;
        readonly uint userEvent;
        readonly SynchronizationContext context;
        readonly System.Threading.Timer quitTimer;
        readonly Queue<KeyValuePair<string, Action>> messages = new Queue<KeyValuePair<string, Action>>();
        readonly Dictionary<Enum, List<string>> definitions = new Dictionary<Enum, List<string>>();
        readonly Dictionary<Enum, Type> structs = new Dictionary<Enum, Type>();
        readonly Dictionary<Enum, string> eventNames = new Dictionary<Enum, string>();
        bool quit, disposed;

        public SimConnect(string name, IntPtr hWnd, uint userEventWin32, WaitHandle hEvent, uint configIndex)
        {
            if (!SimRunning())
            {
                Log("OPEN " + name + " refused: no " + SimProcess + " process");
                throw new COMException("No " + SimProcess + " process runs", unchecked((int)0x80004005));
            }
            this.hWnd = hWnd;
            userEvent = userEventWin32;
            context = SynchronizationContext.Current;
            Log("OPEN " + name);
            LoadValues();
            Queue("OPEN", () => OnRecvOpen?.Invoke(this, new SIMCONNECT_RECV_OPEN()));
            quitTimer = new System.Threading.Timer(_ => CheckSim(), null, 1000, 1000);
        }

        public void MapClientEventToSimEvent(Enum eventId, string eventName)
        {
            eventNames[eventId] = eventName;
            Log("MAP " + Convert.ToUInt32(eventId) + " " + eventName);
        }

        public void AddClientEventToNotificationGroup(Enum groupId, Enum eventId, bool maskable) =>
            Log("GROUP " + Convert.ToUInt32(groupId) + " ADD " + EventName(eventId) + " " + maskable);

        public void SetNotificationGroupPriority(Enum groupId, uint priority) =>
            Log("GROUP " + Convert.ToUInt32(groupId) + " PRIORITY " + priority);

        public void TransmitClientEvent(uint objectId, Enum eventId, uint data, Enum groupId, SIMCONNECT_EVENT_FLAG flags) =>
            Log("EVENT " + EventName(eventId) + " " + data);

        public void AddToDataDefinition(Enum defineId, string datumName, string unitsName, SIMCONNECT_DATATYPE datumType, float epsilon, uint datumId)
        {
            if (!definitions.TryGetValue(defineId, out var datums))
                definitions[defineId] = datums = new List<string>();
            datums.Add(datumName);
            Log("DEFINE " + Convert.ToUInt32(defineId) + " " + datumName + " " + unitsName + " " + datumType);
        }

        public void RegisterDataDefineStruct<T>(Enum defineId)
        {
            structs[defineId] = typeof(T);
            Log("STRUCT " + Convert.ToUInt32(defineId) + " " + typeof(T).Name);
        }

        public void SetDataOnSimObject(Enum defineId, uint objectId, SIMCONNECT_DATA_SET_FLAG flags, object data)
        {
            string value = Convert.ToString(data, CultureInfo.InvariantCulture);
            if (!definitions.TryGetValue(defineId, out var datums))
            {
                Log("SET def " + Convert.ToUInt32(defineId) + " undefined " + value);
                Queue("EXCEPTION", () => OnRecvException?.Invoke(this, new SIMCONNECT_RECV_EXCEPTION()));
                return;
            }
            lock (values) values[datums[0]] = value;
            Log("SET " + datums[0] + " " + value);
        }

        public void RequestDataOnSimObjectType(Enum requestId, Enum defineId, uint radiusMeters, SIMCONNECT_SIMOBJECT_TYPE type)
        {
            uint request = Convert.ToUInt32(requestId);
            Log("REQUEST " + request + " def " + Convert.ToUInt32(defineId));
            if (quit) return;
            if (!structs.TryGetValue(defineId, out var structType) || !definitions.TryGetValue(defineId, out var datums))
            {
                Queue("EXCEPTION", () => OnRecvException?.Invoke(this, new SIMCONNECT_RECV_EXCEPTION()));
                return;
            }
            LoadValues();
            object record = Activator.CreateInstance(structType);
            FieldInfo[] fields = Fields(structType);
            lock (values)
                for (int i = 0; i < fields.Length && i < datums.Count; i++)
                {
                    values.TryGetValue(datums[i], out var value);
                    fields[i].SetValue(record, As(fields[i].FieldType, value));
                }
            Queue("DATA " + request, () => OnRecvSimobjectDataBytype?.Invoke(this,
                new SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE { dwRequestID = request, dwData = new[] { record } }));
        }

        // Raises the queued messages in order on the calling thread.
        public void ReceiveMessage()
        {
            while (true)
            {
                KeyValuePair<string, Action> message;
                lock (messages)
                {
                    if (disposed || messages.Count == 0) return;
                    message = messages.Dequeue();
                }
                Log("RECEIVE " + message.Key);
                message.Value();
            }
        }

        public void Dispose()
        {
            if (disposed) return;
            quitTimer.Dispose();
            lock (messages) { disposed = true; messages.Clear(); }
            Log("CLOSE");
        }

        static bool SimRunning()
        {
            Process[] found = Process.GetProcessesByName(SimProcess);
            foreach (Process p in found) p.Dispose();
            return found.Length > 0;
        }

        void CheckSim()
        {
            if (quit || SimRunning()) return;
            quit = true;
            Log("QUIT");
            Queue("QUIT", () => OnRecvQuit?.Invoke(this, new SIMCONNECT_RECV()));
        }

        string EventName(Enum eventId) =>
            eventNames.TryGetValue(eventId, out var name) ? name : "unmapped:" + Convert.ToUInt32(eventId);

        // Queues a message and, as SimConnect does, signals the window given to the constructor
        // with userEventWin32, on the thread that connected (no message loop runs under Mono + Avalonia).
        void Queue(string what, Action raise)
        {
            lock (messages)
            {
                if (disposed) return;
                messages.Enqueue(new KeyValuePair<string, Action>(what, raise));
            }
            if (context != null) context.Post(_ => Signal(), null);
            else ThreadPool.QueueUserWorkItem(_ => Signal());
        }

        void Signal()
        {
            Control window = hWnd == IntPtr.Zero ? null : Control.FromHandle(hWnd);
            if (window == null || window.IsDisposed) return;
            Message m = Message.Create(hWnd, (int)userEvent, IntPtr.Zero, IntPtr.Zero);
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(window, new object[] { m });
        }

        static FieldInfo[] Fields(Type type) =>
            type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderBy(f => f.MetadataToken).ToArray();

        // Converts a held value to a struct field's type; a nested struct gets it in its single field.
        static object As(Type type, string value)
        {
            if (type == typeof(string)) return value ?? "";
            if (type.IsValueType && !type.IsPrimitive)
            {
                object inner = Activator.CreateInstance(type);
                FieldInfo field = Fields(type)[0];
                field.SetValue(inner, As(field.FieldType, value));
                return inner;
            }
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number);
            if (type == typeof(bool)) return number != 0;
            return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
        }

        // Reads NAME=value lines from the values file whenever its modification time changes.
        static void LoadValues()
        {
            string path = Environment.GetEnvironmentVariable(Setting + "VALUES");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            DateTime time = File.GetLastWriteTimeUtc(path);
            lock (values)
            {
                if (time == valuesTime) return;
                valuesTime = time;
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
        }

        static void Log(string line)
        {
            string path = Environment.GetEnvironmentVariable(Setting + "LOG");
            if (string.IsNullOrEmpty(path)) return;
            lock (logLock) File.AppendAllText(path, line + Environment.NewLine);
        }
    }
}
