/*
 * One data class, DBossPlayResult, declared without any members at all.
 */
namespace ZGC.Data.IW
{
    public class DBossPlayResult { }
}
