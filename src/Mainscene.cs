/*
 * Drives the main menu: starting a level in one of three scenes, opening and closing a
 * leaderboard, and showing the local player's row. Awake creates 50 rank items under parents and
 * shifts the self row to suit the screen's aspect ratio. ClickStartBtn reports SDK events from a
 * loadPlayer reply, resets static state in several gameplay classes and loads a scene index not
 * yet used in the current cycle. OpenRank shows the panel and requests the ranking with OnGetRank
 * as the callback. SetRank fills the pooled items from playerlist, then Update walks them again
 * one per frame while isRefreshing is set, marking the item whose rank equals selfRank. The self
 * row takes its name from Login.login and its gold from a fresh loadPlayer request.
 */
using System;
using SimpleJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Mainscene : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene loads; it holds the scene indexes already started in the
    /// current cycle, at most three.
    /// </summary>
    public static List<int> Randoms = new List<int>();

    /// <summary>
    /// Size of the fixed item pool: at most 50 ranking entries are ever shown, and further
    /// playerlist entries get no item.
    /// </summary>
    private const int MAX_RANK_ITEM_SIZE = 50;


	public GameObject self;

    public Sprite[] arr;

    public Transform parents;

    public GameObject rankitem;

    public GameObject ranks;
    public List<Player> playerlist = new List<Player>();
    public List<RankItem> RankItems = new List<RankItem>(); 
    /// <summary>
    /// Static fields keep their values across SceneManager.LoadScene, so the gameplay classes'
    /// static state is reset here before each level loads.
    /// </summary>
    public static void ResetParm()
    {
        StartTime.ReSetStatic();
        RandomMonster.ReSetStatic();
        followTarget.ReSetStatic();
        HatFollowTarget.Resetparm();
        RandomPlayer.ResetParm();
        BombRandomPlayer.ResetParm();
        BombFollowTarget.Resetparm();
    }



    public void MatchUi()
    {
        //1334 为项目宽度 , 750为设置的高度
        float designHeight = 1334f * Screen.width / 750f;
        float rate=Screen.height / designHeight ;
        // On a 750x1334 screen rate is 1 and add is 0. On 750x1624 rate is about 1.217, add is
        // about 140 - 170.4 = -30.4, and both offsets become +15.2, moving the self row up 15.2
        // units without changing its height.
        float add= 140f - 140f * rate;
        self.GetComponent<RectTransform>().offsetMax = new Vector2(self.GetComponent<RectTransform>().offsetMax.x, -add / 2);
        self.GetComponent<RectTransform>().offsetMin = new Vector2(self.GetComponent<RectTransform>().offsetMin.x, -add / 2);
    }

    private bool isToday(long time)
	{
		// time is a millisecond timestamp, divided down to seconds before conversion.
		return Static_Utlas.IsSameDay(Static_Utlas.TimeSpanToDateTime(time / 1000), DateTime.Now);
	}

    public void SetAdmit()
    {
        JsonObject msg = NetworkService.GetJson("uid", NetworkService.Getinstance().uid, "token", NetworkService.Getinstance().token);
        NetworkService.Getinstance().Request("connector.entryHandler.loadPlayer", msg, arg=>
         {
             var player = arg["player"] as JsonObject;
             // create is the account's creation time in milliseconds; the StartOneDay event is
             // sent only when the account was not created today.
             if (!isToday(long.Parse(player["create"].ToString())))
             {
                 EvriroSdkManager.Instance.DotEventJustOnce_StartApp(1,Login.DOT_EVENT_KEY_StartOneDay);
             }
             // The REGISTER call runs on every start press, after the loadPlayer reply arrives.
             EvriroSdkManager.Instance.DotEventJustOnce("REGISTER", Login.DOT_EVENT_KEY_REGISTER);
         },NetworkService.ServerType.Game);
    }



    public static bool isenter=false;

    private bool isRefreshing;

    public void ClickStartBtn()
    {
        SetAdmit();
        ResetParm();
        // Once levels 1 to 3 have all been started, this press clears the list and starts a new
        // cycle.
        if (Randoms.Count == 3)
        {
            Randoms.Clear();
        }


        // If Randoms is {2}, Range(1, 4) yields 1, 2 or 3, and a 2 is redrawn until 1 or 3 comes
        // up. Randoms holds at most two entries here, so a free index always exists.
        int sceneIndex = 0;
        do
        {
            sceneIndex = UnityEngine.Random.Range(1, 4);

        } while (Randoms.Contains(sceneIndex));
        Randoms.Add(sceneIndex);
        SceneManager.LoadScene(sceneIndex);
    }

    private void Awake()
    {

        // Created once; SetRank and Update reuse these items and hide the ones with no player.
        for (int i = 0; i < MAX_RANK_ITEM_SIZE; i++)
        {
            RankItems.Add(Instantiate(rankitem, parents).GetComponent<RankItem>());
        }
        MatchUi();
    }


    public void ClickExitBtn()
    {
        Application.Quit();
    }

    public void OpenRank()
    {
        ranks.SetActive(true);

        JsonObject msg = NetworkService.GetJson();
        NetworkService.Getinstance().Request("connector.rankHandler.getRank", msg, OnGetRank,NetworkService.ServerType.Game);
    }

    // Update is called once per frame
    void Update()
    {
        if (isRefreshing)
        {
            // Second pass over the pooled items, one item per frame, which also sets the highlight
            // flag.
            int index = refreshIndex;
            if (index < RankItems.Count)
            {
                var obj = RankItems[index];

                if (index < playerlist.Count)
                {
                    obj.gameObject.SetActive(true);
                    var item = playerlist[index];
                    // The shown rank is index + 1, so with selfRank 3 the item at index 2 is
                    // highlighted.
                    obj.SetItem(index + 1, item.CoinNum, item.Name, selfRank == index + 1);
                }
                else
                {
                    obj.gameObject.SetActive(false);
                }
            }
            else
            {
                // Stops once every item has been visited; refreshIndex still steps one past the
                // end, and SetRank sets it back to 0.
                isRefreshing = false;
            }
            refreshIndex++;
        }
    }
    int refreshIndex = 0;


    int selfRank = 0;
    void SetRank()
    {
        // The first loop below passes false for every item, so the self highlight appears only
        // when Update reaches that item.
        refreshIndex = 0;
        isRefreshing = true;

        for (int i = 0; i < RankItems.Count; i++)
        {
            var obj = RankItems[i];

            if (i < playerlist.Count)
            {
                obj.gameObject.SetActive(true);
                var item = playerlist[i];
                obj.SetItem(i + 1, item.CoinNum, item.Name, false);
            }
            else
            {
                obj.gameObject.SetActive(false);
            }
        }

        // Only a negative selfRank shows the not-ranked text here; 0 is shown as "0".
        if (selfRank < 0)
        {
            // Children 1, 2 and 4 of self hold the name, gold and rank texts, so the hierarchy
            // order must match these indexes.
            self.transform.GetChild(4).GetComponent<Text>().text = "未上榜";
        }
        else
        {
            self.transform.GetChild(4).GetComponent<Text>().text = selfRank + "";
        }

        self.transform.GetChild(1).GetComponent<Text>().text = Login.login.SelfName;


        //更新Self
        JsonObject msg = NetworkService.GetJson("uid", NetworkService.Getinstance().uid, "token", NetworkService.Getinstance().token);
        // The gold text is filled asynchronously and keeps its previous value until the reply
        // arrives.
        NetworkService.Getinstance().Request("connector.entryHandler.loadPlayer", msg, arg =>
        {
            var player = arg["player"] as JsonObject;

            self.transform.GetChild(2).GetComponent<Text>().text = player["gold"] + "";

        }, NetworkService.ServerType.Game);
    }

    void SetSelf()
    {
        // Unlike SetRank, a selfRank of 0 or less counts as not ranked here.
        if (selfRank <= 0)
        {
            self.transform.GetChild(4).GetComponent<Text>().text = "未上榜";
        }
        else
        {
            self.transform.GetChild(4).GetComponent<Text>().text = selfRank + "";
        }

        self.transform.GetChild(1).GetComponent<Text>().text = Login.login.SelfName;
        //更新Self
        JsonObject msg = NetworkService.GetJson("uid", NetworkService.Getinstance().uid, "token", NetworkService.Getinstance().token);
        NetworkService.Getinstance().Request("connector.entryHandler.loadPlayer", msg, arg =>
        {
            var player = arg["player"] as JsonObject;

            self.transform.GetChild(2).GetComponent<Text>().text = player["gold"] + "";

        }, NetworkService.ServerType.Game);
    }


    public void CloseRank()
    {
        ranks.SetActive(false);
        // Hidden items keep their last content; only playerlist is emptied.
        playerlist.Clear();
    }
}
