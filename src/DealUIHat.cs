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
        float num = 3f;
        Vector3 position2 = new Vector3(position.x, position.y + num, position.z);
        Vector3 vector = mainCamera.WorldToScreenPoint(position2);
        float num2 = 750f * (float)Screen.height / (float)Screen.width;
        float num3 = vector.x / (float)Screen.width * 750f;
        float num4 = vector.y / (float)Screen.height * num2;
        Vector2 anchoredPosition = new Vector2(num3, num4);
        Seconds.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;

    }
    public void WorldToUgui(Vector3 position, int index, bool isSelf, bool ishave,bool isresetName)
    {
        float num = 1.6f;
        if (ishave)
        {
            num += 0.74f;
        }

        Vector3 position2 = new Vector3(position.x, position.y + num, position.z);
        Vector3 vector = mainCamera.WorldToScreenPoint(position2);
        float num2 = 750f * (float)Screen.height / (float)Screen.width;
        float num3 = vector.x / (float)Screen.width * 750f;
        float num4 = vector.y / (float)Screen.height * num2;
        Vector2 anchoredPosition = new Vector2(num3, num4);
        bars[index].GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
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
