using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, against a stand-in game server on loopback.</summary>
public static class Game
{
    static GameServer.GameServer shared;
    public static readonly List<string> Log = new List<string>();

    public static GameServer.GameServer Server
    {
        get { return shared ?? (shared = new GameServer.GameServer()); }
    }

    public static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    public static Phone Boot(string folder = null, int seed = 1, GameServer.GameServer server = null)
    {
        Debug.Output = Log.Add;
        Log.Clear();
        var phone = new Phone(folder ?? NewFolder(), seed, "127.0.0.1", (server ?? Server).Port);
        phone.Wait(0.2f);
        return phone;
    }

    /// <summary>Signs in, then presses Start with the other two rounds already played this cycle.</summary>
    public static Phone Round(int scene, int seed = 1)
    {
        Phone phone = Boot(seed: seed);
        Mainscene.Randoms.AddRange(new[] { 1, 2, 3 }.Where(i => i != scene));
        Assert.True(phone.Tap("Start"));
        Assert.Equal(scene, phone.Scene);
        return phone;
    }

    public static void WaitUntil(Phone phone, Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f)
        {
            phone.Wait(0.1f);
        }
        Assert.True(done(), "timed out");
    }

    /// <summary>Moves objects to a spot before each frame, for some seconds.</summary>
    public static void Hold(Phone phone, float seconds, Action place)
    {
        for (float t = 0; t < seconds; t += Phone.Step)
        {
            place();
            phone.Wait(Phone.Step);
        }
    }

    /// <summary>Holds the stick a little and returns how far the object moved on the screen.</summary>
    public static Vector3 Pushed(Phone phone, Transform self, Vector2 stick)
    {
        Vector3 start = self.position;
        Assert.True(phone.Stick(stick, 0.5f));
        return Camera.main.WorldToScreenPoint(self.position) - Camera.main.WorldToScreenPoint(start);
    }

    public static long Gold()
    {
        return Server.Find(Login.login.SelfName).Gold;
    }

    public static void NoErrors()
    {
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }
}
