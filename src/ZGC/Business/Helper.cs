/*
 * Wraps Newtonsoft.Json conversion and lazily reads base data from JSON text assets: items looked
 * up by number, story lists keyed by level or by level and sub-level, and lottery entries. Also
 * swaps chat markers for label colour tags.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using ZGC.Data.Base;

namespace ZGC.Business.Core.Helper
{
    public class ZGCJSONConverter
    {
        public static ZGCJSONConverter Instance { get; } = new ZGCJSONConverter();

        public T ConvertTo<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public string ConvertFrom(object data)
        {
            return JsonConvert.SerializeObject(data);
        }
    }

    /// <summary>
    /// The base data: items and battle stories, from the data files under Resources.
    /// </summary>
    public static class BaseDataHelper
    {
        static List<DItem> _Items;
        static Dictionary<string, List<DStory>> _Stories;

        public static DItem GetItem(string nr)
        {
            if (_Items == null) { _Items = LoadResource<List<DItem>>("Item"); }
            // Null when no item has that number.
            return _Items.Find(i => i.Nr == nr);
        }

        public static DStoryPack GetBattleStory(int level)
        {
            // Level 3 looks up the key "3".
            return GetStory(level.ToString());
        }

        public static DStoryPack GetSubBattleStory(int level, string subLevel)
        {
            // Level 3 with sub-level "2" looks up the key "3-2".
            return GetStory(level + "-" + subLevel);
        }

        static DStoryPack GetStory(string key)
        {
            if (_Stories == null) { _Stories = LoadResource<Dictionary<string, List<DStory>>>("Story"); }
            List<DStory> list;
            // An unknown key gives a pack with an empty list, never null.
            return new DStoryPack { List = _Stories.TryGetValue(key, out list) ? list : new List<DStory>() };
        }

        internal static T LoadResource<T>(string path)
        {
            // Each call parses the asset again; GetItem and GetStory cache the result, while
            // LotteryHelper.GetList does not.
            return ZGCJSONConverter.Instance.ConvertTo<T>(Resources.Load<TextAsset>(path).text);
        }
    }

    public static class MessageHelper
    {
        // ╀…╂ marks an item or an amount, ≌…∈ a player's name; the chat label shows each in its colour.
        public static string TransferTo(string text)
        {
            return text.Replace("╀", "[ffcc00]").Replace("╂", "[-]").Replace("≌", "[00ccff]").Replace("∈", "[-]");
        }
    }

    public static class LotteryHelper
    {
        public static List<LotteryItem> GetList()
        {
            return BaseDataHelper.LoadResource<List<LotteryItem>>("Lottery");
        }
    }
}
