/*
 * Drives the team chat screen. It binds a TeamChatModel to its view and rebuilds three pooled
 * lists of rows from AVChatMessageHandler: request messages, versus messages, and text or
 * team-operation messages. It also keeps room, battle and chest-activity state current on the
 * model. Messenger listeners added in Awake last for the object's whole life, while the Photon
 * listeners and the once-a-second chest poll exist only between OnEnable and OnDisable. Update
 * runs every frame to refresh the room member count, leave the room page when the Photon room
 * fills, and re-anchor the scroll panel.
 */
using System.Collections.Generic;
using EZData;
using MyDebug;
using MiniJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using Debug = MyDebug.Debug;

public class TeamChatPage : ChatPage
{
    /// <summary>
    /// Bindable state shared with the view; every handler below writes to it rather than to widgets
    /// directly.
    /// </summary>
    private TeamChatModel model;
    /// <summary>
    /// Pool of request rows, index-aligned with the displayed request messages; rows past the used
    /// count are hidden, never destroyed.
    /// </summary>
    public List<UITeamRequestMsgItem> msgRequestItems = new List<UITeamRequestMsgItem>();
    /// <summary>
    /// Pool of versus rows, kept by the same rule as the request pool.
    /// </summary>
    public List<UITeamVersusMsgItem> msgVersusItems = new List<UITeamVersusMsgItem>();
    public GameObject chatRequestItemPrefab;
    public GameObject chatVersusItemPrefab;
    /// <summary>
    /// When true, only the first request message gets a row; ToggleMoreRequest flips it.
    /// </summary>
    public bool IsInRequestLessView = true;
    /// <summary>
    /// Its visibility decides, each frame in Update, whether the scroll panel's bottom edge follows
    /// this sprite or bkg.
    /// </summary>
    public UISprite buttomSprite;
    public UISprite bkg;

    private void Awake()
    {
        // The model must exist before any listener below can fire, since every handler writes to
        // it.
        model = new TeamChatModel();
        View.SetContext(model);
        
        // These listeners stay registered while the object exists, even while it is disabled, and
        // are removed only in OnDestroy.
        Messenger.AddListener("OtherJoinTeamBattle", OtherJoinTeamBattle);
        Messenger<int, bool>.AddListener("UpdateTeamMsg", UpdateMsg);
        Messenger.AddListener("UpdateTeam", UpdatePage);
        Messenger<bool>.AddListener("UpdateTeamBattleStatus", UpdateTeamBattleStatus);
        Messenger<bool>.AddListener("UpdateCancelStatus", UpdateCancelStatus);
        Messenger.AddListener("ToggleMoreRequest", ToggleMoreRequest);
        // The page starts outside any battle room with cancel allowed; UpdateTeamBattleStatus and
        // UpdateCancelStatus change these later.
        model.InBattleRoom = false;
        model.CancelEnable = true;
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("OtherJoinTeamBattle", OtherJoinTeamBattle);
        Messenger<int, bool>.RemoveListener("UpdateTeamMsg", UpdateMsg);
        Messenger.RemoveListener("UpdateTeam", UpdatePage);
        Messenger<bool>.RemoveListener("UpdateTeamBattleStatus", UpdateTeamBattleStatus);
        Messenger<bool>.RemoveListener("UpdateCancelStatus", UpdateCancelStatus);
        Messenger.RemoveListener("ToggleMoreRequest", ToggleMoreRequest);
    }


    public override void OnBringIn(PageData data)
    {
        base.OnBringIn(data);
        model.TeamAvatar = TeamManager.inst.TeamAvatar;
        // Opening the page sets both the weekly and the general seen flags.
        LocalUserProfileManager.inst.CheckedTeamChatPageThisWeek = true;
        LocalUserProfileManager.inst.IsCheckedTeamChatPage = true;
    }

    public void ToggleMoreRequest()
    {
        // Flips the mode, then refreshes the page so the request list switches between one row and
        // all rows.
        IsInRequestLessView = !IsInRequestLessView;
        UpdatePage();
    }
    

    public override void OnSubmit()
    {
        model.SendMsg();
    }

