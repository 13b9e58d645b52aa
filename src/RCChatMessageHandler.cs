using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = System.Object;
using RongCloud;
using VL.DictionaryExtensions;
using VL.FuncExtensions;
using VL.StrExtensions;

public class RCChatMessageHandler : MonoSingleton<RCChatMessageHandler>
{

    [SerializeField]
    private int unreadTeamMessageCount;

    [SerializeField]
    private int unreadGlobalMessageCount;

    static Dictionary<string, int> nn;
    private List<long> allMessageDBId = new List<long>();
    public List<DisplayTextMsg> DisplayGlobalTextMessages = new List<DisplayTextMsg>();
    public List<DisplayTextMsg> DisplayTeamTextMessages = new List<DisplayTextMsg>();
    public List<DisplayTeamRequestMsg> DisplayTeamRequestMessages = new List<DisplayTeamRequestMsg>();
    public List<DisplayTeamVersusMsg> DisplayTeamVersusMessages = new List<DisplayTeamVersusMsg>();

    public Color32 opNameColor = Color.white;

    //-------------------------------------------------

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
    public void ClearChatRoomMsg()
    {
        DisplayGlobalTextMessages.Clear();
    }


    public void ProcessMessages(List<RCMessage> messages)
    {
        bool haveNewTeamMsg = false;
        bool haveNewGlobalMsg = false;

        var globalMessages = new List<RCMessage>();
        var teamMessages = new List<RCMessage>();

        for (int i = 0; i < messages.Count; i++)
        {
            RCMessage rcMessage = messages[i];
            if (rcMessage == null)
            {
              continue;
            }
            if (rcMessage.messageId != 0)
            {
                if (!allMessageDBId.Contains(rcMessage.messageId))
                {
                    allMessageDBId.Add(rcMessage.messageId);
                }
                else
                {
                    continue;
                }
            }

            var objectName = rcMessage.objectName;
            if (objectName == Constants.RC_TXT_MSG && MonoSingleton<ReportManager>.inst.blockList.Contains(int.Parse((rcMessage).senderUserId)))
            {
                continue;
            }

            var convType = rcMessage.conversationType;
            switch (objectName)
            {
                case Constants.RC_CMD_NTF:
                    if (convType == ConversationType.GROUP)
                    {
                        // Use CmdNtf to distribute battle msg, to ensure online member receive it
                        ProcessCmdNtfMessageToGroup(rcMessage);
                    }
                    break;
            
                case Constants.RC_CMD:
                    if (convType == ConversationType.PRIVATE)
                    {
                        ProcessCmdMessageToUser(rcMessage);
                    }
                    else if (convType == ConversationType.GROUP)
                    {
                        ProcessCmdMessageToGroup(rcMessage);
                    }
                    else if (convType == ConversationType.SYSTEM)
                    {
                        ProcessSystemCmdMessage(rcMessage);
                    }
                    break;

                case Constants.RC_TXT_MSG:
                case Constants.VL_TEAM_OP:
                    if (convType == ConversationType.PRIVATE)
                    {
                        AddMessageToUser(globalMessages, rcMessage);
                        haveNewGlobalMsg = true;
                    }
                    else if (convType == ConversationType.CHATROOM)
                    {
                        AddMessageToChatRoom(globalMessages, rcMessage);
                        haveNewGlobalMsg = true;
                    }
                    else if (convType == ConversationType.GROUP)
                    {
                        AddMessageToGroup(teamMessages, rcMessage);
                        haveNewTeamMsg = true;
                    }
                    break;
            }
        }

        MyDebug.Debug.Log("haveNewTeamMsg : " + haveNewTeamMsg + " haveNewGlobalMsg : " + haveNewGlobalMsg);

        if (haveNewTeamMsg)
        {
            ProcessTeamDisplayMessage(teamMessages);
        }
        if (haveNewGlobalMsg)
        {
            ProcessGlobalDisplayMessage(globalMessages);
        }

    }

