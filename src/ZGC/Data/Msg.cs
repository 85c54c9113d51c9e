/*
 * DReceiveMessage: a message's channel, sender, text and player, as strings.
 */
namespace ZGC.Data.Msg
{
    public class DReceiveMessage
    {
        public string Channel { get; set; }
        public string Sender { get; set; }
        public string Message { get; set; }
        public string Player { get; set; }
    }
}