    /// <summary>
    /// Builds rows in three passes. Each pass fetches a pooled row per message, fills it, and then
    /// hides every leftover pooled row, so a list that shrinks from 5 messages to 2 leaves rows 2
    /// to 4 inactive. Rows get names in separate ranges (requests from -1000000 upward, versus rows
    /// from 0, text rows from 1000000) so the kinds never share a name. The method ends by clearing
    /// the team unread count.
    /// </summary>
    public override void MakeMessageList()
    {
        int j = 0;
        for (int i = 0; i < AVChatMessageHandler.inst.DisplayTeamRequestMessages.Count; i++)
        {
            UITeamRequestMsgItem item = GetRequestMsgItem(j);
            DisplayTeamRequestMsg message = AVChatMessageHandler.inst.DisplayTeamRequestMessages[j];
            item.UpdateParams(message);
            item.teamId = 0;
            item.SenderVSPoint = message.medal;
            // Only players whose team title is deputy commander or higher see the request row's
            // buttons.
            if (TeamManager.inst.TeamTitle >= TeamTitleEnum.TITLE_DEPUTYCOMMANDER)
                item.ButtonVisible = true;
            else
                item.ButtonVisible = false;
            
            item.BKGColor = chatItemBKGColor;
            item.BKGSprite = "Bar_Talk_Blue";
            item.ChatItemType = 1;
            item.LocalPosition = leftPosition;
            item.SetRequestIndex(j, AVChatMessageHandler.inst.DisplayTeamRequestMessages.Count, IsInRequestLessView);
            item.gameObject.name = (j - 1000000).ToString();
            j++;
            // In less view the loop stops after one row, leaving j at 1, so the hide loop below
            // covers every other pooled request row.
            if (IsInRequestLessView)
            {
                break;
            }
        }
        for (; j < msgRequestItems.Count; j++)
        {
            NGUITools.SetActive(msgRequestItems[j].gameObject, false);
        }
        int k = 0;
        for (; k < AVChatMessageHandler.inst.DisplayTeamVersusMessages.Count; k++)
        {
            UITeamVersusMsgItem item = GetVersusMsgItem(k);
            DisplayTeamVersusMsg message = AVChatMessageHandler.inst.DisplayTeamVersusMessages[k];
            item.UpdateParams(message);
            // Only the fixed "BattleWithMe" text is swapped for its localized string; other versus
            // texts keep what UpdateParams set.
            if (message.msg == "BattleWithMe")
            {
                item.Msg = LanguageManager.inst.GetValue(message.msg);
            }
            item.SenderTitle = UIDataUtils.GetTeamTitle(message.teamTitle);
            item.ServerId = message.serverId;
            item.RoomName = message.roomName;
            item.GameMode = message.gameMode;
            item.BattleId = message.battleId;
            item.teamId = TeamManager.inst.TeamId;
            item.enabled = true;
            PlaneEtcInfo etc = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(message.currentPlane);
            item.CurrentPlane = LocalizeUtils.GetPlaneShortName(message.currentPlane) + "(" + etc.Category + ")";
            // Buttons are hidden on the player's own versus messages and while the player is
            // already in a battle room; UpdateTeamBattleStatus refreshes the page when that
            // changes.
            if (message.senderId == UserProfile.inst.id.ToString())
            {
                item.ButtonVisible = false;
            }
            else if (model.InBattleRoom)
            {
                item.ButtonVisible = false;
            }
            else
            {
                item.ButtonVisible = true;
            }
            item.BKGColor = chatItemBKGColor;
            if (message.senderId == UserProfile.inst.id.ToString())
            {
                item.BKGSprite = "Bar_Talk_Me";
            }
            else
            {
                item.BKGSprite = "Bar_Talk_Other";
            }
            item.gameObject.name = k.ToString();
            item.LocalPosition = leftPosition;
            item.ChatItemType = 2;
        }
        for (; k < msgVersusItems.Count; k++)
        {
            NGUITools.SetActive(msgVersusItems[k].gameObject, false);
        }
        
        // At most maxShowMsgCount text rows are built: with 30 messages and a limit of 20, the
        // loop stops at index 20 and the hide loop below covers the remaining pooled rows.
        textMsgCount = AVChatMessageHandler.inst.DisplayTeamTextMessages.Count;
        int index = 0;
        for (; index < textMsgCount; index++)
        {
            if (index >= maxShowMsgCount)
                break;
            DisplayTextMsg message = AVChatMessageHandler.inst.DisplayTeamTextMessages[index];
            // A blocked sender's message keeps its slot. The pooled row at that index is hidden
            // and the index still advances, so rows stay aligned with message positions.
            if (ReportManager.inst.blockList.Contains(int.Parse(message.senderId)))
            {
                if (index < msgItems.Count)
                    NGUITools.SetActive(msgItems[index].gameObject, false);
                continue;
            }
            UITeamChatMsgItem item = GetChatMsgItem<UITeamChatMsgItem>(index);
            item.UpdateParams(message);
            item.SenderTitle = UIDataUtils.GetTeamTitle(message.teamTitle);
            item.BKGColor = chatItemBKGColor;
            item.teamId = TeamManager.inst.TeamId;
            // The player's own messages sit at rightPosition with their own name color; everyone
            // else's sit at leftPosition.
            if (message.senderId == UserProfile.inst.id.ToString())
            {
                item.BKGSprite = "Bar_Talk_Me";
                item.NameColor = new Color32(120, 205, 255, 255);
                item.LocalPosition = rightPosition;
            }
            else
            {
                item.BKGSprite = "Bar_Talk_Other";
                item.NameColor = Color.white;
                item.LocalPosition = leftPosition;
            }
            // Operation rows override the type and background set above. JOIN gets a second
            // background, and LEFT or KICK get a separate text color.
            if (message.isOperation)
            {
                item.ChatItemType = 3;
                item.BKGColor = new Color32(130, 140, 165, 255);
                
                if (message.operation == TEAM_OPERATION.JOIN.ToString())
                {
                    item.BKGColor = new Color32(90, 190, 145, 255);
                }
                if (message.operation == TEAM_OPERATION.LEFT.ToString() ||
                    message.operation == TEAM_OPERATION.KICK.ToString())
                {
                    item.TextColor = new Color32(250, 90, 30, 255);
                }
                else
                {
                    item.TextColor = Color.white;
                }

                // The text is split at the first colon only, so the JSON after it may contain
                // colons. For example, "A:[1,\"b\"]" gives operation "A" and the arguments
                // {"1","b"}.
                var msgSplit = message.msg.Split(new [] {':'} , 2);
                
                string operation = msgSplit[0];
                string param = msgSplit[1];

                // The parameter part is parsed as a JSON array, and each element becomes a string
                // argument for GetTeamOperation.
                var p = Json.Deserialize(param) as List<object>;
                string[] tmps = new string[p.Count];
                for (int i = 0; i < p.Count; i++)
                {
                    tmps[i] = p[i].ToString();
                }
                
                item.Msg = UIDataUtils.GetTeamOperation(operation, tmps);
            }
            else
            {
                item.ChatItemType = 0;
            }
            item.gameObject.name = (index + 1000000).ToString();
        }
        for (; index < msgItems.Count; index++)
        {
            NGUITools.SetActive(msgItems[index].gameObject, false);
        }
        AVChatMessageHandler.inst.ClearTeamUnreadMessage();
    }

