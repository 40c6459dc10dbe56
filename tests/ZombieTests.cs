/*
 * Drives rounds of the game on a Phone from Game.Round and checks their results through the game's
 * static singletons. Each test starts its own round and advances it with Phone.Wait or
 * Game.WaitUntil until a condition on that shared state holds. It then asserts on roles, coins,
 * saved gold and scenes. Self and Playing are shared helpers.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class ZombieTests
{
    static RoleAttriBute Self()
    {
        // Reads CurrentplayList on each call, so it sees the current list; First throws if no
        // entry has isself set.
        return RandomMonster._instance.CurrentplayList.Select(o => o.GetComponent<RoleAttriBute>()).First(r => r.isself);
    }

    static Phone Playing()
    {
        Phone phone = Game.Round(1);
        // Returns once Gm is zero or more and AcutallyTime has dropped below 74, within
        // WaitUntil's limit of 30.
        Game.WaitUntil(phone, () => RandomMonster.Gm >= 0 && StartTime.st.AcutallyTime < 74, 30);
        return phone;
    }

    [Fact]
    public void RoundRunsToTheRankScreenAndSavesTheOwnCoins()
    {
        Phone phone = Game.Round(1);
        long before = Game.Gold();
        // The pushes are only measured after followTarget reports isfinshmove; each must move self
        // more than 20 along the pushed axis.
        Game.WaitUntil(phone, () => followTarget._instance.isfinshmove, 20);
        Assert.True(Game.Pushed(phone, Self().transform, new Vector2(1, 0)).x > 20);
        Assert.True(Game.Pushed(phone, Self().transform, new Vector2(0, 1)).y > 20);

        Game.WaitUntil(phone, () => StartTime.st.ranks.activeSelf, 100);
        // The saved gold is read only after a further 2.5 of waiting past the rank screen
        // appearing.
        phone.Wait(2.5f);
        RoleAttriBute self = Self();
        // With before 100 and CoinNum 7, both the stored gold and the TotalGold label must read
        // 107.
        Assert.Equal(before + self.CoinNum, Game.Gold());
        Assert.Equal((before + self.CoinNum).ToString(), GameObject.Find("TotalGold").GetComponent<UnityEngine.UI.Text>().text);
        var winner = RandomMonster._instance.CurrentplayList.OrderByDescending(o => o.GetComponent<RoleAttriBute>().CoinNum).First();
        // Exactly one active, dancing object without a RoleAttriBute must exist. The winner is the
        // entry with the most coins, and on ties the first in list order.
        GameObject dancer = PlayerLoop.objects.Single(o => o.activeInHierarchy && o.GetComponent<Animator>() != null && o.GetComponent<Animator>().GetBool("isdance") && o.GetComponent<RoleAttriBute>() == null);
        Assert.Equal(RandomMonster._instance.playerlist[winner.GetComponent<RoleAttriBute>().index].name + "(Clone)", dancer.name);
        Game.NoErrors();

        phone.Tap("Again");
        Assert.InRange(phone.Scene, 1, 3);
        // Mainscene.Randoms must then hold only the newly loaded scene.
        Assert.Equal(new[] { phone.Scene }, Mainscene.Randoms);
    }

    [Fact]
    public void SavedGoldIsKeptWhenTheServerDoesNotSendIt()
    {
        Phone phone = Game.Round(1);
        Game.Server.Find(Login.login.SelfName).Gold = 30;
        // The same player signs in on another phone, so this one's loadPlayer is refused.
        NetworkService.Getinstance().Request("gate.gateHandler.login", NetworkService.GetJson("id", Login.login.SelfName), null);
        Game.WaitUntil(phone, () => StartTime.st.ranks.activeSelf, 100);
        phone.Wait(2.5f);
        Assert.Equal(30, Game.Gold());
    }

    [Fact]
    public void InfectionAtZeroHpPaysTheZombieAndPeopleHealAwayFromZombies()
    {
        Phone phone = Playing();
        var people = GameObject.FindGameObjectsWithTag("people").Select(o => o.GetComponent<RoleAttriBute>()).Where(r => !r.isself).ToList();
        RoleAttriBute victim = people[0], healer = people[1];
        GameObject zombie = GameObject.FindGameObjectsWithTag("monster")[0];
        int coins = zombie.GetComponent<RoleAttriBute>().CoinNum;
        victim.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
        // The stopped victim sits 0.5 from the zombie with 20 Hp, and the healer sits 30 away with
        // 40 Hp. After 1.1 the healer must have gained 20, reaching 60.
        victim.transform.position = zombie.transform.position + new Vector3(0.5f, 0, 0);
        victim.Hp = 20;
        healer.transform.position = zombie.transform.position + new Vector3(30, 0, 0);
        healer.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
        healer.Hp = 40;
        phone.Wait(1.1f);

        Assert.Equal("monster", victim.tag);
        Assert.Equal(roletype.monster, victim.Myrole);
        Assert.Equal(coins + 5, zombie.GetComponent<RoleAttriBute>().CoinNum);
        Assert.Equal(60, healer.Hp);
        Game.NoErrors();
    }

    [Fact]
    public void RoundEndsWhenTimeRunsOutOrAllAreInfected()
    {
        Phone phone = Playing();
        // With the time at 0, a single step must end the round with win 2. Turning every person
        // into a monster below must end it with win 1.
        StartTime.st.AcutallyTime = 0;
        phone.Wait(Phone.Step);
        Assert.True(RandomMonster.Gameover);
        Assert.Equal(2, RandomMonster.win);
        phone.Wait(2.5f);
        Assert.True(phone.Tap("Exit"));
        Assert.Equal(0, phone.Scene);

        phone = Playing();
        foreach (GameObject person in GameObject.FindGameObjectsWithTag("people"))
        {
            person.GetComponent<RoleAttriBute>().Myrole = roletype.monster;
            person.tag = "monster";
        }
        phone.Wait(0.5f);
        Assert.True(RandomMonster.Gameover);
        Assert.Equal(1, RandomMonster.win);
        Game.NoErrors();
    }
}