    private void ProcessTeamDisplayMessage(List<RCMessage> messages, bool forceRefresh = false)
    {
        int addUnread = 0;
        if (messages != null)
        {
            for (int i = 0; i < messages.Count; i++)
            {
                RCMessage message = messages[i];
                var objectName = message.objectName;
                if (objectName == Constants.RC_TXT_MSG)
                {
                    if (MonoSingleton<ReportManager>.inst.blockList.Contains(int.Parse((message).senderUserId)))
                    {
                        continue;
                    }
                    var textMsg = ParseDisplayTextMsg_Txt(message);
                    if (textMsg != null)
                    {
                        DisplayTeamTextMessages.Add(textMsg);
                    }
                }
                else if (objectName == Constants.VL_TEAM_OP)
                {
                    var textMsg = ParseDisplayTextMsg_TeamOp(message);
                    if (textMsg != null)
                    {
                        DisplayTeamTextMessages.Add(textMsg);
                    }
                }

                if (message.messageDirection == MessageDirection.RECEIVE && message.receivedStatus == MessageStatus.UNREAD)
                {
                    addUnread++;
                    RongCloudBinding.SetMessageReceivedStatus(message.messageId, MessageStatus.READ);
                    message.receivedStatus = MessageStatus.READ;
                }
                else if (message.messageDirection == MessageDirection.SEND)
                {
                    forceRefresh = true;
                }
            }
        }

        var oldRequestIds = DisplayTeamRequestMessages.Select(m => m.senderId).ToList();
        var oldBattleIds = DisplayTeamVersusMessages.Select(m => m.battleId).ToList();
        DisplayTeamRequestMessages.Clear();
        DisplayTeamVersusMessages.Clear();
        var pendingData = MonoSingleton<TeamManager>.inst.GetPendingData();
        for (int i = 0; i < pendingData.Count; i++)
        {
            PendingData data = pendingData[i];

            DisplayTeamRequestMsg displayMsg = new DisplayTeamRequestMsg();
            displayMsg.senderId = data.id.ToString();
            displayMsg.senderAlias = data.name;
            displayMsg.senderAvatar = data.avatar;
            displayMsg.medal = data.medal;
            displayMsg.time = data.time;
            displayMsg.msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("RequestJoinTeam");
            displayMsg.status = MessageStatus.UNREAD;
            DisplayTeamRequestMessages.Add(displayMsg);

            if (!oldRequestIds.Contains(displayMsg.senderId))
            {
                addUnread++;
            }
        }

        var battleData = MonoSingleton<TeamManager>.inst.GetBattleData();
        for (int i = 0; i < battleData.Count; i++)
        {
            BattleData data = battleData[i];

            DisplayTeamVersusMsg displayMsg = new DisplayTeamVersusMsg();
            displayMsg.senderId = data.id.ToString();
            displayMsg.senderAlias = data.name;
            displayMsg.senderAvatar = data.avatar;
            displayMsg.teamTitle = data.title;
            displayMsg.serverId = data.serverId;
            displayMsg.roomName = data.roomName + "-" + data.gameVersion;
            displayMsg.battleId = data.battleId;
            displayMsg.currentPlane = data.currentPlane;
            displayMsg.gameMode = (GameModes)Enum.Parse(typeof(GameModes), data.gameMode);
            displayMsg.msg = ProcessTeamVersusMsg(data.battleMsg);
            displayMsg.time = data.sentTime;
            displayMsg.status = MessageStatus.UNREAD;
            DisplayTeamVersusMessages.Add(displayMsg);

            if (!oldBattleIds.Contains(displayMsg.battleId))
            {
                addUnread++;
            }
        }

        SortMessages(DisplayTeamRequestMessages);
        SortMessages(DisplayTeamVersusMessages);
        SortMessages(DisplayTeamTextMessages);

        unreadTeamMessageCount += addUnread;
        MyDebug.Debug.Log("unreadTeamMessageCount : " + unreadTeamMessageCount + " forceRefresh : " + forceRefresh);

        Messenger<int, bool>.Broadcast("UpdateTeamMsg", addUnread, forceRefresh);
    }

