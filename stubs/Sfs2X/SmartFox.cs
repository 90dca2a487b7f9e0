// Stand-in for the SmartFox client API: connection, requests and events over one JSON line a message (TCP).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X.Util
{
    public class ConfigData
    {
        public string Host;
        public int Port;
        public string Zone;
    }
}

namespace Sfs2X.Entities
{
    public class User
    {
        public User(int id, string name) { Id = id; Name = name; }
        public int Id { get; private set; }
        public string Name { get; private set; }
    }
}

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary<string, object> args) { Type = type; Params = args ?? new Dictionary<string, object>(); }
        public string Type { get; private set; }
        public IDictionary<string, object> Params { get; private set; }
    }

    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        /// <summary>
        /// This stub never raises connectionRetry, connectionResume, objectMessage or pingPong.
        /// SmartFox raises them while reconnecting, after a reconnection, when an object message
        /// arrives and when the lag monitor gets a reply.
        /// </summary>
        public const string CONNECTION_RETRY = "connectionRetry";
        public const string CONNECTION_RESUME = "connectionResume";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string OBJECT_MESSAGE = "objectMessage";
        public const string PING_PONG = "pingPong";
        public SFSEvent(string type, IDictionary<string, object> args) : base(type, args) { }
    }
}

namespace Sfs2X.Requests
{
    public interface IRequest { }

    public abstract class BaseRequest : IRequest
    {
        internal readonly SFSObject msg = new SFSObject();
    }

    // Envelope keys shared with the server: c = kind, cmd, p = params, user/pass/zone for a login.
    public class ExtensionRequest : BaseRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters)
        {
            msg.PutUtfString("c", "ext");
            msg.PutUtfString("cmd", extCmd);
            msg.PutSFSObject("p", parameters ?? new SFSObject());
        }
    }

    public class LoginRequest : BaseRequest
    {
        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            msg.PutUtfString("c", "login");
            msg.PutUtfString("user", userName ?? "");
            msg.PutUtfString("pass", password ?? "");
            msg.PutUtfString("zone", zoneName ?? "");
            msg.PutSFSObject("p", parameters ?? new SFSObject());
        }
    }
}

namespace Sfs2X
{
    public class SmartFox
    {
        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly ConcurrentQueue<BaseEvent> queue = new ConcurrentQueue<BaseEvent>();
        readonly object sendLock = new object();
        TcpClient tcp;
        StreamWriter writer;
        volatile bool connected, connecting;
        volatile int generation;

        public bool IsConnected { get { return connected; } }

        public void Connect(ConfigData cfg)
        {
            if (connected || connecting) return;
            connecting = true;
            int gen = ++generation;
            new Thread(() =>
            {
                var c = new TcpClient();
                try
                {
                    if (!c.ConnectAsync(cfg.Host, cfg.Port).Wait(5000)) throw new TimeoutException();
                }
                catch (Exception)
                {
                    c.Dispose();
                    connecting = false;
                    Raise(SFSEvent.CONNECTION, "success", false);
                    return;
                }
                var stream = c.GetStream();
                lock (sendLock) { tcp = c; writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" }; }
                connected = true;
                connecting = false;
                Raise(SFSEvent.CONNECTION, "success", true);
                Read(new StreamReader(stream, Encoding.UTF8), gen);
            }) { IsBackground = true }.Start();
        }

        void Read(StreamReader r, int gen)
        {
            try
            {
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    if (line.Length == 0) continue;
                    SFSObject m = SFSCodec.Decode(line);
                    switch (m.GetUtfString("c"))
                    {
                        case "ext": Raise(SFSEvent.EXTENSION_RESPONSE, "cmd", m.GetUtfString("cmd"), "params", (SFSObject)m.GetSFSObject("p")); break;
                        case "login": Raise(SFSEvent.LOGIN, "user", new User(m.GetInt("id"), m.GetUtfString("name")), "data", (SFSObject)m.GetSFSObject("p")); break;
                        // Only errorMessage is set here; SmartFox's loginError event also carries
                        // an errorCode.
                        case "loginError": Raise(SFSEvent.LOGIN_ERROR, "errorMessage", m.GetUtfString("msg")); break;
                    }
                }
            }
            catch (Exception) { }
            if (gen == generation && connected)
            {
                Close();
                Raise(SFSEvent.CONNECTION_LOST, "reason", "unknown");
            }
        }

        void Raise(string type, params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            queue.Enqueue(new SFSEvent(type, d));
        }

        void Close()
        {
            connected = false;
            lock (sendLock)
            {
                try { tcp?.Close(); } catch (Exception) { }
                tcp = null;
                writer = null;
            }
        }

        public void Send(IRequest request)
        {
            var r = request as BaseRequest;
            if (r == null) return;
            lock (sendLock)
            {
                if (!connected || writer == null) return;
                try { writer.WriteLine(SFSCodec.Encode(r.msg)); }
                catch (Exception) { }
            }
        }

        public void Disconnect()
        {
            if (!connected) return;
            generation++;
            Close();
            Raise(SFSEvent.CONNECTION_LOST, "reason", "manual");
        }

        // Dispatches the queued events on the calling thread, each to the listeners registered when it is dispatched.
        public void ProcessEvents()
        {
            while (queue.TryDequeue(out BaseEvent e))
            {
                if (!listeners.TryGetValue(e.Type, out var list)) continue;
                foreach (var l in list.ToArray())
                {
                    try { l(e); }
                    catch (Exception ex) { Console.WriteLine("Exception in " + e.Type + " listener: " + ex); }
                }
            }
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            if (!listeners.TryGetValue(eventType, out var list)) listeners[eventType] = list = new List<EventListenerDelegate>();
            if (!list.Contains(listener)) list.Add(listener);
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            if (listeners.TryGetValue(eventType, out var list)) list.Remove(listener);
        }

        public void RemoveAllEventListeners() { listeners.Clear(); }
    }
}
