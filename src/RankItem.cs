/*
 * Fills one leaderboard row with a rank-based background, a head picture, and name, rank and score
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItem : MonoBehaviour
{
    public Sprite self;
    public Sprite[] SpriteBg;
    public Sprite[] Heads;

    public Image ImgBg;
    public Image ImgHead;
    public Text TxtName;
    public Text TxtRank;
    public Text TxtScore;

    /// <summary>
    /// Binds the fields from the component on this object and from its children named head, name,
    /// rank and score.
    /// </summary>
    [ContextMenu("初始化")]
    void InitInEditor()
    {
        ImgBg = transform.GetComponent<Image>();
        ImgHead = transform.Find("head").GetComponent<Image>();
        TxtName = transform.Find("name").GetComponent<Text>();
        TxtRank = transform.Find("rank").GetComponent<Text>();
        TxtScore = transform.Find("score").GetComponent<Text>();
    }
    public void SetItem(int rank, int score, string name, bool isself)
    {
        // Ranks 1 to 3 use their own background with the number hidden, e.g. rank 2 uses
        // SpriteBg[1]; any other rank, including 0 or a negative one, uses SpriteBg[3] and shows
        // the number, so SpriteBg needs four entries.
        if (rank > 0 && rank <= 3)
        {
            ImgBg.sprite = SpriteBg[rank - 1];
            TxtRank.gameObject.SetActive(false);
        }
        else
        {
            ImgBg.sprite = SpriteBg[3];
            TxtRank.gameObject.SetActive(true);
            TxtRank.text = rank.ToString();
        }

        int headIndex = Random.Range(0, Heads.Length);

        // The local player always gets Heads[3], so Heads needs at least four entries; other rows
        // get a random head each time the row is set.
        if (isself)
        {
            ImgHead.sprite = Heads[3];
        }
        else
        {
            ImgHead.sprite = Heads[headIndex];
        }


        TxtName.text = name;
        TxtScore.text = score.ToString();
    }
}
