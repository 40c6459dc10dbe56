/// <summary>
/// Plain record for one ranking entry; Mainscene reads Name and CoinNum from it to fill rank items.
/// </summary>
public class Player
{
    public string Name;
    public int ImageIndex;
    public int Rank;
    public int CoinNum;
}
