// The start: does Unity's part for the game's controller, and no more. It starts the stand-in
// game server on loopback as the server the player chose, creates the controller's GameObject,
// runs frames and answers the host's input lines (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameSeed;
using Newtonsoft.Json;
using UnityEngine;
using ZGC.Data.Login;

GameServer server = new GameServer(0);
GameData.DServer = new DServer { IP = "127.0.0.1", Port = server.Port };
GameObject controller = new GameObject("GameController");
controller.AddComponent<GameController>();
Run(30);
Status();

for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : string.Empty;
    try
    {
        switch (words[0])
        {
            case "": continue;
            case "key": EngineLoop.PressKey(Enum.Parse<KeyCode>(rest)); break;
            case "focus": EngineLoop.Focus(true); break;
            case "dialog": PlatformSdk.QuitAnswer = rest; break;
            case "server":
                if (!server.Send(rest)) { Console.WriteLine("no game client is connected"); }
                break;
            case "wait": Run((int)(float.Parse(rest, CultureInfo.InvariantCulture) * 60)); break;
            case "show": Console.WriteLine(JsonConvert.SerializeObject(typeof(GameData).GetProperty(rest)?.GetValue(null))); break;
            default: Message(words[0], rest); break;
        }
        Run(30);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.GetBaseException().Message);
    }
    Status();
    if (EngineLoop.Quitted)
    {
        Console.WriteLine("quit");
        return;
    }
}

// Half a second of game time a call of 30 frames; the short sleeps let the server's lines arrive.
static void Run(int frames)
{
    for (int i = 0; i < frames; i++)
    {
        EngineLoop.Frame();
        Thread.Sleep(1);
    }
}

// A message to the controller, as the game's other scripts send it, its words as the method's arguments.
void Message(string method, string rest)
{
    string[] args = rest.Length == 0 ? new string[0] : rest.Split(' ');
    MethodInfo info = typeof(GameController).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length)
        ?? throw new ArgumentException("GameController has no " + method + " of " + args.Length + " arguments");
    controller.Send(method, GSSendType.AtOnce, info.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray());
}

void Status()
{
    AudioSource music = UnityEngine.Object.FindObjectsOfType<AudioSource>().FirstOrDefault(a => a.isPlaying);
    string posted = string.Join(" ", server.Received);
    Console.WriteLine("views: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<GameObject>().Select(g => g.name))
        + " | music: " + (music == null ? "none" : music.clip.name)
        + " | float: " + (PlatformSdk.FloatButton ? "on" : "off")
        + " | posted: " + (posted.Length == 0 ? "none" : posted));
}
