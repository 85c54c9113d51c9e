/*
 * Holds the client's session state as static members of one class: fixed item numbers, state
 * strings and failure codes, plus settable slots that are filled as login, server choice, level
 * choice, battle and result data move through the game. Most slots are plain auto-properties that
 * start as null, false or zero, so readers must handle unset values. A few getters do work.
 * PlatForm and LotteryItemList fetch once and cache. DLogin builds a fresh object from the device
 * and PID on every read. Setting DBossInfo also stamps DBossInfoTime. Reset returns most slots to
 * their defaults, but some caches and settings outlive it.
 */
using GameSeed.Data;
using System.Collections.Generic;
using ZGC.Business.Core.Helper;
using ZGC.Data;
using ZGC.Data.Arena;
using ZGC.Data.Base;
using ZGC.Data.Explore;
using ZGC.Data.Friend;
using ZGC.Data.IW;
using ZGC.Data.Login;
using ZGC.Data.Main;
using ZGC.Data.Msg;
using ZGC.Data.PC;
using ZGC.Data.Store;

/// <summary>
/// 游戏数据.
/// </summary>
public static class GameData
{
    /// <summary>
    /// 游戏资源版本.
    /// </summary>
    public const int INNER_VERSION = 161;

    /// <summary>
    /// 游戏APP版本.
    /// </summary>
    public const string OUTER_VERSION = "1.6.1";

    /// <summary>
    /// 游戏平台.
    /// </summary>
    public const string PLATFORM = "Gameseed";

    /// <summary>
    /// 游戏平台.
    /// </summary>
    public const string PLATFORM_MI = "MI";

    /// <summary>
    /// 游戏平台.
    /// </summary>
    public const string PLATFORM_BAIDU = "Baidu";

    /// <summary>
    /// 游戏平台.
    /// </summary>
    public const string PLATFORM_MM = "MM";

    /// <summary>
    /// 游戏平台.
    /// </summary>
    public const string PLATFORM_WDJ = "WDJ";

    /// <summary>
    /// Property-state strings. "None" here has the same value as DBATTLE_GUARD_STATE_NONE, so a raw
    /// string comparison cannot tell which set a value came from.
    /// </summary>
    public const string DBATTLE_PROPERTY_STATE_UP = "Up";

    public const string DBATTLE_PROPERTY_STATE_DOWN = "Down";

    public const string DBATTLE_PROPERTY_STATE_NONE = "None";

    /// <summary>
    /// Guard-state strings. The "None" value is shared with the property-state set above.
    /// </summary>
    public const string DBATTLE_GUARD_STATE_ALL = "All";

    public const string DBATTLE_GUARD_STATE_ROW = "Row";

    public const string DBATTLE_GUARD_STATE_NONE = "None";

    #region ItemNr相关.

    /// <summary>
    /// 体力值道具.
    /// </summary>
    public const string REVIVAL_ITEM_NR = "311";

    /// <summary>
    /// 进阶版体力值道具.
    /// </summary>
    public const string ADVANCED_REVIVAL_ITEM_NR = "312";

    /// <summary>
    /// 铜币.
    /// </summary>
    public const string COPPER_ITEM_NR = "999";

    /// <summary>
    /// 金币.
    /// </summary>
    public const string GOLD_ITEM_NR = "996";

    /// <summary>
    /// 荣誉.
    /// </summary>
    public const string HONOR_ITEM_NR = "995";

    /// <summary>
    /// 体力值.
    /// </summary>
    public const string AMOUNT_ITEM_NR = "998";

    public const string RUNE_ITEM_NR = "308";

    public const int RUNE_AMOUNT = 10;

    /// <summary>
    /// 清除活动冷却时间的道具.
    /// </summary>
    public const string CLEAN_ITEM_NR = "321";

    /// <summary>
    /// 进阶版清除活动冷却时间的道具.
    /// </summary>
    public const string ADVANCED_CLEAN_ITEM_NR = "322";

    /// <summary>
    /// 限定礼包的道具
    /// </summary>
    public const string PRESENT_ITEM_NR = "319";

