/*
 * Base data shapes parsed from JSON resources: items and lottery entries keyed by Nr, story packs
 * whose list starts empty, and three empty level classes.
 */
using System.Collections.Generic;

namespace ZGC.Data.Base
{
    public class DLevel { }

    public class DSubLevel { }

    public class DSubLevelMode { }

    public class DItem
    {
        public string Nr { get; set; }
        public string Name { get; set; }
    }

    public class DStoryPack
    {
        public List<DStory> List { get; set; } = new List<DStory>();
    }

    public class DStory
    {
        public string Text { get; set; }
    }

    public class LotteryItem
    {
        public string Nr { get; set; }
        public int Qty { get; set; }
    }
}
