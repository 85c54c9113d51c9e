/*
 * DBossInfo carries a success flag and failure reason; DBossPlayData a friend flag; LevelUpType is
 * empty.
 */
namespace ZGC.Data
{
    public class LevelUpType { }

    public class DBossInfo
    {
        public bool IsSuccess { get; set; }
        public string FailReason { get; set; }
    }

    public class DBossPlayData
    {
        public bool IsFriend { get; set; }
        public string Friend { get; set; }
    }
}