    /// <summary>
    /// Returns the pooled row at index after reactivating it, or instantiates a new one from
    /// chatRequestItemPrefab and appends it. Callers pass consecutive indexes from 0, so a new row
    /// always lands at the requested index.
    /// </summary>
    private UITeamRequestMsgItem GetRequestMsgItem(int index)
    {
        UITeamRequestMsgItem result = null;
        if (msgRequestItems.Count > index)
        {
            result = msgRequestItems[index];
            NGUITools.SetActive(result.gameObject, true);
        }
        else
        {
            GameObject newObj = (GameObject) GameObject.Instantiate(chatRequestItemPrefab);
            // Assigning transform.parent keeps the world scale, so localScale is reset to one
            // after reparenting; the row starts 5000 units up until it is positioned.
            newObj.transform.parent = table.transform;
            newObj.transform.position = Vector3.up * 5000;
            newObj.transform.localScale = Vector3.one;
            result = newObj.GetComponent<UITeamRequestMsgItem>();
            msgRequestItems.Add(result);
        }
        return result;
    }
    /// <summary>
    /// Same pooling as GetRequestMsgItem, but for versus rows built from chatVersusItemPrefab.
    /// </summary>
    private UITeamVersusMsgItem GetVersusMsgItem(int index)
    {
        UITeamVersusMsgItem result = null;
        if (msgVersusItems.Count > index)
        {
            result = msgVersusItems[index];
            NGUITools.SetActive(result.gameObject, true);
        }
        else
        {
            GameObject newObj = (GameObject) GameObject.Instantiate(chatVersusItemPrefab);
            newObj.transform.parent = table.transform;
            newObj.transform.position = Vector3.up * 5000;
            newObj.transform.localScale = Vector3.one;
            result = newObj.GetComponent<UITeamVersusMsgItem>();
            msgVersusItems.Add(result);
        }
        return result;
    }

