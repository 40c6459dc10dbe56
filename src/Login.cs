/*
 * Loads the data tables, gives the player a name built from two random-name lists, logs in through
 * the gate server and loads the player's gold. Start passes Init to TableHelper.LoadTable as its
 * callback and computes the screen ratio. Init fills names_1 and names_2, then reuses a name saved
 * in PlayerPrefs or generates and saves one, and sends a login request. The reply's uid, token,
 * host and port are stored on the NetworkService instance before reconnecting and requesting the
 * player record, whose gold ends up in coinNum. Awake sets the static login so other classes, such
 * as Mainscene, can read SelfName.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using SimpleJson;
public class Login : MonoBehaviour
{
	/// <summary>
	/// Mainscene passes the REGISTER and StartOneDay keys to EvriroSdkManager event calls.
	/// </summary>
	public const string DOT_EVENT_KEY_REGISTER = "event_key_register";
	
	public const string DOT_EVENT_KEY_Active="DOT_EVENT_KEY_Active";
	public const string DOT_EVENT_KEY_StartOneDay="DOT_EVENT_KEY_StartOneDay";

    public int coinNum;

    public List<string> names_1 = new List<string>();
    public List<string> names_2 = new List<string>();

    public string SelfName="";

    private int uid = -1;
    private string token = "";


    /// <summary>
    /// Set in Awake; Mainscene reads Login.login.SelfName when it fills the self row, so this
    /// object must exist by then.
    /// </summary>
    public static Login login;

    /// <summary>
    /// Ratio of the real screen height to the 750x1334 design height at the current width; filled
    /// by Rate in Start.
    /// </summary>
    public float rate;
    public void Rate()
    {
        //1334 为项目宽度 , 750为设置的高度
        float designHeight = 1334f * Screen.width / 750f;
        // On a 750x1334 screen, designHeight is 1334 and rate is 1.0. On a 750x1624 screen, rate
        // is 1624/1334, about 1.22.
        rate = Screen.height / designHeight;
    }


    private void Awake()
    {
        login = this;
    }
    void Start()
    {
        Debug.Log(Application.persistentDataPath);
        TableHelper.LoadTable(Init);
        Rate();
    }

    private void Init()
    {
        // Each row adds first_name to names_1 and last_name_male, as a string, to names_2, so both
        // lists grow together in row order; the callback returns false for every row.
        TableHelper.GetTable<Data.RandomName>().ForEach(item =>
        {
            Data.RandomName info = item as Data.RandomName;
            names_1.Add(info.first_name);
            names_2.Add(info.last_name_male.ToString());
            return false;
        });

        // The name is saved under "name", so later runs reuse it and only the first run generates
        // one.
        if (PlayerPrefs.HasKey("name"))
        {
            SelfName = PlayerPrefs.GetString("name");
        }
        else 
        {
            SelfName = GetName();
            PlayerPrefs.SetString("name", SelfName);
        }

        // The player's name is sent as the "id" field of the login request.
        JsonObject loginMsg = NetworkService.GetJson("id", SelfName);
        NetworkService.Getinstance().Request("gate.gateHandler.login", loginMsg, arg =>
        {
            // Each reply value is turned into a string with ToString before parsing; int.Parse
            // throws if uid or port is not an integer.
            var id = arg["uid"];
            var token = arg["token"];
            var ip = arg["host"];
            var port = arg["port"];
            NetworkService.Getinstance().ip = ip.ToString();
            NetworkService.Getinstance().Port = int.Parse(port.ToString());


            // The parsed number replaces the raw node, so the same int is stored on NetworkService
            // and sent in loadMsg.
            id = int.Parse(id.ToString());
            NetworkService.Getinstance().uid = id;
            token = token.ToString();
            NetworkService.Getinstance().token = token;
            // ip, Port, uid and token are all set before ReConnect(true), and the loadPlayer
            // request is sent only after that.
            NetworkService.Getinstance().ReConnect(true);


            JsonObject loadMsg = NetworkService.GetJson("uid", id, "token", token);


            NetworkService.Getinstance().Request("connector.entryHandler.loadPlayer", loadMsg, reply =>
            {
                var player = reply["player"] as JsonObject;
                Debug.Log(player);
                 
                // coinNum stays 0 until this nested reply arrives.
                coinNum = int.Parse(player["gold"].ToString());
            }, NetworkService.ServerType.Game);
        }, NetworkService.ServerType.Game);
    }

    /// <summary>
    /// Picks one entry from each list independently and joins them with no separator, e.g. "A" and
    /// "B" give "AB"; the int Range excludes its upper bound, and an empty list would make the
    /// index fail.
    /// </summary>
    public string GetName()
    {
        int index1 = UnityEngine.Random.Range(0, names_1.Count);
        int index2 = UnityEngine.Random.Range(0, names_2.Count);
        return names_1[index1] + names_2[index2];
    }
    void Update()
    {
        
    }




	/// <summary>
	/// time is in milliseconds; dividing by 1000 gives seconds before the conversion, and the
	/// result is compared with the local current date.
	/// </summary>
	private bool isToday(long time)
	{
		return Static_Utlas.IsSameDay(Static_Utlas.TimeSpanToDateTime(time/1000), DateTime.Now);
	
	}
}
