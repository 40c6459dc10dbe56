/*
 * Reads paired command-line options, starts an in-process game server unless --server host:port is
 * given, then creates a Phone connected to that server. After one tick it reads console lines,
 * splits each into words and hands them to Run. The loop ends on quit, end of input, or when the
 * game asks to quit, and only a server this process started is disposed at the end.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: starts the stand-in game server (or joins one), starts the game, then reads the
    /// typed commands that stand in for the touch screen.
    /// </summary>
    public static class Program
    {
        const string Help = "commands: tap NAME | wait SECONDS | stick X Y SECONDS | touch X Y | doubletap X Y | "
            + "drag X1 Y1 X2 Y2 [SECONDS] | scene NAME | menu OBJECT ITEM | show | ads | quit";

        public static int Main(string[] args)
        {
            string data = "data";
            int seed = 1;
            string server = null;
            int port = 0;
            // Options are read as key/value pairs, and the loop needs a following word. A trailing
            // key with no value is ignored, and an unknown key silently consumes the word after
            // it.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data": data = args[i + 1]; break;
                    case "--seed": seed = int.Parse(args[i + 1]); break;
                    case "--server": server = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--screen":
                        // "--screen 1080x1920" splits on 'x' into width 1080 and height 1920.
                        string[] size = args[i + 1].Split('x');
                        Screen.width = int.Parse(size[0]);
                        Screen.height = int.Parse(size[1]);
                        break;
                }
            }
            GameServer.GameServer own = null;
            if (server == null)
            {
                // The printed port is own.Port, and the phone below also connects to own.Port, so
                // the two always agree even when port is left at 0.
                own = new GameServer.GameServer(port);
                Console.WriteLine("game server on 127.0.0.1:" + own.Port);
            }
            // "--server host:7000" gives host "host" and port 7000. own is only null on this path,
            // so own.Port is read only when this process started the server.
            string serverHost = server == null ? "127.0.0.1" : server.Split(':')[0];
            int serverPort = server == null ? own.Port : int.Parse(server.Split(':')[1]);
            var phone = new Phone(data, seed, serverHost, serverPort);
            // One tick lets the first scene start before the help text is printed.
            phone.Wait(Phone.Step);
            Console.WriteLine(Help);
            string line;
            while (!phone.Quit && (line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries stops repeated spaces from producing empty words. A blank
                // line becomes an empty array, which Run treats as a no-op.
                if (!Run(phone, line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                {
                    break;
                }
            }
            own?.Dispose();
            return 0;
        }

        static float F(string s)
        {
            // The invariant culture makes "0.5" parse with a dot whatever the machine's locale is.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>Runs one typed command; false on quit.</summary>
        public static bool Run(Phone phone, string[] words)
        {
            if (words.Length == 0)
            {
                return true;
            }
            try
            {
                // A command with too few words throws IndexOutOfRangeException, and a non-numeric
                // argument throws FormatException. The filter below turns both into the help text,
                // while any other exception propagates out of Run.
                switch (words[0])
                {
                    case "tap":
                        Console.WriteLine(phone.Tap(words[1]) ? "tapped " + words[1] : "no active button " + words[1]);
                        break;
                    case "wait":
                        phone.Wait(F(words[1]));
                        break;
                    case "stick":
                        Console.WriteLine(phone.Stick(new Vector2(F(words[1]), F(words[2])), F(words[3])) ? "stick released" : "no joystick");
                        break;
                    case "touch":
                        phone.Touch(new Vector2(F(words[1]), F(words[2])));
                        break;
                    case "doubletap":
                        phone.DoubleTap(new Vector2(F(words[1]), F(words[2])));
                        break;
                    case "drag":
                        // The drag duration is optional and defaults to 0.5 seconds when the sixth
                        // word is absent.
                        phone.Drag(new Vector2(F(words[1]), F(words[2])), new Vector2(F(words[3]), F(words[4])), words.Length > 5 ? F(words[5]) : 0.5f);
                        break;
                    case "scene":
                        UnityEngine.SceneManagement.SceneManager.LoadScene(words[1]);
                        // After loading by name, two steps are ticked so the new scene can be
                        // built before the next command.
                        phone.Wait(2 * Phone.Step);
                        break;
                    case "menu":
                        Console.WriteLine(phone.Menu(words[1], words[2]) ? "ran " + words[2] : "no menu item " + words[2]);
                        break;
                    case "show":
                        // phone.Scene is the active scene index, and it is mapped back to a name
                        // through the same Names table the scenes are registered from.
                        Console.WriteLine("scene " + Scenes.Names[phone.Scene]);
                        phone.Screen().ForEach(l => Console.WriteLine("  " + l));
                        break;
                    case "ads":
                        phone.Ads.Calls.ForEach(c => Console.WriteLine("  " + c));
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine(Help);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine(Help);
            }
            // A command can make the game request quit. Returning false then stops the read loop
            // in Main even though the command itself was not "quit".
            return !phone.Quit;
        }
    }
}
