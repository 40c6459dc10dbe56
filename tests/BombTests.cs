/*
 * Exercises the bomb round (scene 3) through the Phone host. Playing starts the round with a seed
 * and waits for the round timer. Each test then moves players, sets the holder's fuse or swimming
 * flag and steps frames before checking the shared BombRandomPlayer._instance. Holder looks up
 * whoever currentList[Hatplayer] names at that moment, so it follows the bomb as it changes hands.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class BombTests
{
    static BombPlayerAttribute Holder()
    {
        return BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer].GetComponent<BombPlayerAttribute>();
    }

    static Phone Playing(int seed = 1)
    {
        Phone phone = Game.Round(3, seed);
        Game.WaitUntil(phone, () => BombRandomPlayer._instance.IsStartTimer, 20);
        return phone;
    }

    static void Explode(Phone phone)
    {
        // Setting ExploreTime to ZombExploreTime puts the fuse at its limit; the two frames let
        // the round detonate and hand the bomb on before the caller checks.
        Holder().ExploreTime = Holder().ZombExploreTime;
        phone.Wait(2 * Phone.Step);
    }

    [Fact]
    public void RoundRunsToTheRankScreenAndSavesTheScore()
    {
        Phone phone = Playing();
        long before = Game.Gold();
        BombRandomPlayer round = BombRandomPlayer._instance;
        Transform self = round.currentList[BombRandomPlayer.Self].transform;
        Assert.True(Game.Pushed(phone, self, new Vector2(1, 0)).x > 20);
        Assert.True(Game.Pushed(phone, self, new Vector2(0, 1)).y > 20);

        Game.WaitUntil(phone, () => round.isgameover && round.initinterface.activeSelf, 70);
        phone.Wait(3f);
        Assert.Equal(8, round.indexlist.Count);
        // indexlist holds all 8 players and Self's place counts from the back, so position 7 gives
        // place 1 and position 0 gives place 8.
        int place = 8 - round.indexlist.IndexOf(BombRandomPlayer.Self);
        Assert.Equal("第" + place + "名", round.order.text);
        // 20 / place is integer division before Floor: place 3 pays 6 gold, place 8 pays 2.
        Assert.Equal(before + (long)Mathf.Floor(20 / place), Game.Gold());
        Assert.True(round.ranks.activeSelf);
        Assert.False(DealUIHat._instance.Seconds.activeInHierarchy);
        Game.NoErrors();
    }

    [Fact]
    public void FuseExplodesTheHolderAndTheNearestTakesTheBomb()
    {
        Phone phone = Playing();
        BombPlayerAttribute holder = Holder();
        // The nearest player is picked before the explosion because the holder is destroyed by it;
        // the holder carries the Hat tag, so the people search leaves it out.
        GameObject nearest = GameObject.FindGameObjectsWithTag("people")
            .OrderBy(p => Vector3.Distance(p.transform.position, holder.transform.position)).First();
        Explode(phone);
        // Unity-style equality makes a destroyed object compare equal to null, which Assert.Null
        // would not see.
        Assert.True(holder == null);
        Assert.Equal("Hat", nearest.tag);
        Assert.Same(nearest, BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer]);
        Assert.Single(BombRandomPlayer._instance.currentList3);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Game.NoErrors();
    }

    [Fact]
    public void NoPassBackWithinASecondNorFromASwimmingHolder()
    {
        Phone phone = Playing(2);
        BombRandomPlayer round = BombRandomPlayer._instance;
        BombPlayerAttribute first = Holder();
        BombPlayerAttribute taker = round.currentList.Select(o => o.GetComponent<BombPlayerAttribute>())
            .First(p => p != first && p.index != BombRandomPlayer.Self);
        Vector3 spot = first.transform.position + new Vector3(0, 0, 40);
        System.Action together = () => first.transform.position = taker.transform.position = spot;
        // After 0.3 s together the bomb passes to taker; 0.5 s more is still inside the one-second
        // guard, and after 0.6 s more it passes back.
        Game.Hold(phone, 0.3f, together);
        Assert.Same(taker, Holder());
        Game.Hold(phone, 0.5f, together);
        Assert.Same(taker, Holder());
        Game.Hold(phone, 0.6f, together);
        Assert.Same(first, Holder());

        // A swimming holder keeps the bomb for 1.2 s with taker on the same spot; once dry, 0.3 s
        // is enough to pass it.
        first.isSwim = true;
        Game.Hold(phone, 1.2f, together);
        Assert.Same(first, Holder());
        first.isSwim = false;
        Game.Hold(phone, 0.3f, together);
        Assert.Same(taker, Holder());
        Game.NoErrors();
    }

    [Fact]
    public void OnASmallMapTheFleeingRunToTheFarthestPoint()
    {
        Phone phone = Playing();
        BombPlayerAttribute holder = Holder();
        Vector3 spot = holder.transform.position;
        GameObject[] pots = BombRandomPlayer._instance.POTS;
        for (int i = 0; i < pots.Length; i++)
        {
            // Pots sit 0.3 apart in a line from the holder, so the last one is the farthest.
            pots[i].transform.position = spot + new Vector3(0.3f * i, 0, 0);
        }
        Game.Hold(phone, 2.5f, () => holder.transform.position = spot);
        Assert.Same(holder, Holder());
        Assert.Contains(BombRandomPlayer._instance.currentList, o => o.GetComponent<UnityEngine.AI.NavMeshAgent>().destination == pots[pots.Length - 1].transform.position);
        Game.NoErrors();
    }

    [Fact]
    public void RoundEndsWhenSevenAreOut()
    {
        Phone phone = Playing();
        while (BombRandomPlayer._instance.currentList3.Count < 7)
        {
            Explode(phone);
        }
        // The round does not end at the seventh explosion itself but within the next 1.5 s.
        Assert.False(BombRandomPlayer._instance.isgameover);
        phone.Wait(1.5f);
        Assert.True(BombRandomPlayer._instance.isgameover);
        Assert.True(BombRandomPlayer._instance.ranks.activeSelf);
        Assert.Equal(8, BombRandomPlayer._instance.indexlist.Count);
        Game.NoErrors();
    }
}
