using GameSeed.Communication.Common;

/// <summary>
/// The game's connections to its servers; the game client talks to the server the player chose.
/// </summary>
public class GameService
{
    public static GameService Instance { get; } = new GameService();

    public GameClient MainClient { get; private set; }
    public GameClient LoginClient { get; private set; }
    public GameClient GameClient { get; private set; }

    public void CloseMain()
    {
        MainClient?.Close();
    }

    public void CloseLogin()
    {
        LoginClient?.Close();
    }

    public void CloseGame()
    {
        GameClient?.Close();
    }

    // Connects when not connected; a command is then locked on its key and sent. Null only connects.
    public void PostGame(string command)
    {
        if (GameClient == null)
        {
            GameClient = new GameClient();
        }
        if (GameClient.State != ClientState.Connected)
        {
            GameClient.Connect(GameData.DServer.IP, GameData.DServer.Port);
        }
        if (command == null || GameClient.State != ClientState.Connected) { return; }

        GameController.Controller.Lock(command);
        GameClient.Send(new SocketCommand { Command = command });
    }
}
