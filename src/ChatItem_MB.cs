using UnityEngine;
using ZGC.Data.Msg;

/// <summary>
/// The chat line's script; the marquee uses its one-line text of a message.
/// </summary>
public class ChatItem_MB : MonoBehaviour
{
    public static string ConvertMsgText(DReceiveMessage message)
    {
        return message.Sender + "：" + message.Message;
    }
}
