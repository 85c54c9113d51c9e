/*
 * One data class, DExploreBattleResult, declared without any members.
 */
namespace ZGC.Data.Explore
{
    public class DExploreBattleResult { }
}