    /// <summary>
    /// Refreshes right away only when the page is active in the hierarchy; otherwise only the model
    /// changes. Update broadcasts this event itself when the room fills.
    /// </summary>
    void UpdateTeamBattleStatus(bool isInRoom)
    {
        model.InBattleRoom = isInRoom;
        if (gameObject.activeInHierarchy)
        {
            UpdatePage();
        }
    }
    
    void UpdateCancelStatus(bool status)
    {
        model.CancelEnable = status;
    }

    void OtherJoinTeamBattle()
    {
        // Only sets the waiting label; nothing in this class clears it.
        model.WaitingForLabel = LanguageManager.inst.GetValue("WaitForOtherTeamPlayer");
    }

    private void Update()
    {
        OnUpdate();
        model.ChatEnable = AVChatManager.inst.ChatEnable;
        
        if (PhotonOpMgr.inst.IsInRoom())
        {
            // Shown as "players/max", for example "3/4", and as "0/0" outside a room.
            model.RoomMemberCount = PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers;
            // A full room ends the waiting state. The page broadcasts false, which reaches its own
            // UpdateTeamBattleStatus listener, unblocks and hides ChatAndPVPRoomPage, shows
            // VersusPage as the base page, and drops the team battle message.
            if (PhotonOpMgr.inst.IsRoomFull())
            {
                Messenger<bool>.Broadcast("UpdateTeamBattleStatus", false);
                PageController.inst.SetPageOptions("ChatAndPVPRoomPage", PageData.Hash("block", false));
                PageController.inst.HidePage("ChatAndPVPRoomPage", null);
                PageController.inst.ShowBasePage("VersusPage");
                
                TeamManager.inst.RemoveBattleMsg();
            }
        }
        else
        {
            model.RoomMemberCount = "0/0";
        }
        // In NGUI anchors, relative 1 puts the panel's bottom at the top of the visible sprite,
        // while relative 0 pins it to bkg's bottom with a larger 150 spring value.
        if (buttomSprite.isVisible)
        {
            scrollView.panel.bottomAnchor.target = buttomSprite.transform;
            scrollView.panel.bottomAnchor.relative = 1;
            scrollView.panel.bottomAnchor.absolute = 0;
            scrollView.springBoundarySpace = new Vector4(0, 10, 0, 10);
        }
        else
        {
            scrollView.panel.bottomAnchor.target = bkg.transform;
            scrollView.panel.bottomAnchor.relative = 0;
            scrollView.panel.bottomAnchor.absolute = 0;
            scrollView.springBoundarySpace = new Vector4(0, 150, 0, 10);
        }
        // Applies the anchor changes in this frame instead of waiting for the panel's own update.
        scrollView.panel.UpdateAnchors();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Each of these three Photon events cancels the team battle, but only while the page is
        // enabled.
        Messenger<PhotonPlayer>.AddListener("MasterSwitched", OnMasterClientSwitched);
        Messenger.AddListener("OnDisconnectedFromPhoton", OnDisconnectedFromPhoton);
        Messenger.AddListener("OnLeftRoom", OnLeftRoom);

        // The chest poll starts at once and repeats every second. It starts only if the player is
        // in a team when the page is enabled.
        if (TeamManager.inst.IsInTeam)
        {
            this.InvokeRepeating("UpdateChestState" , 0 , 1);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Messenger<PhotonPlayer>.RemoveListener("MasterSwitched", OnMasterClientSwitched);
        Messenger.RemoveListener("OnDisconnectedFromPhoton", OnDisconnectedFromPhoton);
        Messenger.RemoveListener("OnLeftRoom", OnLeftRoom);
        this.CancelInvoke("UpdateChestState");
    }

    private void OnLeftRoom()
    {
        Debug.Log("ChatPage OnLeftRoom");
        TeamManager.inst.CancelTeamBattle();
    }

    private void OnDisconnectedFromPhoton()
    {
        Debug.Log("ChatPage OnDisconnectedFromPhoton");
        TeamManager.inst.CancelTeamBattle();
    }

    private void OnMasterClientSwitched(PhotonPlayer player)
    {
        Debug.Log("ChatPage OnMasterClientSwitched");
        TeamManager.inst.CancelTeamBattle();
    }

    /// <summary>
    /// Sets model.ChestState from the participation record, the team bonus and the activity state.
    /// Without a record, an open activity gives 1. With a receivable bonus the state is 3. With a
    /// record and no bonus, an open activity gives 2 plus progress figures. In every branch, isOpen
    /// 2 within the advance window gives 4. Everything else gives 0.
    /// </summary>
    private void UpdateChestState()
    {
        // Window compared against timeLeft when isOpen is 2: timeLeft 3600 gives state 4 with a
        // countdown, while 50000 gives 0.
        int inAdvanceTime = 43200; //提前开始同步数据,为了让玩家可以打开宝箱领取奖励
        
        if (!TeamManager.inst.IsInTeam)
        {
            // Leaving the team doesn't stop the poll; it only sets the state to 0 until OnDisable
            // cancels the poll.
            model.ChestState = 0;
            return;
        }

        bool hasRecord = Singleton<TeamPvpBonusRecordMgr>.inst.IsPlayerCanParticipate();

        if (!hasRecord)
        {
            int isOpen = 0;
            int timeLeft = 0;

            DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.CheckActivityState(out isOpen,out timeLeft);
            
            if (isOpen == 1)
            {
                model.ChestActivityTimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
                model.ChestState = 1;
            }
            else if (isOpen == 2)
            {
                if (timeLeft <= inAdvanceTime) //活动即将开启
                {
                    model.ChestActivityTimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
                    model.ChestState = 4;
                }
                else
                {
                    model.ChestState = 0;
                }
            }
            else
            {
                model.ChestState = 0;
            }
        }
        else
        {
            int isOpen = 0;
            int timeLeft = 0;

            DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.CheckActivityState(out isOpen, out timeLeft);

            var result = Singleton<TeamPvpBonusRecordMgr>.inst.HasTeamPvpBonus();
            var canReceive = Singleton<TeamPvpBonusRecordMgr>.inst.IsPlayerCanReceive();
            if (result)
            {
                // A pending bonus that can be received takes priority over the activity state.
                if (canReceive)
                {
                    model.ChestState = 3;
                }
                else if (isOpen == 1)
                {
                    model.ChestState = 0;
                }
                else if (isOpen == 2)
                {
                    if (timeLeft <= inAdvanceTime) //活动即将开启
                    {
                        model.ChestActivityTimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
                        model.ChestState = 4;
                    }
                    else
                    {
                        model.ChestState = 0;
                    }
                }
                else
                {
                    model.ChestState = 0;
                }
            }
            else
            {
                if (isOpen == 1) //活动已开启
                {
                    model.ChestState = 2;
                    
                    var totalKills = Singleton<TeamPvpBonusRecordMgr>.inst.GetValidTotalKills();

                    var level = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.GetBonusLevel(totalKills);
                    var maxLevel = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.MaxLevel;

                    if (level < maxLevel)
                    {
                        model.BonusProgress = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.CalcBonusLevelProgress(totalKills);
                        // Example: 25 valid kills, a level minimum of 20 and 10 kills needed to
                        // level up give "5/10".
                        model.BonusProgressStatus = (totalKills - DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.GetMinKills(level)) + "/" + DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.GetLevelUpNeedKills(level);
                    }
                    else
                    {
                        // At the top level the bar is full and the text shows the localized
                        // MaxLevel string.
                        model.BonusProgress = 1;
                        model.BonusProgressStatus = LanguageManager.inst.GetValue("MaxLevel");
                    }

                    model.BonusStage = level + "/" + maxLevel;
                    model.ChestActivityTimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
                }
                else if (isOpen == 2)
                {
                    if (timeLeft <= inAdvanceTime) //活动即将开启
                    {
                        model.ChestActivityTimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
                        model.ChestState = 4;
                    }
                    else
                    {
                        model.ChestState = 0;
                    }
                }
                else
                {
                    model.ChestState = 0;
                }
            }
        }
    }
}
