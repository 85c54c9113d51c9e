using System.Collections.Generic;
using ZGC.Business.Core.Helper;

/// <summary>
/// The player-facing text of a server failure code; an unknown code comes back as it is.
/// </summary>
public static class MsgCore
{
    static Dictionary<string, string> _Texts;

    public static string Parse(string reason)
    {
        if (_Texts == null) { _Texts = BaseDataHelper.LoadResource<Dictionary<string, string>>("MsgCore"); }
        string text;
        return reason != null && _Texts.TryGetValue(reason, out text) ? text : reason;
    }
}