    private void ProcessGlobalDisplayMessageStatus(long messageId, bool success)
    {
        if (!success)
        {
            int index = DisplayGlobalTextMessages.IndexOf(new DisplayTextMsg(messageId));
            if (index >= 0)
            {
                DisplayGlobalTextMessages.RemoveAt(index);
                Messenger<int, bool>.Broadcast("UpdateGlobalMsg", 0, true);
            }
        }
    }

    private void ProcessTeamDisplayMessageStatus(long messageId, bool success)
    {
        if (!success)
        {
            int index = DisplayTeamTextMessages.IndexOf(new DisplayTextMsg(messageId));
            if (index >= 0)
            {
                DisplayTeamTextMessages.RemoveAt(index);
                Messenger<int, bool>.Broadcast("UpdateTeamMsg", 0, true);
            }
        }
    }

    private void ProcessGlobalDisplayMessage(List<RCMessage> messages, bool forceRefresh = false)
    {
        int addUnread = 0;
        if (messages != null)
        {
            MyDebug.Debug.Log("ProcessGlobalDisplayMessage : " + messages.Count);
            for (int i = 0; i < messages.Count; i++)
            {
                RCMessage message = messages[i];
                var objectName = message.objectName;
                if (objectName == Constants.RC_TXT_MSG)
                {
                    if (MonoSingleton<ReportManager>.inst.blockList.Contains(int.Parse((message).senderUserId)))
                    {
                        continue;
                    }
                    var textMsg = ParseDisplayTextMsg_Txt(message);
                    if (textMsg != null)
                    {
                        DisplayGlobalTextMessages.Add(textMsg);
                    }
                }
                else if (objectName == Constants.VL_TEAM_OP)
                {
                    var textMsg = ParseDisplayTextMsg_TeamOp(message);
                    if (textMsg != null)
                    {
                        DisplayGlobalTextMessages.Add(textMsg);
                    }
                }

                if (message.messageDirection == MessageDirection.RECEIVE)
                {
                    addUnread = 1;
                    RongCloudBinding.SetMessageReceivedStatus(message.messageId, MessageStatus.READ);
                    message.receivedStatus = MessageStatus.READ;
                }
                else if (message.messageDirection == MessageDirection.SEND)
                {
                    forceRefresh = true;
                }
            }
        }

        SortMessages(DisplayGlobalTextMessages);
        unreadGlobalMessageCount += addUnread;
        MyDebug.Debug.Log("unreadGlobalMessageCount : " + unreadGlobalMessageCount + " forceRefresh : " + forceRefresh);

        Messenger<int, bool>.Broadcast("UpdateGlobalMsg", addUnread, forceRefresh);
    }

    private DisplayTextMsg ParseDisplayTextMsg_Txt(RCMessage message)
    {
        RCTextMessage cnt = (RCTextMessage)message.content;
        if (cnt == null)
        {
            return null;
        }
        Dictionary<string, object> extraMsg = MiniJSON.Json.Deserialize(cnt.extra) as Dictionary<string, object>;
        if (extraMsg != null)
        {
            DisplayTextMsg displayMsg = new DisplayTextMsg(message.messageId);
            if (extraMsg.ContainsKey("id"))
            {
                displayMsg.senderId = extraMsg["id"].ToString();
            }
            else
            {
                return null;
            }
            displayMsg.isOperation = false;
            displayMsg.UpdateParam(extraMsg);
            displayMsg.msg = ProcessTextMsg(MonoSingleton<SensitiveWordManager>.inst.Filter(cnt.content));
            displayMsg.time = message.sentTime;
            if (message.messageDirection == MessageDirection.SEND)
            {
                displayMsg.status = message.sentStatus;
            }
            else
            {
                displayMsg.status = message.receivedStatus;
            }
            return displayMsg;
        }
        return null;
    }