    /// <summary>
    /// 教学道具.
    /// </summary>
    public const string TUTORIAL_ITEM_NR_1 = "C101";

    public const string TUTORIAL_ITEM_NR_2 = "C104";

    public const string TUTORIAL_ITEM_NR_3 = "C103";

    #endregion.

    #region 挑战相关.

    /// <summary>
    /// 挑战状态.
    /// </summary>
    public const string CHALLENGE_STATE_NOTSTART = "NotStart";

    /// <summary>
    /// 挑战状态-等待回应.
    /// </summary>
    public const string CHALLENGE_STATE_WAIT = "Wait";

    /// <summary>
    /// 挑战状态-挑战失败.
    /// </summary>
    public const string CHALLENGE_STATE_FAIL = "Fail";

    /// <summary>
    /// 挑战状态-挑战成功.
    /// </summary>
    public const string CHALLENGE_STATE_SUCCESS = "Success";

    /// <summary>
    /// 挑战状态-正在战斗.
    /// </summary>
    public const string CHALLENGE_STATE_BATTLE = "Battle";

    #endregion.

    /// <summary>
    /// Failure codes are plain strings and are compared by value, so the exact text matters.
    /// </summary>
    public const string STORE_GOLD_INSUFFICIENT_FAILREASON = "E1106";
    public const string TRADING_GOLD_INSUFFICIENT_FAILREASON = "E1119";
    public const string REVIVAL_LEVEL_INSUFFICIENT_FAILREASON = "E1075";

    /// <summary>
    /// Backing cache for PlatForm. It stays null until the first read, and Reset does not clear it.
    /// </summary>
    private static string _Platform = null;
    /// <summary>
    /// These three links and contact data are plain settable strings. Reset leaves them unchanged.
    /// </summary>
    public static string ContactData { get; set; }
    public static string ImformationLink { get; set; }
    public static string NoticeLink { get; set; }
    /// <summary>
    /// 游戏的平台
    /// </summary>
    public static string PlatForm
    {
        // Asks the Android SDK only while the cache is null or empty. If the SDK returns an empty
        // string, each later read calls the SDK again.
        get {
            if (string.IsNullOrEmpty(_Platform))
                _Platform = GameAndroidSdk.Instance.CallAndroidSdk<string>("GetPlatformData");

            return _Platform;
        }
    }

    /// <summary>
    /// Android版本 玩家是否已登陆游戏
    /// </summary>
    public static bool IsLoginedGame { get; set; }

    /// <summary>
    /// 玩家登陆数据
    /// </summary>
    public static DLogin DLogin
    {
        get {
            // A new DLogin is built on every read, so changing PID after a read does not update an
            // object already handed out. After Reset, PID is null and so is the PID in the new
            // object.
            DLogin dLogin = new DLogin
            {
                PID = PID
            };

            // Device details come from Unity's SystemInfo at the moment of the read.
            dLogin.DeviceModel = UnityEngine.SystemInfo.deviceModel;
            dLogin.OperatingSystem = UnityEngine.SystemInfo.operatingSystem;

            // The memory size is turned into a string with the current culture's default int
            // formatting.
            dLogin.SystemMemorySize = UnityEngine.SystemInfo.systemMemorySize.ToString();

            dLogin.DeviceUID = UnityEngine.SystemInfo.deviceUniqueIdentifier;

            // Calls the SDK directly instead of using the cached PlatForm, so each DLogin read
            // makes its own SDK call.
            dLogin.Platform = GameAndroidSdk.Instance.CallAndroidSdk<string>("GetPlatformData");

            return dLogin;
        }
    }

    /// <summary>
    /// BS用线管理的键值对
    /// </summary>
    public static List<KeyValue> KeyValueList { get; set; }

    /// <summary>
    /// 检查版本回复
    /// </summary>
    public static DCheckVersionResult DCheckVersionResult { get; set; }

    /// <summary>
    /// 登陆账户数据
    /// </summary>
    public static DLoginUser DLoginUser { get; set; }

    /// <summary>
    /// 服务器Server列表
    /// </summary>
    public static List<DServer> DServerList { get; set; }

