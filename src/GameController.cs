/*
 * Acts as the one scene-wide controller: it keeps a static reference to itself, switches the
 * full-screen view along with the side panels that go with it, and turns server commands into
 * updates of the shared GameData store and on-screen notices. Handlers that take a SocketCommand
 * deserialize its Data and write it into GameData, and view switches, notices and popups read that
 * same store. Lock and UnLock count outstanding request keys so one overlay stays up until every
 * key is released, and ClearLock drops them all when a session ends. Notices cycle through a
 * marquee on a 30-second timer, and mission-complete popups are queued and shown one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GameSeed;
using GameSeed.Communication.Common;
using GameSeed.Component;
using ZGC.Business.Core.Helper;
using ZGC.Business.Player;
using ZGC.Data;
using ZGC.Data.Msg;
using ZGC.Data.PC;
using ZGC.Data.Base;
using ZGC.Data.Main;
using ZGC.Data.Friend;
using ZGC.Data.Store;

#region Controller
/// <summary>
/// Awake overwrites Controller, so the static members below (Tutorialing, Storying,
/// GoToFormationByBoss) act on whichever instance woke last.
/// </summary>
public class GameController : MonoBehaviour
{
    #region base

    public static GameController Controller
    {
        get;
        private set;
    }

    void Awake()
    {
        // Set in Awake rather than Start so that other objects can reach the controller through
        // the static property before the first frame.
        Controller = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;//设置屏幕常亮
        Application.targetFrameRate = 0;//设置帧频为默认
        this.GetOrAddC<GameCMDListener>();

        this.GetOrAddC<MobclickAgent>();
    }

    void OnDestroy()
    {
        // Closes the main, login and game channels of GameService when the controller is
        // destroyed, so none of them stay open after it.
        GameService.Instance.CloseMain();
        GameService.Instance.CloseLogin();
        GameService.Instance.CloseGame();
    }

    void Start()
    {
        // This first switch runs with no current view, so no previous key is recorded.
        this.Send("GoToView", GSSendType.AtOnce, "StartView");
    }

    void Update()
    {
        #region Event

        //判断退出
        if (Input.GetKeyUp(KeyCode.Escape))
        {
           // Escape is ignored during battle and formation, and isEnterExit stops a second Exit
           // from starting while the first is still waiting on the SDK.
           if(_ViewCreator.Key != "BattleView" && _ViewCreator.Key != "FormationView")
            {
               if (!isEnterExit)
               {
                   this.Send("Exit");
               }
           }
        }
        #endregion
    }

    void OnApplicationFocus(bool focus)
    {
        if (!focus) { return; }
        // While any lock key is held, regaining focus posts nothing, so no extra request goes out
        // on top of a pending one.
        if (Locking) { return; }
        if (_ViewCreator != null)
        {
            // Pre-login screens are skipped; on any other view a null command is posted to the
            // game channel when the app regains focus.
            switch (_ViewCreator.Key)
            {
                case "StartView":
                case "UpdateView":
                case "LoginView":
                case "ServerView":
                    break;
                default:
                    GameService.Instance.PostGame(null);
                    break;
            }
        }
    }

    /// <summary>
    /// Set by Exit and cleared only in LogOut, so it spans the whole round trip to the Android quit
    /// dialog.
    /// </summary>
    bool isEnterExit = false;

    IEnumerator Exit()
    {
        isEnterExit = true;
        // An open popup is closed first, and the 0.25 second wait gives it time to finish closing
        // before the quit call.
        if (this.GetCrtr("Popup").Get() != null)
        {
            this.GetCrtr("Popup").Get().Send("Close_Click");
            yield return new WaitForSeconds(0.25f);
        }

        CallAndroidQuit();
    }

    void CallAndroidQuit()
    {
        // Code 1 is passed with a callback; inside it the quit data is read from the SDK and
        // handed to LogOut.
        GameAndroidSdk.Instance.CallAndroidSdk(() =>
        {
            LogOut(GameAndroidSdk.Instance.CallAndroidSdk<string>("GetQuitData"));
        }, "CallSdk", 1);
    }

    void LogOut(string result)
    {
        // Cleared before the check so that Escape works again after the player cancels the quit.
        isEnterExit = false;
        // Only this exact string continues; any other result, including null, just returns and the
        // game keeps running.
        if (result != "退出游戏") { return; }

        GameData.DReceiveMessageList.Clear();
        // M_LO is posted only when a game client exists and its state is not None, so quitting
        // before login skips the logout message.
        if (GameService.Instance.GameClient != null && GameService.Instance.GameClient.State != ClientState.None)
        {
            GameService.Instance.PostGame("M_LO");
            GameService.Instance.CloseGame();
        }
        Application.Quit();
    }
    #endregion

    #region View板块

    /// <summary>
    /// Holds the creator of the current full-screen view; its Key is what Update,
    /// OnApplicationFocus and GoToView compare against.
    /// </summary>
    GamePRFCreator _ViewCreator;//当前界面

    /// <summary>
    /// Updated only when switching to a different key, so GoToPreView returns to the last view
    /// actually left.
    /// </summary>
    string _PreViewKey;//前一个界面的key

    /// <summary>
    /// 跳转界面
    /// </summary>
    /// <param name="key"></param>
    void GoToView(string key)
    {
        // The chat view is closed on every call, even when the requested key matches the current
        // view.
        if (this.GetCrtr("ChatView").Get() != null)
        {
            this.GetCrtr("ChatView").Get().Send("Close_Click");
        }
        if (_ViewCreator != null)
        {
            // Asking for the current view returns early, leaving panels, music and the previous
            // key untouched.
            if (_ViewCreator.Key == key) { return; }
            else
            {
                _PreViewKey = _ViewCreator.Key;
                _ViewCreator.RemoveAll();
            }
        }
        // The first switch picks the side panels: pre-game, formation and battle screens hide all
        // of them; ArenaView shows the arena info panel and chat; any other key shows main info,
        // menu and chat. For example, going to BattleView hides MenuView and the floating button.
        switch (key)
        {
            case "StartView":
            case "UpdateView":
            case "LoginView":
            case "ServerView":
            case "CreateView":
            case "FormationView":
            case "BattleView":
            case "BattleWinView":
            case "BattleLoseView":
                RemoveView("ArenaPlayerInfoView");
                RemoveView("MainPlayerInfoView");
                RemoveView("MenuView");
                RemoveView("ChatView");
                CallAndroidFloatButton(false);
                break;
            case "ArenaView":
                AddView("ArenaPlayerInfoView");
                RemoveView("MainPlayerInfoView");
                RemoveView("MenuView");

                AddView("ChatView");

                CallAndroidFloatButton(true);
                break;
            default:
                RemoveView("ArenaPlayerInfoView");
                AddView("MainPlayerInfoView");
                AddView("MenuView");

                AddView("ChatView");

                CallAndroidFloatButton(true);
                break;
        }

        // Tells the chat panel which navigation to use; this does nothing until the chat panel has
        // been added once.
        switch (key)
        {
            case "ArenaView":
                CustomView("ChatView", "NavToArena");
                break;
            default:
                CustomView("ChatView", "NavToMain");
                break;
        }
        // Music changes only once UserSetting exists; before that the track is left as is.
        if (GameSetting.UserSetting != null)
        {
            switch (key)
            {
                case "BattleView":
                    GameAudio.Instance.PlayMusic("Battle");
                    break;
                case "BattleWinView":
                    GameAudio.Instance.PlayMusic("Win");
                    break;
                case "BattleLoseView":
                    GameAudio.Instance.PlayMusic("Lose");
                    break;
                default:
                    GameAudio.Instance.PlayMusic("Main");
                    break;
            }
        }

        // The new view is created last, after its side panels have been arranged.
        _ViewCreator = this.GetCrtr(key);
        _ViewCreator.Add();
    }

    /// <summary>
    /// 前往前一个目标界面
    /// </summary>
    void GoToPreView()
    {
        GoToView(_PreViewKey);
    }

    /// <summary>
    /// Maps a panel key to its GamePRFCreator; entries are never removed, so each panel is created
    /// once and is then only shown or hidden.
    /// </summary>
    Hashtable _SubCreators = new Hashtable();//子级别界面菜单

    /// <summary>
    /// 添加界面
    /// </summary>
    /// <param name="key"></param>
    void AddView(string key)
    {
        // An existing panel is reactivated and sent Enter; a new one is created with Add and
        // stored, and gets no Enter message here.
        if (_SubCreators.Contains(key))
        {
            ((GamePRFCreator)_SubCreators[key]).Get().SetActive(true);
            ((GamePRFCreator)_SubCreators[key]).Get().Send("Enter");
        }
        else
        {
            GamePRFCreator creator = this.GetCrtr(key);
            creator.Add();
            _SubCreators.Add(key, creator);
        }
    }

    /// <summary>
    /// 移除界面
    /// </summary>
    /// <param name="key"></param>
    void RemoveView(string key)
    {
        // Only hides and sends Exit; a key that was never added is ignored. For example, the first
        // switch to StartView calls this for ChatView and nothing happens.
        if (_SubCreators.Contains(key))
        {
            ((GamePRFCreator)_SubCreators[key]).Get().SetActive(false);
            ((GamePRFCreator)_SubCreators[key]).Get().Send("Exit");
        }
    }

    /// <summary>
    /// 定制界面
    /// </summary>
    /// <param name="key"></param>
    /// <param name="methodName"></param>
    void CustomView(string key, string methodName)
    {
        // Keys not yet in the table are ignored, so a message to a panel that was never created is
        // silently dropped.
        if (_SubCreators.Contains(key))
        {
            ((GamePRFCreator)_SubCreators[key]).Get().Send(methodName);
        }
    }

    /// <summary>
    /// The SDK receives code 4 to show the button and code 5 to hide it.
    /// </summary>
    void CallAndroidFloatButton(bool visible)
    {
        if (visible)
        {
            GameAndroidSdk.Instance.CallAndroidSdk("CallSdk", 4);
        }
        else
        {
            GameAndroidSdk.Instance.CallAndroidSdk("CallSdk", 5);
        }
    }
    #endregion

    #region 消息处理
    #region Main

    void M_I(SocketCommand command)
    {
        // Locks are cleared first so that no overlay stays over StartView, then the notice is
        // shown, the game channel is closed and the view returns to the start.
        ClearLock();
        GameMsgMgt.Instance.MsgStringInfo("您的账号在别处登录");
        GameService.Instance.CloseGame();
        this.Send("GoToView", GSSendType.AtOnce, "StartView");
    }

    void M_M(SocketCommand command)
    {
        // Same shutdown sequence as M_I, with the server maintenance notice.
        ClearLock();
        GameMsgMgt.Instance.MsgStringInfo("服务器维护中");
        GameService.Instance.CloseGame();
        this.Send("GoToView", GSSendType.AtOnce, "StartView");
    }

    #region Player

    /// <summary>
    /// True only while a player handler is writing into GameData.DPlayer, and reset at the end of
    /// each one.
    /// </summary>
    public bool UpdatingPlayerInfo
    {
        get;
        private set;
    }

    void M_FPI(SocketCommand command)
    {
        UpdatingPlayerInfo = true;
        // Replaces the whole player object, then loads the user settings for that player's ID, so
        // settings follow the account.
        GameData.DPlayer = ZGCJSONConverter.Instance.ConvertTo<DPlayer>(command.Data);
        GameSetting.LoadUserSetting(GameData.DPlayer.ID);
        AmountHelper.Receive(GameData.DPlayer);
        UpdatingPlayerInfo = false;
    }


    void M_PI(SocketCommand command)//更新玩家部分数据
    {
        UpdatingPlayerInfo = true;

        // The partial update copies fields onto the existing GameData.DPlayer instead of replacing
        // it, so anything holding that object sees the new values.
        DPlayer dPlayer = ZGCJSONConverter.Instance.ConvertTo<DPlayer>(command.Data);
        GameData.DPlayer.ArenaHonor = dPlayer.ArenaHonor;
        GameData.DPlayer.ChallengeLevel = dPlayer.ChallengeLevel;
        GameData.DPlayer.ChallengeState = dPlayer.ChallengeState;
        GameData.DPlayer.ChallengeSubLevel = dPlayer.ChallengeSubLevel;
        GameData.DPlayer.CharacterMaxQty = dPlayer.CharacterMaxQty;
        GameData.DPlayer.CopperCoin = dPlayer.CopperCoin;
        GameData.DPlayer.GoldCoin = dPlayer.GoldCoin;
        GameData.DPlayer.ID = dPlayer.ID;
        GameData.DPlayer.IsVIP = dPlayer.IsVIP;
        GameData.DPlayer.VIPEndDate = dPlayer.VIPEndDate;
        GameData.DPlayer.Level = dPlayer.Level;
        GameData.DPlayer.MaxSoldierAmount = dPlayer.MaxSoldierAmount;
        GameData.DPlayer.MinuteSoldierAmount = dPlayer.MinuteSoldierAmount;
        GameData.DPlayer.Name = dPlayer.Name;
        GameData.DPlayer.SoldierAmount = dPlayer.SoldierAmount;
        GameData.DPlayer.Gifts = dPlayer.Gifts;

        // Characters are merged on every update, but each item list below is merged only when the
        // update has entries, so an empty list leaves the stored one as it was.
        GameDataHelper.ReplaceDPlayerCharacterList(GameData.DPlayer.CharacterList, dPlayer.CharacterList);

        if (dPlayer.CardList.Count > 0)
        {
            GameDataHelper.ReplaceDPlayerItemList(GameData.DPlayer.CardList, dPlayer.CardList);
            // Cards sort by Nr descending, then Qty descending: Nr 5 comes before Nr 3, and two Nr
            // 5 cards with Qty 2 and 7 give the 7 first.
            GameData.DPlayer.CardList.Sort((i1, i2) =>
            {
                int r = i2.Nr.CompareTo(i1.Nr);
                if (r == 0)
                {
                    return i2.Qty.CompareTo(i1.Qty);
                }
                return r;
            });
        }
        if (dPlayer.EquimList.Count > 0)
        {
            GameDataHelper.ReplaceDPlayerItemList(GameData.DPlayer.EquimList, dPlayer.EquimList);
            // Equipment sorts by Nr ascending, unlike cards, with ties still broken by Qty
            // descending.
            GameData.DPlayer.EquimList.Sort((i1, i2) =>
            {
                int r = i1.Nr.CompareTo(i2.Nr);
                if (r == 0)
                {
                    return i2.Qty.CompareTo(i1.Qty);
                }
                return r;
            });
        }
        if (dPlayer.ItemList.Count > 0)
        {
            GameDataHelper.ReplaceDPlayerItemList(GameData.DPlayer.ItemList, dPlayer.ItemList);
            // Items use the same order as equipment: Nr ascending, then Qty descending.
            GameData.DPlayer.ItemList.Sort((i1, i2) =>
            {
                int r = i1.Nr.CompareTo(i2.Nr);
                if (r == 0)
                {
                    return i2.Qty.CompareTo(i1.Qty);
                }
                return r;
            });
        }

        AmountHelper.Receive(GameData.DPlayer);

        UpdatingPlayerInfo = false;
    }

    #endregion
    #region Level
    public bool UpdatingLevelInfo
    {
        get;
        private set;
    }
    void M_FLI(SocketCommand command)
    {
        UpdatingLevelInfo = true;
        // The full level list replaces whatever was stored before.
        GameData.DPlayerLevelStateList = ZGCJSONConverter.Instance.ConvertTo<List<DPlayerLevelState>>(command.Data);
        UpdatingLevelInfo = false;
    }
    void M_LI(SocketCommand command)
    {
        UpdatingLevelInfo = true;
        List<DPlayerLevelState> newdata = ZGCJSONConverter.Instance.ConvertTo<List<DPlayerLevelState>>(command.Data);
        // Merge by ID: unknown IDs are appended and known ones are replaced in place. For example,
        // stored IDs [1,2] with update [2,3] give [1, new 2, 3].
        foreach (DPlayerLevelState ls in newdata)
        {
            DPlayerLevelState itm = GameData.DPlayerLevelStateList.Find(i => i.ID == ls.ID);
            if (itm == null)
            {
                GameData.DPlayerLevelStateList.Add(ls);
            }
            else
            {
                int idx = GameData.DPlayerLevelStateList.FindIndex(i => i == itm);
                GameData.DPlayerLevelStateList[idx] = ls;
            }
        }
        UpdatingLevelInfo = false;
    }
    void M_LU(SocketCommand command)
    {
        GameData.DLevelUp = ZGCJSONConverter.Instance.ConvertTo<DLevelUp>(command.Data);
        // LastLevelLarge is reset to 0 unless the fast-start flag is set; the settings are saved
        // in both cases.
        if (!GameData.DBattleFastStart)
        {
            GameSetting.UserSetting.LastLevelLarge = 0;
        }
        SaveUserSetting();
    }
    void M_MC(SocketCommand command)
    {
        DMissionCompleteResult dMissionCompleteResult = ZGCJSONConverter.Instance.ConvertTo<DMissionCompleteResult>(command.Data);
        // Only successful results are queued, and ShowMissionComplete then drains the queue one
        // popup at a time.
        if (dMissionCompleteResult.IsSuccess)
        {
            GameData.DMissionCompleteResultList.Enqueue(dMissionCompleteResult);
            this.Send("ShowMissionComplete");
        }
    }
    #endregion
    #region Trade
    void M_TS(SocketCommand command)
    {
        GameData.DTradeSetting = ZGCJSONConverter.Instance.ConvertTo<DTradeSetting>(command.Data);
    }
    #endregion
    #region MS
    void MS_R(SocketCommand command)
    {
        DReceiveMessage dReceiveMessage = ZGCJSONConverter.Instance.ConvertTo<DReceiveMessage>(command.Data);
        // System messages go straight to the marquee as text; any other channel is stored in the
        // message list for the chat view.
        switch (dReceiveMessage.Channel)
        {
            case "System":
                this.Send("MarqueeInsert", GSSendType.AtOnce, ChatItem_MB.ConvertMsgText(dReceiveMessage));
                break;
            default:
                GameData.DReceiveMessageList.Add(dReceiveMessage);
                break;
        }
    }
    #endregion
    #endregion

    #region Game

    void C_P(SocketCommand command)//敌对玩家
    {
        DChallengePlayResult dChallengePlayResult = ZGCJSONConverter.Instance.ConvertTo<DChallengePlayResult>(command.Data);
        // The enemy data is kept until the challenge result arrives in C_R, which clears it.
        GameData.DChallengeEnemyData = dChallengePlayResult.EnemyData;
    }

    void C_R(SocketCommand command)//挑战结算
    {
        GameData.DChallengeEnemyData = null;
    }

    #endregion

    #region Tstar

    void T_SI(SocketCommand command)
    {
        DTradeSellInfo dTradeSellInfo = ZGCJSONConverter.Instance.ConvertTo<DTradeSellInfo>(command.Data);
        SendTradeSIMessage(dTradeSellInfo);
    }

    void T_OSI(SocketCommand command)
    {
        List<DTradeSellInfo> dTradeSellInfoList = ZGCJSONConverter.Instance.ConvertTo<List<DTradeSellInfo>>(command.Data);
        foreach (DTradeSellInfo dTradeSellInfo in dTradeSellInfoList)
        {
            SendTradeSIMessage(dTradeSellInfo);
        }
    }

    void SendTradeSIMessage(DTradeSellInfo dTradeSellInfo)
    {
        // The amount shown is Price minus Commission; for example, Price 100 with Commission 5
        // reports 95 gold. The item name is looked up by ItemNr.
        string info = string.Format("您的 ╀{0}╂ 已卖出 ╀{1}╂ 个，共获得 ╀{2}金币╂",
            BaseDataHelper.GetItem(dTradeSellInfo.ItemNr).Name, dTradeSellInfo.Qty, dTradeSellInfo.Price - dTradeSellInfo.Commission);
        GameData.DReceiveMessageList.Add(new DReceiveMessage() { Channel = "Notice", Sender = "系统消息", Message = MessageHelper.TransferTo(info) });
        // If the chat view exists it is told to add a small item; otherwise the message is only
        // stored in the list.
        GameObject chatLayer = this.GetCrtr("ChatView").Get();
        if (chatLayer != null)
        {
            chatLayer.Send("CreateSmallChatItem");
        }
    }

    #endregion

    #region Friend

    void F_MI(SocketCommand command)
    {
        DFriendInfo dFriendInfo = ZGCJSONConverter.Instance.ConvertTo<DFriendInfo>(command.Data);
        SendFriendMIMessage(dFriendInfo);
    }

    void F_BOI(SocketCommand command)
    {
        DFriendInfo dFriendInfo = ZGCJSONConverter.Instance.ConvertTo<DFriendInfo>(command.Data);
        SendFriendBOIMessage(dFriendInfo);
    }

    void SendFriendMIMessage(DFriendInfo dFriendInfo)
    {
        string info = string.Format("玩家 ≌{0}∈ 加您为好友", dFriendInfo.Friend);
        // The friend's name is also stored in Player alongside the formatted text.
        GameData.DReceiveMessageList.Add(new DReceiveMessage() { Channel = "Notice", Sender = "系统消息", Message = MessageHelper.TransferTo(info), Player = dFriendInfo.Friend });
        GameObject chatLayer = this.GetCrtr("ChatView").Get();
        if (chatLayer != null)
        {
            chatLayer.Send("CreateSmallChatItem");
        }
    }

    void SendFriendBOIMessage(DFriendInfo dFriendInfo)
    {
        // Same flow as SendFriendMIMessage, with the message that the friend has ended the
        // friendship.
        string info = string.Format("玩家 ≌{0}∈ 与您绝交", dFriendInfo.Friend);
        GameData.DReceiveMessageList.Add(new DReceiveMessage() { Channel = "Notice", Sender = "系统消息", Message = MessageHelper.TransferTo(info), Player = dFriendInfo.Friend });
        GameObject chatLayer = this.GetCrtr("ChatView").Get();
        if (chatLayer != null)
        {
            chatLayer.Send("CreateSmallChatItem");
        }
    }
    #endregion

    #region Boss

    void BS_I(SocketCommand command)
    {
        // Empty data clears the boss info, while a failed result keeps the previous DBossInfo and
        // only shows the parsed reason.
        if (string.IsNullOrEmpty(command.Data))
        {
            GameData.DBossInfo = null;
            return;
        }
        DBossInfo dBossInfo = ZGCJSONConverter.Instance.ConvertTo<DBossInfo>(command.Data);
        if (dBossInfo.IsSuccess)
        {
            GameData.DBossInfo = dBossInfo;
        }
        else
        {
            GameMsgMgt.Instance.MsgStringInfo(MsgCore.Parse(dBossInfo.FailReason));
        }
    }
    #endregion

    #region Arena

    void M_AMI(SocketCommand command)
    {
        GameData.ArenaCategoryList = ZGCJSONConverter.Instance.ConvertTo<List<int>>(command.Data);
    }

    #endregion

    #region Other

    void M_N(SocketCommand command)//连接 
    {
        // Stored as the raw string, without JSON conversion.
        GameData.NoticeLink = command.Data;
    }

    void M_NL(SocketCommand command)//消息滚动条
    {
        GameData.NoticeList = ZGCJSONConverter.Instance.ConvertTo<List<string>>(command.Data);
        // A new notice list restarts the marquee at once.
        MarqueeStart();
    }

    void MarqueeStart()
    {
        // With a null or empty list nothing is shown and nothing is scheduled.
        if (GameData.NoticeList == null) { return; }
        if (GameData.NoticeList.Count == 0) { return; }

        if (_MarqueeCreator == null) { _MarqueeCreator = this.GetCrtr("Marquee"); }
        // Any running marquee is flagged Destroy before a new one is added.
        if (_MarqueeCreator.GetAll().Count > 0)
        {
            _MarqueeCreator.Get().SetProp("Destroy", true);
        }
        // Random.Range with ints excludes the upper bound, so three notices give index 0, 1 or 2.
        Marquee(GameData.NoticeList[UnityEngine.Random.Range(0, GameData.NoticeList.Count)]);
    }

    IEnumerator MarqueeInsert(string data)
    {
        // Cancels the pending 30-second restart so it cannot cut into the inserted message.
        CancelInvoke("MarqueeStart");
        if (_MarqueeCreator == null) { _MarqueeCreator = this.GetCrtr("Marquee"); }
        if (_MarqueeCreator.GetAll().Count > 0)
        {
            _MarqueeCreator.Get().SetProp("Destroy", true);
        }

        // Waits until the end of the frame so the flagged marquee can go before the inserted one
        // is added.
        yield return new WaitForEndOfFrame();
        Marquee(data);
    }

    GamePRFCreator _MarqueeCreator;

    void Marquee(string data)
    {
        _MarqueeCreator.Add("Data", data);
    }

    void MarqueeComplete()
    {
        // The 30-second delay is the gap before the next random notice starts.
        Invoke("MarqueeStart", 30);
    }

    IEnumerator ShowMissionComplete()
    {
        // Waits while a popup is still on screen; the Close callback below sends
        // ShowMissionComplete again to show the next queued result.
        while (this.GetCrtr("MissionComplete").Get() != null)
        {
            yield return new WaitForEndOfFrame();
        }
        if (GameData.DMissionCompleteResultList.Count > 0)
        {
            DMissionCompleteResult dMissionCompleteResult = GameData.DMissionCompleteResultList.Dequeue();
            this.GetCrtr("MissionComplete").Add("Data", dMissionCompleteResult, "Close", (Action)(() =>
            {
                this.Send("ShowMissionComplete");
            }));
        }
    }

    #endregion
    #endregion

    #region Locking

    GamePRFCreator _LockCreator;

    /// <summary>
    /// Requests with these keys never raise the lock overlay.
    /// </summary>
    List<string> _SkipLockKeys = new List<string>()
    {
        "L_SL",
        "MS_S",
        "B_H",
        "M_LO",
        "A_GP",
        "A_GP_N",
        "A_GS",
        "A_OF",
        "A_GSS",
        "B_GSS",
        "B_R",
        "B_AT"
    };
    public List<string> SkipLockKeys
    {
        get
        {
            return _SkipLockKeys;
        }
    }

    /// <summary>
    /// Outstanding lock keys with no duplicates; the overlay appears when the first key is added
    /// and is cached when the last one is removed.
    /// </summary>
    List<string> _LockKey = new List<string>();



    public void Lock(string key)
    {
        if (SkipLockKeys.Contains(key)) { return; }
        if (_LockCreator == null) { _LockCreator = this.GetCrtr("Lock"); }
        // A repeated key is ignored, so Lock("A") twice followed by UnLock("A") once fully
        // unlocks.
        if (_LockKey.Contains(key)) { return; }

        _LockKey.Add(key);

        // The overlay is pulled from the cache only when none exists yet.
        if (_LockCreator.GetAll().Count == 0)
        {
            _LockCreator.GetCache();
        }
    }
    public void UnLock(string key)
    {
        if (_LockCreator == null) { _LockCreator = this.GetCrtr("Lock"); }
        // Releasing a key that was never locked does nothing.
        if (!_LockKey.Contains(key)) { return; }

        _LockKey.Remove(key);
        if (_LockKey.Count == 0)
        {
            _LockCreator.CacheAll();
        }
    }

    public void ClearLock()
    {
        if (_LockCreator == null) { _LockCreator = this.GetCrtr("Lock"); }
        // Unlike UnLock, this removes the overlay instead of caching it and forgets every key.
        _LockCreator.RemoveAll();
        _LockKey.Clear();
    }

    void OnLockCreate(GameObject go)
    {
        go.Send("Reset");//锁屏处理
    }

    public bool Locking
    {
        get
        {
            return _LockKey.Count > 0;
        }
    }
    #endregion

    #region UserSetting

    public void SaveUserSetting()
    {
        // Saved under the player's ID, so GameData.DPlayer must already be set.
        GameSetting.SaveUserSetting(GameData.DPlayer.ID);
    }

    #endregion

    #region Tutorial

    public bool Tutorial(string key1)
    {
        return Tutorial(key1, string.Empty);
    }
    public bool Tutorial(string key1, string key2)
    {
        return Tutorial(key1, key2, string.Empty);
    }
    public bool Tutorial(string key1, string key2, string key3)
    {
        return Tutorial(key1, key2, key3, string.Empty);
    }
    public bool Tutorial(string key1, string key2, string key3, string key4)
    {
        // Missing parts are empty strings from the shorter overloads, so Tutorial("A","B") gives
        // the key "A-B--".
        string key = string.Format("{0}-{1}-{2}-{3}", key1, key2, key3, key4);

        List<STutorial> TutorialPacks = GameSetting.GetTutorialSettingByKeys(key1, key2, key3,key4);
        // Returns false when no steps match; otherwise the steps are passed in order as a queue
        // together with the key.
        if (TutorialPacks.Count == 0) { return false; }

        this.GetCrtr("Tutorial").Add("Data", new Queue<STutorial>(TutorialPacks), "Key", key);
        return true;
    }
    public void TutorialNext()
    {
        this.GetCrtr("Tutorial").Get().Send("Next");
    }
    public static bool Tutorialing
    {
        get
        {
            // Static, so it depends on Controller having been set in Awake.
            return Controller.GetCrtr("Tutorial").Get() != null;
        }
    }
    #endregion

    #region Story
    public bool Story(int key1)
    {
        return Story(key1, string.Empty);
    }
    public bool Story(int key1, string key2)
    {
        // Story(3) gives the key "3-", and a key already in StoryKeys returns false.
        string key = string.Format("{0}-{1}", key1, key2);
        if (GameSetting.UserSetting.StoryKeys.Contains(key)) { return false; }

        // An empty key2 picks the battle story; otherwise the sub-battle story for both keys is
        // used.
        DStoryPack dStoryPack = string.IsNullOrEmpty(key2) ?
            BaseDataHelper.GetBattleStory(key1) : BaseDataHelper.GetSubBattleStory(key1, key2);

        // The key is recorded and saved only after a non-empty story starts, so an empty story can
        // be tried again.
        if (dStoryPack.List.Count == 0) { return false; }

        this.GetCrtr("Story").Add("Data", new Queue<DStory>(dStoryPack.List));
        GameSetting.UserSetting.StoryKeys.Add(key);
        SaveUserSetting();
        return true;
    }
    public static bool Storying
    {
        get
        {
            return Controller.GetCrtr("Story").Get() != null;
        }
    }
    #endregion
    #region GoToForm

    public static void GoToFormationByBoss(bool isFriend, string friend)
    {
        // Sets the boss flag and clears every other battle flag so the formation view can tell
        // which battle it is for, then sends the switch with GSSendType.Main rather than AtOnce.
        GameData.DBossPlayData = new DBossPlayData { IsFriend = isFriend, Friend = friend };

        GameData.BattleForArena = false;
        GameData.BattleForLevel = false;
        GameData.BattleForChallenge = false;
        GameData.BattleForBoss = true;
        GameData.BattleForBoss_IsFriend = isFriend;
        GameData.BattleForExplore = false;

        Controller.Send("GoToView", GSSendType.Main, "FormationView");
    }

    #endregion
}
#endregion
