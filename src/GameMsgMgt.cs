using GameSeed;

public class GameMsgMgt
{
    public static GameMsgMgt Instance { get; } = new GameMsgMgt();

    // Shows the text in the popup view.
    public void MsgStringInfo(string text)
    {
        GameController.Controller.GetCrtr("Popup").Add("Data", text);
    }
}