    /// <summary>
    /// 玩家选择的Server
    /// </summary>
    public static DServer DServer { get; set; }

    /// <summary>
    /// 玩家选择的PID
    /// </summary>
    public static string PID { get; set; }

    /// <summary>
    /// 玩家UserID
    /// </summary>
    public static string UserID { get; set; }

    /// <summary>
    /// 游戏角色创建数据
    /// </summary>
    public static DCreatePlayer DCreatePlayer { get; set; }

    /// <summary>
    /// 玩家活动列表
    /// </summary>
    public static List<DPlayerActivity> DPlayerActivityList { get; set; }

    /// <summary>
    /// 玩家数据.
    /// </summary>
    public static DPlayer DPlayer { get; set; }

    /// <summary>
    /// 玩家升级数据
    /// </summary>
    public static DLevelUp DLevelUp { get; set; }

    /// <summary>
    /// 玩家关卡状态数据
    /// </summary>
    public static List<DPlayerLevelState> DPlayerLevelStateList { get; set; }

    /// <summary>
    /// 公告消息列表.
    /// </summary>
    public static List<DReceiveMessage> DReceiveMessageList
    {
        // Read-only: the list instance is created once and never replaced. Code holding a
        // reference sees Reset empty it in place.
        get { return _DReceiveMessageList; }
    }
    private static List<DReceiveMessage> _DReceiveMessageList = new List<DReceiveMessage>();

    /// <summary>
    /// 玩家当前所选择的关(余有定义).
    /// </summary>
    public static DLevel DLevel { get; set; }

    /// <summary>
    /// 玩家当前所选择的小关(余有定义).
    /// </summary>
    public static DSubLevel DSubLevel { get; set; }

    /// <summary>
    /// 玩家当前所选择模式(如战斗/挑战等).
    /// </summary>
    public static DSubLevelMode DSubLevelMode { get; set; }

    /// <summary>
    /// 当前所选择模式(如战斗/挑战等)的Index
    /// </summary>
    public static int DSubLevelModeIndex { get; set; }

    /// <summary>
    /// 玩家当前所选择关卡的玩家数据.
    /// </summary>
    public static DLevelPlayData DLevelPlayData { get; set; }

    /// <summary>
    /// 玩家当前所选择玩家的敌方数据.
    /// </summary>
    public static DChallengeEnemyData DChallengeEnemyData { get; set; }

    /// <summary>
    /// 竞技玩家数据.
    /// </summary>
    public static DArenaMatch DArenaMatch { get; set; }

    /// <summary>
    /// 玩家队伍状态数据
    /// </summary>
    public static DBattleTeamStatus DBattleTeamStatus { get; set; }

    /// <summary>
    /// 计时器用于统计战斗的时间
    /// </summary>
    public static TimeWatch TimeWatch { get; set; }

    /// <summary>
    /// 当前战斗的数据(包括敌我双方玩家数据).
    /// </summary>
    public static DBattle DBattle { get; set; }

    /// <summary>
    /// 战斗结果数据.
    /// </summary>
    public static DPCBattleResult DPCBattleResult { get; set; }

    /// <summary>
    /// 关卡战斗结果
    /// </summary>
    public static DLevelPlayResult DLevelPlayResult { get; set; }

    /// <summary>
    /// 挑战战斗结果
    /// </summary>
    public static DChallengeBattleResult DChallengeBattleResult { get; set; }

    /// <summary>
    /// 竞技战斗结果
    /// </summary>
    public static DArenaBattleResult DArenaBattleResult { get; set; }

    /// <summary>
    /// Boss战斗结果
    /// </summary>
    public static DBossPlayResult DBossPlayResult { get; set; }

    /// <summary>
    /// 排行战斗结果
    /// </summary>
    public static DExploreBattleResult DExploreBattleResult { get; set; }

    /// <summary>
    /// Not touched by Reset, and neither are LastSubLevelModeIsPass, FormationUsedAmount,
    /// DontNavToLevelView or LevelUpType, so their values carry over.
    /// </summary>
    public static bool DBattleFastStart { get; set; }

