/*
 * Checks table lookups, the NetworkService JSON helpers, and requests to the game server the
 * booted phone signs in to, including one dropped and restarted on the same port.
 */
using System.Threading;
using Data;
using SimpleJson;
using Xunit;

public class TableAndNetworkTests
{
    [Fact]
    public void TablesLoadAndRowsAreFoundByIdAndByName()
    {
        Game.Boot();
        RandomName byId = TableHelper.FindById<RandomName>(3);
        Assert.NotNull(byId);
        Assert.Same(byId, TableHelper.FindByName<RandomName>(byId.first_name));
        int rows = 0;
        // ForEach stops once the callback returns true; ++rows == 2 is true on the second row, so
        // rows ends at 2.
        TableHelper.GetTable<RandomName>().ForEach(row => ++rows == 2);
        Assert.Equal(2, rows);
        Assert.Null(TableHelper.FindById<RandomName>(999));
    }

    [Fact]
    public void JsonHelpersPairArgumentsAndNeverReturnNullForBadText()
    {
        // With an odd argument count the unpaired trailing key is dropped, leaving one pair.
        JsonObject odd = NetworkService.GetJson("a", 1, "b");
        Assert.Single(odd);
        Assert.Equal(1, odd["a"]);
        // Broken text gives an empty object, a JSON array gives null, and whole numbers come back
        // as long.
        Assert.Empty(NetworkService.ToJson("{not json"));
        Assert.Null(NetworkService.ToJson("[1, 2]"));
        Assert.Equal(5L, NetworkService.ToJson("{\"gold\": 5}")["gold"]);
    }

    [Fact]
    public void RequestNoticeAndReconnectReachTheServer()
    {
        Game.Boot();
        NetworkService net = NetworkService.Getinstance();
        net.Notice("game.playerHandler.update", NetworkService.GetJson("gold", 77, "trophy", 1));
        // Notice gives no reply, so the test polls up to 50 × 20 ms for the server's gold to
        // change.
        for (int i = 0; i < 50 && Game.Gold() != 77; i++)
        {
            Thread.Sleep(20);
        }
        Assert.Equal(77, Game.Gold());
        Assert.DoesNotContain(Game.Log, l => l.Contains("DISCONNECTED"));

        net.ReConnect(true);
        JsonObject reply = null;
        net.Request("connector.entryHandler.loadPlayer", NetworkService.GetJson("uid", net.uid, "token", net.token), r => reply = r);
        // reply is read right after Request, so the callback has run by then.
        Assert.Equal(77L, (reply["player"] as JsonObject)["gold"]);
    }

    [Fact]
    public void ADroppedConnectionIsBuiltAgainForALaterRequest()
    {
        var first = new GameServer.GameServer();
        Game.Boot(null, 1, first);
        first.Dispose();
        using (var second = new GameServer.GameServer(first.Port))
        {
            JsonObject reply = null;
            // Up to three attempts let a later request rebuild the connection to the second server
            // on the same port.
            for (int i = 0; i < 3 && reply == null; i++)
            {
                NetworkService.Getinstance().Request("gate.gateHandler.login", NetworkService.GetJson("id", "again"), r => reply = r);
            }
            Assert.Equal(200L, reply["code"]);
        }
    }
}
