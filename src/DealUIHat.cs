/*
 * Keeps the per-player UI of the bomb round. On Awake it shows the local name and the gold fetched
 * from the game server. During play it hides the bar of every player whose object has been
 * destroyed, and it places the bars and the seconds label over players by mapping world points
 * onto a canvas 750 units wide. BombRandomPlayer reads bars for player names and calls
 * WorldToUguiSecond each frame once the Hat player is chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJson;
public class DealUIHat : MonoBehaviour
{
    public GameObject Seconds;
    public Text roleName;
    public Text coinTxt;
    string[] str = { "小明", "小王", "小朱", "小红", "二狗", "李华", "张三", "小玲" };
    public GameObject barAll;
    public Slider[] bars;
    public Camera mainCamera;
    public static DealUIHat _instance;
    float time;
    private void Awake()
    {
        _instance = this;
        roleName.text = Login.login.SelfName;
        SetCoinNumber();
    }
    public void SetCoinNumber()
    {
        JsonObject param = NetworkService.GetJson("uid", NetworkService.Getinstance().uid, "token", NetworkService.Getinstance().token);
        NetworkService.Getinstance().Request("connector.entryHandler.loadPlayer", param, (JsonObject arg) =>
        {
 
            JsonObject player = arg["player"] as JsonObject;
            coinTxt.text = player["gold"].ToString();

        }, NetworkService.ServerType.Game);

    }

    public void hide()
    {
        for (int i = 0; i < BombRandomPlayer._instance.currentList.Count; i++)
        {
            if (BombRandomPlayer._instance.currentList[i] == null)
            {
                bars[i].gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        time += Time.deltaTime;
        // time is never reset, so after the first half second hide runs every frame, matching bars
        // to currentList by index.
        if (time > 0.5f)
        {
            if (BombRandomPlayer._instance != null)
            {
                hide();

            }

        }

    }
    public void WorldToUguiSecond(Vector3 position)
    {
        // Maps onto a 750-wide canvas whose height follows the screen's aspect, measured from the
        // lower left. For example, on a 1500 × 750 screen the point (750, 375) becomes (375,
        // 187.5).
        Vector3 screenPoint = mainCamera.WorldToScreenPoint(new Vector3(position.x, position.y + 3f, position.z));
        float canvasHeight = 750f * Screen.height / Screen.width;
        float x = screenPoint.x / Screen.width * 750f;
        float y = screenPoint.y / Screen.height * canvasHeight;
        Seconds.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);

    }
    public void WorldToUgui(Vector3 position, int index, bool isSelf, bool ishave,bool isresetName)
    {
        // Raised 0.74 further when ishave is true. Names are written only when isresetName is
        // false: the local one from the "name" preference, the others from Login.login.GetName.
        float height = 1.6f;
        if (ishave)
        {
            height += 0.74f;
        }

        Vector3 screenPoint = mainCamera.WorldToScreenPoint(new Vector3(position.x, position.y + height, position.z));
        float canvasHeight = 750f * Screen.height / Screen.width;
        float x = screenPoint.x / Screen.width * 750f;
        float y = screenPoint.y / Screen.height * canvasHeight;
        bars[index].GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        if (!isresetName)
        {
            if (isSelf)
            {
                bars[index].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetString("name");
            }
            else
            {
                string randomName = Login.login.GetName();
                bars[index].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = randomName;
            }
        }
      
    }



}
