/*
 * Battle and challenge data classes; only DChallengePlayResult has a member, its enemy data, which
 * is itself empty.
 */
namespace ZGC.Data.PC
{
    public class DLevelPlayData { }

    public class DChallengeEnemyData { }

    public class DChallengePlayResult
    {
        public DChallengeEnemyData EnemyData { get; set; }
    }

    public class DBattleTeamStatus { }

    public class DBattle { }

    public class DPCBattleResult { }

    public class DLevelPlayResult { }

    public class DChallengeBattleResult { }
}
