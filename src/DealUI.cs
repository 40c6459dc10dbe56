using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen layer of the zombie round: the bars over the characters with their names and health,
/// the coin prefab and its target, and the round's sounds.
/// </summary>
public class DealUI : MonoBehaviour
{
    public Vector3 coinimage;
    public Image RankCoinImage;
    public GameObject barAll;
    public Slider[] bars;
    public GameObject sprite;
    public AudioSource music;
    public AudioClip[] audioclip;
    public Camera mainCamera;
    public static DealUI _instance;

    private void Awake()
    {
        _instance = this;
    }

    public void WorldToUgui(Vector3 position, int index, bool isSelf, roletype role, bool isresetName, float hp)
    {
        Vector3 screenPoint = mainCamera.WorldToScreenPoint(new Vector3(position.x, position.y + 1.6f, position.z));
        float canvasHeight = 750f * Screen.height / Screen.width;
        float x = screenPoint.x / Screen.width * 750f;
        float y = screenPoint.y / Screen.height * canvasHeight;
        bars[index].GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        bars[index].value = hp / 100f;
        if (!isresetName)
        {
            Text nameText = bars[index].transform.GetChild(0).GetChild(0).GetComponent<Text>();
            nameText.text = isSelf ? PlayerPrefs.GetString("name") : Login.login.GetName();
        }
    }
}
