/*
 * Wraps one Pomelo client connection for sending requests and notifications as JSON objects, and
 * offers helpers to build and parse those objects. Getinstance lazily creates one shared instance.
 * The first Request creates the client, waits for init and connect, registers push handlers, and
 * only then sends that request; later requests go straight to the existing client. A DISCONNECTED
 * state or a cleanup sets isDisConnect. After that, the next request or notice disposes the client
 * and is dropped, so the following Request builds a fresh connection.
 */
using UnityEngine;
using Pomelo.DotNetClient;
using SimpleJson;

public class NetworkService
{
    public enum ServerType
    {
        Gate,
        Game
    }
    public string ip = "game.example";
    public int Port = 4062;
    public object uid = null;
    public object token = "";
    /// <summary>
    /// Set by a DISCONNECTED event or by CleanUpPomelo, and cleared only when initClient's callback
    /// runs for a new client.
    /// </summary>
    private bool isDisConnect = false;
    public static NetworkService singleton = null;
    private PomeloClient pomeloClient;
    void Start()
    {
    }

    public static NetworkService Getinstance()
    {
        if (singleton == null)
        {
            singleton = new NetworkService();
            return singleton;
        }
        return singleton;
    }
    void Update()
    {
    }

    public void Notice(string route, JsonObject msg)
    {
        if (isDisConnect)
        {
            ReConnect(true);
            return;
        }
        _Notice(pomeloClient, route, msg);
    }
    public static JsonObject GetJson(params object[] arg)
    {
        JsonObject ret = new JsonObject();
        // Arguments are read as key, value pairs and a trailing unpaired argument is ignored, e.g.
        // GetJson("id", 7, "x") gives {"id":7}.
        for (int i = 0; i < arg.Length - 1; i += 2)
        {
            ret[arg[i].ToString()] = arg[i + 1];
        }
        return ret;
    }

    public static JsonObject ToJson(string json)
    {
        object result;
        if (SimpleJson.SimpleJson.TryDeserializeObject(json, out result))
        {
            // A payload that parses to something other than an object, such as an array, makes
            // this cast yield null; a parse failure gives an empty object instead.
            return result as JsonObject;
        }
        return new JsonObject();
    }

    void CleanUpPomelo()
    {
        if (pomeloClient != null)
        {
            // The handler is detached before disposal, and isDisConnect stays true after cleanup
            // until a new client finishes init.
            pomeloClient.NetWorkStateChangedEvent -= OnNetWorkStateChangedEvent;
            pomeloClient.Dispose();
            pomeloClient = null;
            isDisConnect = true;
        }
    }

    bool InitPomelo(string route, JsonObject msg, System.Action<JsonObject> action, ServerType type = ServerType.Game)
    {
        if (pomeloClient == null)
        {
            pomeloClient = new PomeloClient(); 
            pomeloClient.NetWorkStateChangedEvent += OnNetWorkStateChangedEvent;
            // Connection is asynchronous, so the first request is sent from inside the connect
            // callback; returning false tells Request not to send it a second time.
            pomeloClient.initClient(ip, Port, () =>
            {
                isDisConnect = false;
                JsonObject user = new JsonObject();
                pomeloClient.connect(user, data =>
                {
                    RegisterEvent();
                    this._Request(pomeloClient, route, msg, arg =>
                    {
                        if (action != null)
                        {
                            action(arg);
                        }
                    });
                });
            });
            return false;
        }
        return true;
    }

    void OnNetWorkStateChangedEvent(NetWorkState state)
    {
        Debug.LogWarningFormat("网络状态{0}", state);
        if (state == NetWorkState.DISCONNECTED)
        {
            isDisConnect = true;
        }
    }
    public void Request(string route, JsonObject msg, System.Action<JsonObject> action, ServerType type = ServerType.Game)
    {
        if (InitPomelo(route, msg, action, type))
        {
            _Request(pomeloClient, route, msg, action);
        }
    }

    private void _Request(PomeloClient pc, string api, JsonObject msg, System.Action<JsonObject> action)
    {
        // When marked disconnected the request is not sent; the client is torn down instead and
        // the caller's callback never runs.
        if (isDisConnect)
        {
            ReConnect(true);
            return;
        }
        if (pc == null) return;
        if (msg == null) msg = new JsonObject();
        if (action == null) action = data => { };
        pc.request(api, msg, action);
    }
    void RegisterEvent()
    {
        pomeloClient.on("onBattle", (data) =>
        {
        });

        pomeloClient.on("onMatch", (data) =>
        {
        });
        pomeloClient.on("onEnd", (data) =>
        {
            Debug.Log("OnEnd");
        });

    }

    public void ReConnect(bool v)
    {
        CleanUpPomelo();
    }

    void _Notice(PomeloClient pc, string api, JsonObject msg)
    {
        if (pc == null) return;
        if (msg == null) msg = new JsonObject();
        pc.notify(api, msg);
    }

}
