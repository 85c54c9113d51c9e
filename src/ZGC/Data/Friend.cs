/*
 * DFriendInfo holds one friend string; DFriendResult has no members at all.
 */
namespace ZGC.Data.Friend
{
    public class DFriendInfo
    {
        public string Friend { get; set; }
    }

    public class DFriendResult { }
}
