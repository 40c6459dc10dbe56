/*
 * Plays the crown round (scene 2) through the Phone host and checks RandomPlayer._instance. One
 * test runs the round to its rank screen and compares gold, rank text and podium sprite with each
 * player's ExitHatTime; the other stages a crown theft by moving Self onto the holder every frame
 * while toggling swimming flags and the holder's guard.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class CrownTests
{
    static PlayerAttriBute Player(int index)
    {
        return RandomPlayer._instance.currentList[index].GetComponent<PlayerAttriBute>();
    }

    [Fact]
    public void RoundRunsToTheRankScreenAndSavesTheScore()
    {
        Phone phone = Game.Round(2);
        long before = Game.Gold();
        Game.WaitUntil(phone, () => RandomPlayer._instance.Isenter, 20);
        Assert.True(Game.Pushed(phone, Player(RandomPlayer.Self).transform, new Vector2(1, 0)).x > 20);
        Assert.True(Game.Pushed(phone, Player(RandomPlayer.Self).transform, new Vector2(0, 1)).y > 20);

        Game.WaitUntil(phone, () => RandomPlayer._instance.isgameover, 60);
        phone.Wait(3f);
        var byTime = RandomPlayer._instance.currentList.OrderByDescending(o => o.GetComponent<PlayerAttriBute>().ExitHatTime).ToList();
        // Score is held seconds over 0.4, floored: 10.3 s gives 25 gold.
        float score = Mathf.Floor(Player(RandomPlayer.Self).ExitHatTime / 0.4f);
        Assert.Equal(before + (long)score, Game.Gold());
        // Rank is Self's position in the list sorted by ExitHatTime, largest first, plus one.
        Assert.Equal("第" + (byTime.IndexOf(RandomPlayer._instance.currentList[RandomPlayer.Self]) + 1) + "名", RandomPlayer._instance.order.text);
        Assert.Same(RandomPlayer._instance.sprr[byTime[0].GetComponent<PlayerAttriBute>().index], RandomPlayer._instance.threeImage[0].sprite);
        Assert.True(RandomPlayer._instance.ranks.activeSelf);
        Game.NoErrors();
    }

    [Fact]
    public void CrownIsTakenOnlyAfterTheGuardAndNotWhileSwimmingAndScoresByTime()
    {
        Phone phone = Game.Round(2, seed: 3);
        Game.WaitUntil(phone, () => RandomPlayer._instance.Isenter, 20);
        RandomPlayer round = RandomPlayer._instance;
        // Seed 3 starts the crown on someone else, which the theft steps below need.
        Assert.NotEqual(RandomPlayer.Self, round.Hatplayer);
        PlayerAttriBute holder = Player(round.Hatplayer), self = Player(RandomPlayer.Self);
        foreach (GameObject other in round.currentList.Where(o => o != holder.gameObject && o != self.gameObject))
        {
            // Everyone else swims, so only Self can take the crown.
            other.GetComponent<PlayerAttriBute>().isSwim = true;
        }
        System.Action atHolder = () => self.transform.position = holder.transform.position;

        self.isSwim = true;
        Game.Hold(phone, 0.5f, atHolder);
        Assert.Same(holder.gameObject, round.currentList[round.Hatplayer]);

        self.isSwim = false;
        // With MoreThanHatTime false and HatExitTime reset, 0.5 s on the holder is not enough but
        // 1.3 s in all is.
        holder.MoreThanHatTime = false;
        holder.HatExitTime = 0;
        Game.Hold(phone, 0.5f, atHolder);
        Assert.Same(holder.gameObject, round.currentList[round.Hatplayer]);
        Game.Hold(phone, 0.8f, atHolder);
        Assert.Equal(RandomPlayer.Self, round.Hatplayer);
        Assert.Equal("Hat", self.tag);
        // The former holder is left swimming after losing the crown, though the loop above never
        // set it.
        Assert.True(holder.isSwim);

        float held = self.ExitHatTime;
        phone.Wait(1f);
        // ExitHatTime grows by about one per second of holding, checked to one decimal place, and
        // tt[Self] shows its floored score.
        Assert.Equal(held + 1f, self.ExitHatTime, 1);
        Assert.Equal(Mathf.Floor(self.ExitHatTime / 0.4f).ToString(), round.tt[RandomPlayer.Self].text);
        Game.NoErrors();
    }
}
