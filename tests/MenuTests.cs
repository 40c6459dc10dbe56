/*
 * Covers the main menu after Game.Boot: sign-in and the name kept in a boot folder, Start's cycle
 * through rounds 1 to 3 and its one-time REGISTER event, the leaderboard on a private server, Exit
 * and the screen-height layout, and recovery from bad saved data and a rejected token. Reusing a
 * folder between Boot calls carries state from one run to the next.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SignInDrawsANameKeepsItAndReadsTheGold()
    {
        string folder = Game.NewFolder();
        Game.Boot(folder);
        string name = Login.login.SelfName;
        // The first character is found in names_1 and the rest in names_2.
        Assert.Contains(name.Substring(0, 1), Login.login.names_1);
        Assert.Contains(name.Substring(1), Login.login.names_2);
        Game.Server.Find(name).Gold = 42;

        // A new seed on the same folder keeps the saved name and reads the 42 gold into coinNum.
        Game.Boot(folder, seed: 7);
        Assert.Equal(name, Login.login.SelfName);
        Assert.Equal(42, Login.login.coinNum);
        Game.NoErrors();
    }

    [Fact]
    public void StartSendsRegisterOnceAndLoadsEachRoundOncePerCycle()
    {
        string folder = Game.NewFolder();
        Phone phone = Game.Boot(folder);
        var played = new System.Collections.Generic.List<int>();
        // LoadScene(0) returns to the menu between presses; three presses play 1, 2 and 3 once
        // each in some order.
        for (int i = 0; i < 3; i++)
        {
            phone.Tap("Start");
            played.Add(phone.Scene);
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            phone.Wait(0.2f);
        }
        Assert.Equal(new[] { 1, 2, 3 }, played.OrderBy(x => x));
        phone.Tap("Start");
        Assert.InRange(phone.Scene, 1, 3);
        // The fourth press starts a new cycle, so Randoms holds only the scene just loaded.
        Assert.Equal(new[] { phone.Scene }, Mainscene.Randoms);
        Assert.Equal(1, phone.Ads.Calls.Count(c => c == "dotEvent(REGISTER)"));

        phone = Game.Boot(folder);
        phone.Tap("Start");
        Assert.DoesNotContain("dotEvent(REGISTER)", phone.Ads.Calls);
    }

    [Fact]
    public void LeaderboardListsPlayersByGoldAndMarksTheOwnRow()
    {
        // A private server keeps the board to these two players.
        using (var server = new GameServer.GameServer())
        {
            Game.Boot(null, 1, server);
            string first = Login.login.SelfName;
            server.Find(first).Gold = 50;
            Phone phone = Game.Boot(null, 2, server);
            string second = Login.login.SelfName;
            Assert.NotEqual(first, second);
            server.Find(second).Gold = 20;

            phone.Tap("Rank");
            phone.Wait(2f);
            Mainscene main = GameObject.Find("Mainscene").GetComponent<Mainscene>();
            Assert.Equal(2, main.RankItems.Count(r => r.gameObject.activeSelf));
            RankItem top = main.RankItems[0], own = main.RankItems[1];
            Assert.Equal(first, top.TxtName.text);
            Assert.Equal("50", top.TxtScore.text);
            Assert.Same(top.SpriteBg[0], top.ImgBg.sprite);
            // Self is second with 20 gold, so its row gets SpriteBg[1] and the own-row head
            // Heads[3].
            Assert.Same(own.SpriteBg[1], own.ImgBg.sprite);
            Assert.Same(own.Heads[3], own.ImgHead.sprite);
            Assert.Equal("2", GameObject.Find("SelfRank").GetComponent<Text>().text);
            Assert.Equal(second, GameObject.Find("SelfName").GetComponent<Text>().text);
            Assert.Equal("20", GameObject.Find("SelfGold").GetComponent<Text>().text);

            phone.Tap("Close");
            Assert.False(main.ranks.activeSelf);
            Assert.Empty(main.playerlist);
            Game.NoErrors();
        }
    }

    [Fact]
    public void ExitEndsTheProgramAndTheSelfRowFitsTheScreen()
    {
        // Boot reads 1624, then the height is put back; the expected offsetMax.y is -(140 - 140 ×
        // 1624 / 1334) / 2, about 15.22.
        Screen.height = 1624;
        Phone phone = Game.Boot();
        Screen.height = 1334;
        Vector2 offset = GameObject.Find("Mainscene").GetComponent<Mainscene>().self.GetComponent<RectTransform>().offsetMax;
        Assert.Equal(-(140f - 140f * 1624f / 1334f) / 2, offset.y, 3);
        phone.Tap("Exit");
        Assert.True(phone.Quit);
    }

    [Fact]
    public void BadServerAnswersLeaveTheMenuRunning()
    {
        string folder = Game.NewFolder();
        Directory.CreateDirectory(folder);
        // An empty saved name makes sign-in log a KeyNotFound exception while the menu goes on
        // with 0 gold and no uid.
        File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), "name=\n");
        Game.Boot(folder);
        Assert.Equal(0, Login.login.coinNum);
        Assert.Null(NetworkService.Getinstance().uid);
        Assert.Contains(Game.Log, l => l.StartsWith("Exception") && l.Contains("KeyNotFound"));

        Phone phone = Game.Boot();
        // With a forged token SelfGold stays empty, yet the first row is active and Start still
        // loads a round while logging an exception.
        NetworkService.Getinstance().token = "forged";
        phone.Tap("Rank");
        phone.Wait(0.5f);
        Assert.Equal("", GameObject.Find("SelfGold").GetComponent<Text>().text);
        Assert.True(GameObject.Find("Mainscene").GetComponent<Mainscene>().RankItems[0].gameObject.activeSelf);
        Game.Log.Clear();
        Assert.True(phone.Tap("Start"));
        Assert.NotEqual(0, phone.Scene);
        Assert.Contains(Game.Log, l => l.StartsWith("Exception"));
    }
}
