using SimpleJson;

public partial class Mainscene
{
    /// <summary>
    /// The getRank reply: "list" holds the board by gold, "rank" the player's own place (1-based,
    /// -1 when not on the board).
    /// </summary>
    void OnGetRank(JsonObject arg)
    {
        playerlist.Clear();
        JsonArray list = arg["list"] as JsonArray;
        for (int i = 0; i < list.Count; i++)
        {
            JsonObject row = list[i] as JsonObject;
            playerlist.Add(new Player { Name = row["name"].ToString(), CoinNum = int.Parse(row["gold"].ToString()), Rank = i + 1 });
        }
        selfRank = int.Parse(arg["rank"].ToString());
        SetRank();
    }
}