    /// <summary>
    /// 是本次上次Battle结果.
    /// </summary>
    public static bool LastSubLevelModeIsPass { get; set; }

    /// <summary>
    /// 已经使用编队的数量
    /// </summary>
    public static int FormationUsedAmount { get; set; }

    /// <summary>
    /// 用于出现选择关卡界面 并且选中此关卡.
    /// </summary>
    public static bool DontNavToLevelView { get; set; }

    /// <summary>
    /// 升级类型.
    /// </summary>
    public static LevelUpType LevelUpType { get; set; }

    /// <summary>
    /// 玩家角色
    /// </summary>
    public static DPlayerCharacter DPlayerCharacter { get; set; }

    /// <summary>
    /// 玩家细心回复数据
    /// </summary>
    public static DPlayerItem DPlayerItem { get; set; }

    /// <summary>
    /// Cleared by Reset together with DPlayerItem and DPlayerCharacter.
    /// </summary>
    public static DCharacterLevelUpData DCharacterLevelUpData { get; set; }

    /// <summary>
    /// 交易大厅查找类型.
    /// </summary>
    public static string TradingSearchType { get; set; }

    /// <summary>
    /// 交易大厅查找条件.
    /// </summary>
    public static DTradingSearch DTradingSearch { get; set; }

    /// <summary>
    /// Unlike DTradingSearch and TradingSearchType, this is not cleared by Reset.
    /// </summary>
    public static DTradeSetting DTradeSetting { get; set; }

    /// <summary>
    /// 夺宝设定小项列表
    /// </summary>
    public static List<DArenaSetting> DArenaSettingList { get; set; }

    /// <summary>
    /// 夺宝的种类
    /// </summary>
    public static List<int> ArenaCategoryList { get; set; }

    /// <summary>
    /// 夺宝小项 目前所选择
    /// </summary>
    public static int ArenaCategory { get; set; }

    /// <summary>
    /// 正在匹配
    /// </summary>
    public static int ArenaAwardMatch { get; set; }

    /// <summary>
    /// 幸运轮盘 奖励列表.
    /// </summary>
    public static List<LotteryItem> LotteryItemList
    {
        get {
            // Loads the list on first read. If LotteryHelper.GetList returns null, every later
            // read calls it again.
            if (_LotteryItemList == null)
            {
                _LotteryItemList = LotteryHelper.GetList();
            }

            return _LotteryItemList;
        }
    }
    /// <summary>
    /// Not cleared by Reset, so a loaded lottery list lasts for the whole process.
    /// </summary>
    private static List<LotteryItem> _LotteryItemList = null;

    /// <summary>
    /// 是否从关卡进入战斗结果.
    /// </summary>
    public static bool BattleForLevel { get; set; }

    /// <summary>
    /// 是否从挑战进入战斗结果.
    /// </summary>
    public static bool BattleForChallenge { get; set; }

    /// <summary>
    /// 是否从竞技进入战斗结果.
    /// </summary>
    public static bool BattleForArena { get; set; }

    /// <summary>
    /// 是否从Boss进入战斗结果.
    /// </summary>
    public static bool BattleForBoss { get; set; }

    /// <summary>
    /// 是否从Boss_IS_FRIND进入战斗结果.
    /// </summary>
    public static bool BattleForBoss_IsFriend { get; set; }

    /// <summary>
    /// 是否从Explore进入战斗结果.
    /// </summary>
    public static bool BattleForExplore { get; set; }

    /// <summary>
    /// 副本奖励结果列表.
    /// </summary>
    public static Queue<DMissionCompleteResult> DMissionCompleteResultList
    {
        // Read-only queue whose instance is never replaced. Reset does not drain it, so queued
        // results survive Reset.
        get { return _DMissionCompleteResultList; }
    }
    private static Queue<DMissionCompleteResult> _DMissionCompleteResultList = new Queue<DMissionCompleteResult>();

    /// <summary>
    /// 礼包码使用开果
    /// </summary>
    public static DGiftResult DGiftResult { get; set; }

    /// <summary>
    /// 朋友请求结果
    /// </summary>
    public static DFriendResult DFriendResult { get; set; }

