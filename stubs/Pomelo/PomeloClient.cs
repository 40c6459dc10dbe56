// Stand-in for the Pomelo .NET client (Pomelo.DotNetClient): a TCP connection to host:port that
// sends one JSON object a line ({"id","route","body"}) and hands each reply to the callback that
// asked. Replies are read at once, so callbacks run on the caller's (the game's main) thread; an
// exception in a callback is logged and stays out of the code that sent the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using SimpleJson;

namespace Pomelo.DotNetClient
{
    public enum NetWorkState
    {
        CLOSED,
        CONNECTING,
        CONNECTED,
        DISCONNECTED,
        TIMEOUT,
        ERROR
    }

    public class PomeloClient : IDisposable
    {
        public event Action<NetWorkState> NetWorkStateChangedEvent;
        readonly Dictionary<string, Action<JsonObject>> handlers = new Dictionary<string, Action<JsonObject>>();
        TcpClient tcp;
        StreamReader reader;
        StreamWriter writer;
        uint nextId = 1;

        void SetState(NetWorkState state)
        {
            NetWorkStateChangedEvent?.Invoke(state);
        }

        public void initClient(string host, int port, Action callback)
        {
            SetState(NetWorkState.CONNECTING);
            try
            {
                tcp = new TcpClient(host, port);
            }
            catch (SocketException e)
            {
                UnityEngine.Debug.LogError(e.Message);
                SetState(NetWorkState.ERROR);
                return;
            }
            NetworkStream stream = tcp.GetStream();
            reader = new StreamReader(stream, new UTF8Encoding(false));
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
            SetState(NetWorkState.CONNECTED);
            callback?.Invoke();
        }

        public void connect(JsonObject user, Action<JsonObject> handshakeCallback)
        {
            JsonObject reply = Send(0, "sys.handshake", user);
            if (reply != null)
            {
                Handle(handshakeCallback, reply);
            }
        }

        public void request(string route, JsonObject msg, Action<JsonObject> action)
        {
            // This stub blocks until the reply has been read; in the Pomelo .NET client, request
            // returns at once and the callback runs later from its socket thread.
            JsonObject reply = Send(nextId++, route, msg);
            if (reply != null)
            {
                Handle(action, reply);
            }
        }

        public void notify(string route, JsonObject msg)
        {
            Send(0, route, msg, false);
        }

        public void on(string eventName, Action<JsonObject> action)
        {
            handlers[eventName] = action;
        }

        JsonObject Send(uint id, string route, JsonObject msg, bool wait = true)
        {
            if (writer == null)
            {
                return null;
            }
            // This stub sends packets as JSON text lines; the Pomelo client sends binary packages
            // with a type and length header, framed by Pomelo's protocol.
            var packet = new JsonObject { { "id", id }, { "route", route }, { "body", msg ?? new JsonObject() } };
            try
            {
                writer.WriteLine(packet.ToString());
                if (!wait)
                {
                    return null;
                }
                while (true)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    if (SimpleJson.SimpleJson.TryDeserializeObject(line, out object parsed) && parsed is JsonObject reply)
                    {
                        if (reply.TryGetValue("route", out object push) && handlers.TryGetValue(push.ToString(), out var handler))
                        {
                            Handle(handler, reply["body"] as JsonObject);
                            continue;
                        }
                        return reply["body"] as JsonObject;
                    }
                }
            }
            catch (IOException)
            {
            }
            SetState(NetWorkState.DISCONNECTED);
            return null;
        }

        static void Handle(Action<JsonObject> handler, JsonObject body)
        {
            try
            {
                handler?.Invoke(body);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        public void Dispose()
        {
            tcp?.Close();
            writer = null;
            SetState(NetWorkState.CLOSED);
        }
    }
}
