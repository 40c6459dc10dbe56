// Stand-in for the game's server (not rebuilt): listens on loopback, keeps players in memory and
// answers the four routes the game asks, one JSON object a line, as the Pomelo stand-in speaks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SimpleJson;

namespace GameServer
{
    public class StoredPlayer
    {
        public long Uid;
        public string Name;
        public string Token;
        public long Gold;
        public long Trophy;
        public long Create;
    }

    public class GameServer : IDisposable
    {
        readonly TcpListener listener;
        readonly List<StoredPlayer> players = new List<StoredPlayer>();
        readonly List<TcpClient> clients = new List<TcpClient>();
        readonly object gate = new object();

        public int Port { get; private set; }

        public GameServer(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public StoredPlayer Find(string name)
        {
            lock (gate)
            {
                return players.FirstOrDefault(p => p.Name == name);
            }
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (gate)
                    {
                        clients.Add(client);
                    }
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        void Serve(TcpClient client)
        {
            StoredPlayer bound = null;
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, new UTF8Encoding(false));
                    var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (!(SimpleJson.SimpleJson.DeserializeObject(line) is JsonObject packet))
                        {
                            continue;
                        }
                        JsonObject body = packet["body"] as JsonObject ?? new JsonObject();
                        JsonObject reply;
                        lock (gate)
                        {
                            reply = Handle(packet["route"].ToString(), body, ref bound);
                        }
                        if (Convert.ToInt64(packet["id"]) != 0 || packet["route"].ToString() == "sys.handshake")
                        {
                            writer.WriteLine(new JsonObject { { "id", packet["id"] }, { "body", reply } }.ToString());
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (FormatException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        static JsonObject Error(int code, string message)
        {
            return new JsonObject { { "code", code }, { "error", message } };
        }

        JsonObject Handle(string route, JsonObject body, ref StoredPlayer bound)
        {
            switch (route)
            {
                case "sys.handshake":
                    return new JsonObject { { "code", 200 } };
                case "gate.gateHandler.login":
                    return Login(body);
                case "connector.entryHandler.loadPlayer":
                    StoredPlayer player = players.FirstOrDefault(p => body.ContainsKey("uid") && body.ContainsKey("token")
                        && p.Uid.ToString() == body["uid"]?.ToString() && p.Token == body["token"]?.ToString());
                    if (player == null)
                    {
                        return Error(500, "unknown uid or token");
                    }
                    bound = player;
                    return new JsonObject { { "code", 200 }, { "player", Describe(player) } };
                case "connector.rankHandler.getRank":
                    var board = players.OrderByDescending(p => p.Gold).ThenBy(p => p.Uid).ToList();
                    var list = new JsonArray();
                    list.AddRange(board.Select(p => (object)new JsonObject { { "name", p.Name }, { "gold", p.Gold } }));
                    int place = bound == null ? -1 : board.IndexOf(bound) + 1;
                    return new JsonObject { { "code", 200 }, { "list", list }, { "rank", place } };
                case "game.playerHandler.update":
                    if (bound == null)
                    {
                        return Error(500, "no player loaded on this connection");
                    }
                    try
                    {
                        bound.Gold = (long)Math.Round(Convert.ToDouble(body["gold"]));
                        bound.Trophy = (long)Math.Round(Convert.ToDouble(body["trophy"]));
                    }
                    catch (Exception e) when (e is KeyNotFoundException || e is FormatException || e is InvalidCastException)
                    {
                        return Error(500, "gold and trophy must be numbers");
                    }
                    return new JsonObject { { "code", 200 }, { "player", Describe(bound) } };
                default:
                    return Error(404, "no route " + route);
            }
        }

        JsonObject Login(JsonObject body)
        {
            string name = body.TryGetValue("id", out object id) ? id?.ToString() : null;
            if (string.IsNullOrEmpty(name))
            {
                return Error(500, "id missing");
            }
            StoredPlayer player = players.FirstOrDefault(p => p.Name == name);
            if (player == null)
            {
                player = new StoredPlayer { Uid = players.Count + 1, Name = name, Create = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
                players.Add(player);
            }
            player.Token = Guid.NewGuid().ToString("N");
            return new JsonObject
            {
                { "code", 200 }, { "uid", player.Uid }, { "token", player.Token },
                { "host", IPAddress.Loopback.ToString() }, { "port", Port }
            };
        }

        static JsonObject Describe(StoredPlayer p)
        {
            return new JsonObject
            {
                { "uid", p.Uid }, { "name", p.Name }, { "gold", p.Gold }, { "trophy", p.Trophy }, { "create", p.Create }
            };
        }

        /// <summary>Stops listening and drops the open connections, as a server going down does.</summary>
        public void Dispose()
        {
            listener.Stop();
            lock (gate)
            {
                clients.ForEach(c => c.Close());
            }
        }
    }
}
