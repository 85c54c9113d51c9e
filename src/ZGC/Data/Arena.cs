/*
 * Three data classes with no members: DArenaMatch, DArenaBattleResult and DArenaSetting.
 */
namespace ZGC.Data.Arena
{
    public class DArenaMatch { }

    public class DArenaBattleResult { }

    public class DArenaSetting { }
}