    private DisplayTextMsg ParseDisplayTextMsg_TeamOp(RCMessage message)
    {
        VLTeamOperationMessage cnt = (VLTeamOperationMessage)message.content;
        if (cnt == null)
        {
            return null;
        }
        Dictionary<string, object> extraMsg = MiniJSON.Json.Deserialize(cnt.extra) as Dictionary<string, object>;
        if (extraMsg != null)
        {
            DisplayTextMsg displayMsg = new DisplayTextMsg(message.messageId);
            if (extraMsg.ContainsKey("id"))
            {
                var v = extraMsg["id"];
                displayMsg.senderId = v.ToString();
            }
            else
            {
                return null;
            }
            displayMsg.isOperation = true;
            displayMsg.operation = cnt.action;
            displayMsg.UpdateParam(extraMsg);
            displayMsg.msg = ProcessOperationMsg(cnt.action, cnt.param);
            displayMsg.time = message.sentTime;
            if (message.messageDirection == MessageDirection.SEND)
            {
                displayMsg.status = message.sentStatus;
            }
            else
            {
                displayMsg.status = message.receivedStatus;
            }
            return displayMsg;
        }
        return null;
    }

    public void ProcessMessage(Int64 messageId, bool success)
    {
        if (!success)
        {
            ProcessGlobalDisplayMessageStatus(messageId, success);
            ProcessTeamDisplayMessageStatus(messageId, success);
        }
    }

    public void RefreshTeamDisplayMsg()
    {
        if (!MonoSingleton<TeamManager>.inst.IsInTeam)
        {
            DisplayTeamTextMessages.Clear();
            DisplayTeamRequestMessages.Clear();
            DisplayTeamVersusMessages.Clear();

            ClearTeamUnreadMessage();
        }

        ProcessTeamDisplayMessage(null, true);
    }

    public void RefreshGlobalDisplayMsg()
    {
        ProcessGlobalDisplayMessage(null, true);
    }

    public int UnreadMessageCount
    {
        get { return unreadTeamMessageCount; }
    }

    public void ClearTeamUnreadMessage()
    {
        unreadTeamMessageCount = 0;
    }

    public void ClearGlobalUnreadMessage()
    {
        unreadGlobalMessageCount = 0;
    }

    private string ProcessOperationMsg(string action, string param)
    {
        string content = action + ":" + param;
        return content;
    }
    private string ProcessTextMsg(string msg)
    {
        return msg;
    }

    private string ProcessTeamVersusMsg(string msg)
    {
        return msg;
    }

    private void SortMessages(List<DisplayTextMsg> allMessages)
    {
        CYBEVIO.Utils.QuikSort<DisplayTextMsg>(allMessages, CompareMessageDate);
    }

    private void SortMessages(List<DisplayTeamRequestMsg> allMessages)
    {
        CYBEVIO.Utils.QuikSort<DisplayTeamRequestMsg>(allMessages, CompareMessageDate);
    }

    private void SortMessages(List<DisplayTeamVersusMsg> allMessages)
    {
        CYBEVIO.Utils.QuikSort<DisplayTeamVersusMsg>(allMessages, CompareMessageDate);
    }

    private bool CompareMessageDate(DisplayMsg m1, DisplayMsg m2)
    {
        if (m1.time < m2.time)
        {
            return true;
        }
        return false;
    }

    private void AddMessageToUser(List<RCMessage> list, RCMessage message)
    {
        string userId = message.targetId;
        if (userId != UserProfile.inst.id.ToString())
        {
            return;
        }
        list.Add(message);
    }

    private void AddMessageToChatRoom(List<RCMessage> list, RCMessage message)
    {
        string roomName = message.targetId;
        string roomId = RCloudChatManager.worldChatRoom;
        if (roomName != roomId)
        {
            return;
        }
        list.Add(message);
    }

    private void AddMessageToGroup(List<RCMessage> list, RCMessage message)
    {
        string teamId = message.targetId;
        if (teamId != MonoSingleton<TeamManager>.inst.TeamId.ToString())
        {
            return;
        }
        list.Add(message);
    }