    /// <summary>
    /// boss血量人数显示
    /// </summary>
    public static DBossInfo DBossInfo
    {
        set {
            // Stores the value first, then records when it was set. Assigning the same object
            // again refreshes the timestamp.
            _DBossInfo = value;
            if (_DBossInfo == null)
            {
                // A null value clears the timestamp, so a null DBossInfoTime means no boss info is
                // held.
                DBossInfoTime = null;
            }
            else
            {
                // Uses local time, not UTC, so any age check must also use DateTime.Now.
                DBossInfoTime = System.DateTime.Now;
            }
        }
        get { return _DBossInfo; }
    }
    private static DBossInfo _DBossInfo = null;

    /// <summary>
    /// Only the DBossInfo setter can change this. DBossInfo_IsFriend has no matching timestamp.
    /// </summary>
    public static System.DateTime? DBossInfoTime { get; private set; }

    /// <summary>
    /// boss血量人数显示 友达
    /// </summary>
    public static DBossInfo DBossInfo_IsFriend { get; set; }

    /// <summary>
    /// 布告战斗数据.
    /// </summary>
    public static DBossPlayData DBossPlayData { get; set; }

    /// <summary>
    /// 玩家是否需要显示Boss血量人数
    /// </summary>
    public static bool NeedShowBossInfo { get; set; }

    /// <summary>
    /// 玩家已经请求过活动日历.
    /// </summary>
    public static bool RequestedActivityInfo { get; set; }

    /// <summary>
    /// Null by default and after Reset, unlike DReceiveMessageList, which is never null.
    /// </summary>
    public static List<string> NoticeList { get; set; }

    /// <summary>
    /// 重置.
    /// </summary>
    public static void Reset()
    {
        // Sets session slots back to their defaults. Not cleared here: the platform and lottery
        // caches, the mission result queue, the link and contact strings, DTradeSetting, and
        // several battle-flow flags.
        RequestedActivityInfo = false;
        NeedShowBossInfo = false;
        DBossPlayData = null;
        DBossInfo_IsFriend = null;
        // Assigned through the property setter, so DBossInfoTime is cleared as well.
        DBossInfo = null;
        DFriendResult = null;
        DGiftResult = null;
        BattleForBoss_IsFriend = false;
        BattleForBoss = false;
        BattleForArena = false;
        BattleForChallenge = false;
        BattleForLevel = false;
        BattleForExplore = false;
        DTradingSearch = null;
        TradingSearchType = null;

        DCharacterLevelUpData = null;
        DPlayerItem = null;
        DPlayerCharacter = null;

        DBattle = null;
        DPCBattleResult = null;
        DLevelPlayResult = null;
        DChallengeBattleResult = null;
        DArenaBattleResult = null;
        DBossPlayResult = null;
        DExploreBattleResult = null;

        // Empties the existing list instead of replacing it, because the property has no setter.
        DReceiveMessageList.Clear();
        DLevel = null;
        DSubLevel = null;
        DSubLevelMode = null;
        // Index goes back to zero rather than a sentinel, so zero after Reset cannot be told apart
        // from a real first mode.
        DSubLevelModeIndex = 0;
        DLevelPlayData = null;
        DChallengeEnemyData = null;
        DArenaMatch = null;
        DBattleTeamStatus = null;
        TimeWatch = null;

        KeyValueList = null;
        DCheckVersionResult = null;
        DLoginUser = null;
        DServerList = null;
        DServer = null;
        // After this, DLogin reads produce an object with a null PID until PID is set again.
        PID = null;
        UserID = null;
        DCreatePlayer = null;
        DPlayerActivityList = null;
        DPlayer = null;
        DLevelUp = null;
        // The login flag goes false here while the cached platform value is kept.
        IsLoginedGame = false;

        DArenaSettingList = null;
        ArenaCategoryList = null;
        // Both arena counters go back to zero, the same value they start with.
        ArenaCategory = 0;
        ArenaAwardMatch = 0;
        // Last step. The order of the assignments above does not matter, because each one sets an
        // independent slot.
        NoticeList = null;
    }
}
