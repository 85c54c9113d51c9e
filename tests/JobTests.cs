using System;
using System.Collections.Generic;
using System.Linq;
using GameSeed;
using GameSeed.Communication.Common;
using GameSeed.Component;
using UnityEngine;
using Xunit;
using ZGC.Data;
using ZGC.Data.Login;
using ZGC.Data.Main;
using ZGC.Data.Msg;
using ZGC.Data.Store;

public class JobTests : GameTest
{
    [Fact]
    public void Start_AwakeSetsUpAndStartShowsStartView()
    {
        Assert.Same(Controller, GameController.Controller);
        // After the constructor's single frame the scene holds exactly these two GameObjects, in
        // creation order, which is the order Views reports.
        Assert.Equal(new[] { "GameController", "StartView" }, Views);
        Assert.NotNull(Controller.GetComponent<GameCMDListener>());
        Assert.NotNull(Controller.GetComponent<MobclickAgent>());
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void Screens_SwitchWithOverlaysAndFloatButton()
    {
        Send("GoToView", "MainView");
        // The names are sorted so the check does not depend on the order in which the main screen
        // and its overlays were created.
        Assert.Equal("ChatView GameController MainPlayerInfoView MainView MenuView", string.Join(" ", Views.OrderBy(v => v)));
        Assert.True(PlatformSdk.FloatButton);
        Send("GoToView", "ArenaView");
        Assert.Equal("ArenaPlayerInfoView ArenaView ChatView GameController", string.Join(" ", Views.OrderBy(v => v)));
        Send("GoToView", "BattleView");
        // Unsorted and exactly two names: the battle screen brings no overlays, and the float
        // button is turned off.
        Assert.Equal(new[] { "GameController", "BattleView" }, Views);
        Assert.False(PlatformSdk.FloatButton);
        // GoToPreView goes back to the arena, and the later GoToView must reuse the very object
        // the arena's creator already holds.
        Send("GoToPreView");
        GameObject arena = Controller.GetCrtr("ArenaView").Get();
        Assert.NotNull(arena);
        Send("GoToView", "ArenaView");
        Assert.Same(arena, Controller.GetCrtr("ArenaView").Get());
        Assert.Contains("ChatView", Views);
    }

    [Fact]
    public void BackKey_ClosesPopupFirstAndQuitsOnlyOnLogout()
    {
        Send("GoToView", "BattleView");
        // PressKey sets Input.keyUp for the next frame only; half a second of frames on the battle
        // screen must not bring up the SDK quit prompt.
        EngineLoop.PressKey(KeyCode.Escape);
        Seconds(0.5f);
        Assert.DoesNotContain("CallSdk 1", PlatformSdk.Calls);

        Send("GoToView", "MainView");
        // With no lines this only connects the client, so that the quit at the end has a
        // connection over which to send M_LO.
        Receive();
        GameMsgMgt.Instance.MsgStringInfo("open");
        // The stub SDK answers the prompt with the cancel label, so the game must keep running.
        PlatformSdk.QuitAnswer = "取消";
        EngineLoop.PressKey(KeyCode.Escape);
        // Seconds(0.2f) is 12 frames and Seconds(0.1f) 6 more, so the prompt call must first
        // appear between frames 13 and 18 after the press.
        Seconds(0.2f);
        Assert.DoesNotContain("CallSdk 1", PlatformSdk.Calls);
        Seconds(0.1f);
        Assert.Contains("CallSdk 1", PlatformSdk.Calls);
        Assert.False(EngineLoop.Quitted);

        // A queued message lets the test check that quitting clears the message list.
        GameData.DReceiveMessageList.Add(new DReceiveMessage());
        PlatformSdk.QuitAnswer = "退出游戏";
        EngineLoop.PressKey(KeyCode.Escape);
        // Choosing the quit label ends the app, empties the list, drops the client, and sends
        // logout to the server.
        Seconds(0.3f);
        Assert.True(EngineLoop.Quitted);
        Assert.Empty(GameData.DReceiveMessageList);
        Assert.Equal(ClientState.None, State);
        // M_LO is read on the server's thread, so the test waits for it instead of asserting at
        // once.
        Until(() => Server.Received.Contains("M_LO"));
    }

    [Fact]
    public void Resume_ReconnectsOnMainScreensWhenNotLocked()
    {
        // Focus on the start screen does not connect.
        EngineLoop.Focus(true);
        Assert.Equal(ClientState.None, State);
        Send("GoToView", "MainView");
        // A held lock blocks the reconnect as well; only once it is released does focus connect.
        Controller.Lock("B_S");
        EngineLoop.Focus(true);
        Assert.Equal(ClientState.None, State);
        Controller.UnLock("B_S");
        EngineLoop.Focus(true);
        Assert.Equal(ClientState.Connected, State);
        // Six frames later the server has still received nothing, so reconnecting sends no command
        // by itself.
        Seconds(0.1f);
        Assert.Empty(Server.Received);
    }

    [Fact]
    public void PostGame_FailedConnectSendsAndLocksNothing()
    {
        // With the server stopped the connect fails, the command goes nowhere and no input lock is
        // left behind.
        Server.Stop();
        GameService.Instance.PostGame("B_S");
        Assert.Equal(ClientState.None, State);
        Assert.False(Controller.Locking);
    }

    [Theory]
    [InlineData("M_I")]
    [InlineData("M_M")]
    public void KickedAndMaintenance_CloseGameAndGoToStart(string command)
    {
        Send("GoToView", "MainView");
        // The lock is set first so the test can check that these commands clear it, besides
        // dropping the client, showing a popup and returning to the start screen.
        Controller.Lock("B_S");
        Receive(command);
        Until(() => Views.Contains("StartView"));
        Assert.Equal(ClientState.None, State);
        Assert.Contains("Popup", Views);
        Assert.False(Controller.Locking);
    }

    [Fact]
    public void PlayerData_FullThenMergedAndSorted()
    {
        Receive("M_FPI {'ID':'p1','Name':'A','CardList':[{'ID':'c1','Nr':'C101','Qty':1},{'ID':'c2','Nr':'C103','Qty':1}],"
            + "'EquimList':[{'ID':'e1','Nr':'401','Qty':1}],'ItemList':[{'ID':'i1','Nr':'311','Qty':1}]}");
        Until(() => GameData.DPlayer != null);
        // The full player info also loads that player's user setting.
        Assert.NotNull(GameSetting.UserSetting);

        // M_PI merges: c1 is replaced, c3 is added, c2 is kept from before, and EquimList, absent
        // here, stays as it was.
        Receive("M_PI {'ID':'p1','Name':'B','Level':3,'CardList':[{'ID':'c1','Nr':'C104','Qty':1},{'ID':'c3','Nr':'C104','Qty':5}],"
            + "'ItemList':[{'ID':'i2','Nr':'312','Qty':1},{'ID':'i3','Nr':'311','Qty':4}]}");
        Until(() => GameData.DPlayer.Name == "B");
        Assert.Equal(3, GameData.DPlayer.Level);
        // Expected order: c3 (C104, Qty 5) before c1 (C104, Qty 1), then c2 (C103); for items, i3
        // (311, Qty 4) before i1 (311, Qty 1), then i2 (312).
        Assert.Equal(new[] { "c3", "c1", "c2" }, GameData.DPlayer.CardList.Select(c => c.ID));
        Assert.Equal(new[] { "i3", "i1", "i2" }, GameData.DPlayer.ItemList.Select(c => c.ID));
        Assert.Equal("e1", Assert.Single(GameData.DPlayer.EquimList).ID);
    }

    [Fact]
    public void Levels_MergeByIdAndLevelUpSavesSetting()
    {
        // Player p2 arrives first, so a user setting exists for the level-up checks below.
        Receive("M_FPI {'ID':'p2'}", "M_FLI [{'ID':'1'},{'ID':'2'}]");
        Until(() => GameData.DPlayerLevelStateList != null);
        // M_LI merges by ID: level 1 keeps its object, level 2 gets the new object, and level 3 is
        // appended.
        DPlayerLevelState first = GameData.DPlayerLevelStateList[0], second = GameData.DPlayerLevelStateList[1];
        Receive("M_LI [{'ID':'2'},{'ID':'3'}]");
        Until(() => GameData.DPlayerLevelStateList.Count == 3);
        Assert.Equal(new[] { "1", "2", "3" }, GameData.DPlayerLevelStateList.Select(l => l.ID));
        Assert.Same(first, GameData.DPlayerLevelStateList[0]);
        Assert.NotSame(second, GameData.DPlayerLevelStateList[1]);

        // With fast start set, the level-up saves the setting while LastLevelLarge is 7, and the
        // reload from disk proves it.
        GameSetting.UserSetting.LastLevelLarge = 7;
        GameData.DBattleFastStart = true;
        Receive("M_LU {}");
        Until(() => GameData.DLevelUp != null);
        GameData.DBattleFastStart = false;
        GameSetting.LoadUserSetting("p2");
        Assert.Equal(7, GameSetting.UserSetting.LastLevelLarge);
        // DLevelUp is cleared so Until waits for the second level-up, which without fast start
        // sets LastLevelLarge back to 0 even though 7 was just loaded.
        GameData.DLevelUp = null;
        Receive("M_LU {}");
        Until(() => GameData.DLevelUp != null);
        Assert.Equal(0, GameSetting.UserSetting.LastLevelLarge);
    }

    [Fact]
    public void MissionRewards_ShowOneAtATime()
    {
        GamePRFCreator views = Controller.GetCrtr("MissionComplete");
        // Of the three results, the wait ends with one reward view shown and one result still
        // queued.
        Receive("M_MC {'IsSuccess':false}", "M_MC {'IsSuccess':true}", "M_MC {'IsSuccess':true}");
        Until(() => views.Get() != null && GameData.DMissionCompleteResultList.Count == 1);
        // Six more frames still leave a single view, because the queued result waits for the shown
        // one.
        Seconds(0.1f);
        Assert.Single(views.GetAll());
        // Destroying the shown view lets the queued result open a new view and empties the queue.
        UnityEngine.Object.Destroy(views.Get());
        Until(() => views.Get() != null);
        Assert.Empty(GameData.DMissionCompleteResultList);
    }

    [Fact]
    public void Chat_SystemToMarqueeOthersToList()
    {
        // The System message only goes to the marquee; the World message is the only one listed.
        Receive("MS_R {'Channel':'System','Sender':'GM','Message':'hi'}", "MS_R {'Channel':'World','Sender':'A','Message':'yo'}");
        Until(() => GameData.DReceiveMessageList.Count == 1 && Views.Contains("Marquee"));
        Assert.Equal("World", GameData.DReceiveMessageList[0].Channel);
    }

    [Fact]
    public void Trade_SettingAndSoldNotices()
    {
        // Three notices come from one T_SI and two T_OSI entries; M_TS adds none and only sets the
        // trade setting.
        Receive("M_TS {}", "T_SI {'ItemNr':'311','Qty':2,'Price':100,'Commission':10}",
            "T_OSI [{'ItemNr':'312','Qty':1,'Price':50,'Commission':5},{'ItemNr':'311','Qty':3,'Price':30,'Commission':3}]");
        Until(() => GameData.DReceiveMessageList.Count == 3);
        Assert.NotNull(GameData.DTradeSetting);
        DReceiveMessage notice = GameData.DReceiveMessageList[0];
        Assert.Equal(("Notice", "系统消息"), (notice.Channel, notice.Sender));
        // The amount is Price minus Commission, 100 − 10 = 90, while Qty 2 is shown on its own;
        // the bracketed codes wrap the highlighted parts.
        Assert.Equal("您的 [ffcc00]体力药水[-] 已卖出 [ffcc00]2[-] 个，共获得 [ffcc00]90金币[-]", notice.Message);
        // The second notice is the first T_OSI entry, item 312.
        Assert.Contains("高级体力药水", GameData.DReceiveMessageList[1].Message);
    }

    [Fact]
    public void Friends_AddedAndBrokenNotices()
    {
        Receive("F_MI {'Friend':'Bob'}", "F_BOI {'Friend':'Ann'}");
        Until(() => GameData.DReceiveMessageList.Count == 2);
        Assert.Equal("玩家 [00ccff]Bob[-] 加您为好友", GameData.DReceiveMessageList[0].Message);
        // Each notice keeps the other player's name in Player, in arrival order.
        Assert.Equal(new[] { "Bob", "Ann" }, GameData.DReceiveMessageList.Select(m => m.Player));
    }

    [Fact]
    public void Challenge_EnemySetThenCleared()
    {
        Receive("C_P {'EnemyData':{}}");
        Until(() => GameData.DChallengeEnemyData != null);
        // C_R with no body clears the enemy data.
        Receive("C_R");
        Until(() => GameData.DChallengeEnemyData == null);
    }

    [Fact]
    public void Boss_InfoSetKeptOnFailureClearedAndFormation()
    {
        Receive("BS_I {'IsSuccess':true}");
        Until(() => GameData.DBossInfo != null);
        DBossInfo info = GameData.DBossInfo;
        // A failed BS_I shows a popup for its reason and keeps the earlier info object.
        Receive("BS_I {'IsSuccess':false,'FailReason':'E1106'}");
        Until(() => Views.Contains("Popup"));
        Assert.Same(info, GameData.DBossInfo);
        // Parse turns a known code into its text and returns an unknown code unchanged.
        Assert.Equal(("金币不足", "E9"), (MsgCore.Parse("E1106"), MsgCore.Parse("E9")));
        // BS_I with no body clears both the info and its timestamp.
        Receive("BS_I");
        Until(() => GameData.DBossInfo == null);
        Assert.Null(GameData.DBossInfoTime);

        // The formation screen appears on the next frame, not during the call.
        GameController.GoToFormationByBoss(true, "Bob");
        Assert.DoesNotContain("FormationView", Views);
        EngineLoop.Frame();
        Assert.Contains("FormationView", Views);
        Assert.True(GameData.BattleForBoss && GameData.BattleForBoss_IsFriend && !GameData.BattleForLevel);
        Assert.Equal("Bob", GameData.DBossPlayData.Friend);
    }

    [Fact]
    public void Arena_CategoryList()
    {
        Receive("M_AMI [1,2]");
        Until(() => GameData.ArenaCategoryList != null);
        Assert.Equal(new[] { 1, 2 }, GameData.ArenaCategoryList);
    }

    [Fact]
    public void Notices_LinkListAndMarqueeTiming()
    {
        GamePRFCreator marquee = Controller.GetCrtr("Marquee");
        // M_N takes the rest of the line, spaces included, as the link; an empty M_NL list sets
        // NoticeList but starts no marquee.
        Receive("M_N http://notice/a b", "M_NL []");
        Until(() => GameData.NoticeList != null);
        Assert.Equal("http://notice/a b", GameData.NoticeLink);
        Assert.Empty(marquee.GetAll());
        Receive("M_NL ['a','b']");
        Until(() => marquee.GetAll().Count == 1);

        // After MarqueeComplete the next marquee comes between 29 and 31 seconds later, that is
        // 1740 to 1860 frames.
        Send("MarqueeComplete");
        Seconds(29);
        Assert.Single(marquee.GetAll());
        Seconds(2);
        Assert.Equal(2, marquee.GetAll().Count);
        // A completion followed by an inserted text gives a third marquee within 31 seconds.
        Send("MarqueeComplete");
        Send("MarqueeInsert", "news");
        Seconds(31);
        Assert.Equal(3, marquee.GetAll().Count);
    }

    [Fact]
    public void InputLock_UntilReplyAndLockViewReused()
    {
        GamePRFCreator locks = Controller.GetCrtr("Lock");
        Receive();
        // Posting a command locks input at once, before the server has seen it.
        GameService.Instance.PostGame("B_S");
        Assert.True(Controller.Locking);
        GameObject view = locks.Get();
        Until(() => Server.Received.Contains("B_S"));
        // The lock lasts until the server answers with the same command, and its view then leaves
        // the creator's list.
        Receive("B_S");
        Until(() => !Controller.Locking);
        Assert.Empty(locks.GetAll());
        // Posting M_LO takes no lock.
        GameService.Instance.PostGame("M_LO");
        Assert.False(Controller.Locking);

        // Locking again reuses the kept view object and sends it one Reset message, which the
        // probe counts.
        ResetProbe probe = view.AddComponent<ResetProbe>();
        Controller.Lock("A");
        Assert.Same(view, locks.Get());
        Assert.Equal(1, probe.Resets);
        // ClearLock destroys the view, and the stub's equality then makes it compare equal to
        // null.
        Controller.ClearLock();
        Assert.False(Controller.Locking);
        Assert.True(view == null);
    }

    /// <summary>
    /// Counts Reset messages; Call reaches this private method by name, as the engine does.
    /// </summary>
    class ResetProbe : MonoBehaviour
    {
        public int Resets;

        void Reset()
        {
            Resets++;
        }
    }

    [Fact]
    public void Tutorial_ShowsMatchingSteps()
    {
        // An unknown key shows nothing and leaves Tutorialing false, while Main with Level matches
        // two steps.
        Assert.False(Controller.Tutorial("Nothing"));
        Assert.False(GameController.Tutorialing);
        Assert.True(Controller.Tutorial("Main", "Level"));
        Assert.True(GameController.Tutorialing);
        Assert.Equal(2, GameSetting.GetTutorialSettingByKeys("Main", "Level", "", "").Count);
        Controller.TutorialNext();
    }

    [Fact]
    public void Story_OncePerKeyAndSaved()
    {
        Receive("M_FPI {'ID':'p3'}");
        Until(() => GameSetting.UserSetting != null);
        // Story(1) plays once; calling it again and calling unknown key 9 both return false, and
        // Story(1, "2") counts as a separate key.
        Assert.True(Controller.Story(1));
        Assert.True(GameController.Storying);
        Assert.False(Controller.Story(1));
        Assert.False(Controller.Story(9));
        Assert.True(Controller.Story(1, "2"));
        GameSetting.LoadUserSetting("p3");
        // Keys are saved as the id, a dash and the subkey, so the reload gives "1-" and "1-2".
        Assert.Equal(new[] { "1-", "1-2" }, GameSetting.UserSetting.StoryKeys);
    }

    [Fact]
    public void UserSetting_LoadedPerPlayer()
    {
        Receive("M_FPI {'ID':'p4'}");
        Until(() => GameSetting.UserSetting != null);
        // p4's saved 3 is not seen by p5, who starts at 0, and it returns when p4 logs in again.
        GameSetting.UserSetting.LastLevelLarge = 3;
        Controller.SaveUserSetting();
        Receive("M_FPI {'ID':'p5'}");
        Until(() => GameData.DPlayer.ID == "p5");
        Assert.Equal(0, GameSetting.UserSetting.LastLevelLarge);
        Receive("M_FPI {'ID':'p4'}");
        Until(() => GameData.DPlayer.ID == "p4");
        Assert.Equal(3, GameSetting.UserSetting.LastLevelLarge);
    }

    [Fact]
    public void Music_FollowsScreensOnceSettingLoaded()
    {
        Send("GoToView", "MainView");
        // Before any user setting is loaded, changing screens creates no AudioSource.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<AudioSource>());
        GameSetting.LoadUserSetting("p6");
        string[] played = new[] { "BattleView", "BattleWinView", "BattleLoseView", "MainView" }.Select(view =>
        {
            Send("GoToView", view);
            return GameAudio.Instance.GetComponent<AudioSource>().clip.name;
        }).ToArray();
        Assert.Equal(new[] { "Music/Battle", "Music/Win", "Music/Lose", "Music/Main" }, played);
        AudioClip main = GameAudio.Instance.GetComponent<AudioSource>().clip;
        // The arena keeps the same clip object as the main screen.
        Send("GoToView", "ArenaView");
        Assert.Same(main, GameAudio.Instance.GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void GameData_PlatformLoginResetBossTimeLottery()
    {
        // PlatForm reads GAME_PLATFORM on first use and keeps it, so changing the variable to WDJ
        // still gives MI.
        Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
        Assert.Null(GameData.PlatForm);
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "MI");
        Assert.Equal("MI", GameData.PlatForm);
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "WDJ");
        Assert.Equal("MI", GameData.PlatForm);

        GameData.PID = "pid";
        DLogin login = GameData.DLogin;
        // DLogin reads the variable afresh, so it reports WDJ while PlatForm stays MI.
        Assert.Equal(("pid", SystemInfo.deviceModel, SystemInfo.deviceUniqueIdentifier, "WDJ"),
            (login.PID, login.DeviceModel, login.DeviceUID, login.Platform));
        Assert.Equal(SystemInfo.systemMemorySize.ToString(), login.SystemMemorySize);

        // Setting DBossInfo stamps DBossInfoTime; Reset clears that time, PID and the messages,
        // but keeps the trade setting and the stored platform.
        GameData.DBossInfo = new DBossInfo();
        Assert.NotNull(GameData.DBossInfoTime);
        GameData.DTradeSetting = new DTradeSetting();
        GameData.DReceiveMessageList.Add(new DReceiveMessage());
        GameData.Reset();
        Assert.Null(GameData.DBossInfoTime);
        Assert.Null(GameData.PID);
        Assert.Empty(GameData.DReceiveMessageList);
        Assert.NotNull(GameData.DTradeSetting);
        Assert.Equal("MI", GameData.PlatForm);

        // The lottery list is built once and the same list is returned on each later read.
        List<ZGC.Data.Base.LotteryItem> lottery = GameData.LotteryItemList;
        Assert.NotEmpty(lottery);
        Assert.Same(lottery, GameData.LotteryItemList);
    }
}