    #region -- ProcessCmdMessage --
    private void ProcessCmdMessageToUser(RCMessage message)
    {
        MyDebug.Debug.Log("ProcessCmdMessageToUser :" + message.targetId + " " + UserProfile.inst.id.ToString());

        RCCommandMessage messageContent = (RCCommandMessage)message.content;
        if (messageContent == null)
        {
            MyDebug.Debug.LogError(message.messageId + " is null");
            return;
        }

        string cmdName = messageContent.name;
        if (cmdName == TEAM_CMD.UPDATE_GROUP.ToString())
        {
            MonoSingleton<TeamManager>.inst.ImportTeamInfo(messageContent.data, message.sentTime);
        }
    }

    private void ProcessCmdMessageToGroup(RCMessage message)
    {
        MyDebug.Debug.Log("ProcessCmdMessageToGroup :" + message.targetId + " " + MonoSingleton<TeamManager>.inst.TeamId.ToString());
        if (message.targetId != MonoSingleton<TeamManager>.inst.TeamId.ToString())
        {
            MyDebug.Debug.Log("消息接收者已不再此群组");
            return;
        }
        RCCommandMessage messageContent = (RCCommandMessage)message.content;
        if (messageContent == null)
        {
            MyDebug.Debug.LogError(message.messageId + " is null");
            return;
        }
        string cmdName = messageContent.name;
        MyDebug.Debug.Log("cmdName :" + cmdName);
        if (cmdName == TEAM_CMD.UPDATE_GROUP.ToString())
        {
            MonoSingleton<TeamManager>.inst.ImportTeamInfo(messageContent.data, message.sentTime);
        }
    }

    private void ProcessCmdNtfMessageToGroup(RCMessage message)
    {
        MyDebug.Debug.Log("ProcessCmdNtfMessageToGroup :" + message.targetId + " " + MonoSingleton<TeamManager>.inst.TeamId.ToString());
        if (message.targetId != MonoSingleton<TeamManager>.inst.TeamId.ToString())
        {
            MyDebug.Debug.Log("消息接收者已不再此群组");
            return;
        }
        RCCommandNotificationMessage messageContent = (RCCommandNotificationMessage)message.content;
        if (messageContent == null)
        {
            MyDebug.Debug.LogError(message.messageId + " is null");
            return;
        }
        string cmdName = messageContent.name;
        MyDebug.Debug.Log("cmdName :" + cmdName);
        if (cmdName == TEAM_CMD.DELETE_MSG.ToString() || cmdName == TEAM_CMD.BATTLE.ToString())
        {
            MonoSingleton<TeamManager>.inst.UpdateBattleData(message);
        }
    }

    private void ProcessSystemCmdMessage(RCMessage message)
    {
        RCCommandMessage messageContent = (RCCommandMessage)message.content;
        if (messageContent == null)
        {
            MyDebug.Debug.LogError(message.messageId + " is null");
            return;
        }

        string cmdName = messageContent.name;
        if (cmdName == TEAM_CMD.UPDATE_PROFILE.ToString())
        {
            if (message.sentTime > MonoBehaviourSingleton<TimeManager>.inst.ServerStartTime_MS)
            {
                MonoSingleton<RPCModelServer>.inst.UpdateProfile(MiniJSON.Json.Deserialize(messageContent.data));
            }
        }
        else if (cmdName == TEAM_CMD.PROCESS_ERROR.ToString())
        {
            if (message.sentTime > MonoBehaviourSingleton<TimeManager>.inst.ServerStartTime_MS)
            {
                List<object> strList = MiniJSON.Json.Deserialize(messageContent.data) as List<object>;
                MonoSingleton<RPCModelServer>.inst.ProcessError(strList);
            }
        }
        else if (cmdName == TEAM_CMD.PROCESS_INFO.ToString())
        {
            if (message.sentTime > MonoBehaviourSingleton<TimeManager>.inst.ServerStartTime_MS)
            {
                Singleton<InboxManager>.inst.UpdateSingleMsg(messageContent.data, message.sentTime);
            }
        }
        else if (cmdName == TEAM_CMD.FORBIDDEN_TEXT.ToString())
        {
            MonoSingleton<RCloudChatManager>.inst.UpdateForbiddenTextTime(messageContent.data, message.sentTime);
        }
    }
    #endregion

    public override void Release()
    {


    }
}
