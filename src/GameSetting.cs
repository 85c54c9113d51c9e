/*
 * Loads and saves one UserSetting per player as JSON under the persistent data path, and filters
 * tutorial steps read once from the Tutorial resource. A missing settings file yields default
 * settings. SaveUserSetting writes whatever UserSetting currently holds, so it follows a
 * LoadUserSetting for the same player.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ZGC.Business.Core.Helper;

/// <summary>
/// The player's own settings, saved per player on the device, and the tutorial steps.
/// </summary>
public static class GameSetting
{
    static List<STutorial> _Tutorials;

    // Null until loaded for a player.
    public static UserSetting UserSetting { get; set; }

    public static void LoadUserSetting(string playerId)
    {
        string path = UserSettingPath(playerId);
        UserSetting = File.Exists(path) ? ZGCJSONConverter.Instance.ConvertTo<UserSetting>(File.ReadAllText(path)) : new UserSetting();
    }

    public static void SaveUserSetting(string playerId)
    {
        // Creates the folder when it is absent and does nothing when it exists, so the write below
        // has a directory to go to.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(UserSettingPath(playerId), ZGCJSONConverter.Instance.ConvertFrom(UserSetting));
    }

    public static List<STutorial> GetTutorialSettingByKeys(string key1, string key2, string key3, string key4)
    {
        // Parsed on the first call only; later calls filter the same list.
        if (_Tutorials == null) { _Tutorials = BaseDataHelper.LoadResource<List<STutorial>>("Tutorial"); }
        // All four keys must match exactly; because unused keys default to empty, a query passes
        // "" for them.
        return _Tutorials.FindAll(t => t.Key1 == key1 && t.Key2 == key2 && t.Key3 == key3 && t.Key4 == key4);
    }

    static string UserSettingPath(string playerId)
    {
        // For example, player "p1" maps to UserSetting_p1.json.
        return Path.Combine(Application.persistentDataPath, "UserSetting_" + playerId + ".json");
    }
}

public class UserSetting
{
    public int LastLevelLarge { get; set; }
    public List<string> StoryKeys { get; set; } = new List<string>();
}

// One tutorial step; unused keys are empty.
public class STutorial
{
    public string Key1 { get; set; } = string.Empty;
    public string Key2 { get; set; } = string.Empty;
    public string Key3 { get; set; } = string.Empty;
    public string Key4 { get; set; } = string.Empty;
    public string Text { get; set; }
}
