using UnityEngine;
using System.Collections.Generic;
using AVOS;
using System;
using MiniJSON;
using System.Linq;

public class AVChatMessageHandler : MonoBehaviourSingleton<AVChatMessageHandler>
{
    //全局的和部落的要区分开，在后面的需求中，全局和部落会有不同
    private List<string> allMessageDBId = new List<string>();
    public List<DisplayTextMsg> DisplayGlobalTextMessages = new List<DisplayTextMsg>();
    public List<DisplayTextMsg> DisplayTeamTextMessages = new List<DisplayTextMsg>();
    public List<DisplayTeamRequestMsg> DisplayTeamRequestMessages = new List<DisplayTeamRequestMsg>();
    public List<DisplayTeamVersusMsg> DisplayTeamVersusMessages = new List<DisplayTeamVersusMsg>();
    public Dictionary<string, DisplayTextMsg> draftMessags = new Dictionary<string, DisplayTextMsg>();

    [SerializeField]
    private int unreadTeamMessageCount = 0;
    [SerializeField]
    private int unreadGlobalMessageCount = 0;

    public override void Init()
    {
        DontDestroyOnLoad(this);
    }

    public void ClearChatRoomMsg()
    {
        DisplayGlobalTextMessages.Clear();
        allMessageDBId.Clear();
        ClearGlobalUnreadMessage();
    }

    public void ClearTeamMsg()
    {
        DisplayTeamTextMessages.Clear();
        DisplayTeamVersusMessages.Clear();
        DisplayTeamRequestMessages.Clear();
        allMessageDBId.Clear();
        ClearTeamUnreadMessage();
    }

    public void ClearDraftMsg()
    {
        draftMessags.Clear();
    }

    public void ProcessMessages(List<AVIMTextMessage> messages)
    {
        bool haveNewTeamMsg = false;
        bool haveNewGlobalMsg = false;
        var globals = new List<AVIMTextMessage>(1);
        var teams = new List<AVIMTextMessage>(1);

        for (int i = 0; i < messages.Count; i++)
        {
            var message = messages[i];

            if (message == null || message.attrs == null)
            {
                continue;
            }

            MyDebug.Debug.Log(AVIMHelper.ToJson(message));

            if (!String.IsNullOrEmpty(message.messageId))
            {
                if (!allMessageDBId.Contains(message.messageId))
                {
                    allMessageDBId.Add(message.messageId);
                }
                else
                {
                    continue;//重复消息
                }
            }

            if (message.text.Length > 0 && MonoSingleton<ReportManager>.inst.blockList.Contains(Int32.Parse(message.from)))
            {
                continue;//黑名单中的消息则不再处理
            }

            if (message.text.Length == 0 && message.attrs.ContainsKey("cmd"))
            {
                if (message.attrs.ContainsKey("cmd"))
                {
                    ProcessCmdMessage(message);
                }
            }
            else if (message.attrs.ContainsKey("type"))
            {
                var type = (string)message.attrs["type"];
                if (type == "Private")
                {
                    AddMessageToUser(globals, message);
                    haveNewGlobalMsg = true;
                }
                if ((string)message.attrs["type"] == "Group")
                {
                    var isAdd = AddMessageToGroup(teams, message);
                    if (isAdd)
                    {
                        haveNewTeamMsg = true;
                    }
                }
                if ((string)message.attrs["type"] == "ChatRoom")
                {
                    var isAdd = AddMessageToChatRoom(globals, message);
                    if (isAdd)
                    {
                        haveNewGlobalMsg = true;
                    }
                }
            }
        }

        MyDebug.Debug.Log("haveNewTeamMsg : " + haveNewTeamMsg + " haveNewGlobalMsg : " + haveNewGlobalMsg);

        if (haveNewTeamMsg)
        {
            ProcessTeamDisplayMessage(teams);
        }

        if (haveNewGlobalMsg)
        {
            ProcessGlobalDisplayMessage(globals);
        }
    }

    private void ProcessTeamDisplayMessage(List<AVIMTextMessage> messages, bool forceRefresh = false)
    {
        int newMsgCount = 0;
        if (messages != null)
        {
            for (int i = 0; i < messages.Count; i++)
            {
                var message = messages[i];
                if (message.text.Length != 0)
                {
                    if (MonoSingleton<ReportManager>.inst.blockList.Contains(Int32.Parse(message.from)))
                    {
                        continue;//黑名单中的消息则不再处理
                    }
                    var item = ParseDisplayTextMsg_Txt(message);
                    if (item != null)
                    {
                        DisplayTeamTextMessages.Add(item);
                    }
                }
                else
                {
                    var item = ParseDisplayTextMsg_TeamOp(message);
                    if (item != null)
                    {
                        DisplayTeamTextMessages.Add(item);
                    }
                }

                if (message.ioType == AVIMMessageIOType.AVIMMessageIOTypeIn)
                {
                    if (!message.histoty)
                    {
                        newMsgCount += 1;
                    }
                }
                else if (message.ioType == AVIMMessageIOType.AVIMMessageIOTypeOut)
                {
                    forceRefresh = true;
                }
            }
        }


        var oldRequestIds = DisplayTeamRequestMessages.Select(m => m.senderId).ToList();
        var oldBattleIds = DisplayTeamVersusMessages.Select(m => m.battleId).ToList();
        DisplayTeamRequestMessages.Clear();
        DisplayTeamVersusMessages.Clear();
        var requests = MonoSingleton<TeamManager>.inst.GetPendingData();
        for (int i = 0; i < requests.Count; i++)
        {
            var request = requests[i];
            var item = new DisplayTeamRequestMsg();
            item.senderId = request.id.ToString();
            item.senderAlias = request.name;
            item.senderAvatar = request.avatar;
            item.medal = request.medal;
            item.time = request.time;
            item.msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("RequestJoinTeam");
            item.isDraft = false;
            DisplayTeamRequestMessages.Add(item);
            if (!oldRequestIds.Contains(item.senderId))
            {
                newMsgCount += 1;
            }
        }
        var battles = MonoSingleton<TeamManager>.inst.GetBattleData();
        for (int i = 0; i < battles.Count; i++)
        {
            var battle = battles[i];
            var item = new DisplayTeamVersusMsg();
            item.senderId = battle.id.ToString();
            item.senderAlias = battle.name;
            item.senderAvatar = battle.avatar;
            item.teamTitle = battle.title;
            item.serverId = battle.serverId;
            item.roomName = battle.roomName;
            item.battleId = battle.battleId;
            item.currentPlane = battle.currentPlane;
            item.gameMode = (GameModes)Enum.Parse(typeof(GameModes), battle.gameMode);
            item.msg = ProcessTeamVersusMsg(battle.battleMsg);
            item.time = battle.sentTime;
            item.isDraft = false;
            DisplayTeamVersusMessages.Add(item);
            if (!oldBattleIds.Contains(item.battleId))
            {
                newMsgCount += 1;
            }
        }
        SortMessages(DisplayTeamRequestMessages);
        SortMessages(DisplayTeamVersusMessages);
        SortMessages(DisplayTeamTextMessages);

        unreadTeamMessageCount += newMsgCount;

        MyDebug.Debug.Log("unreadTeamMessageCount : " + unreadTeamMessageCount + " forceRefresh : " + forceRefresh);
        Messenger<int, bool>.Broadcast("UpdateTeamMsg", newMsgCount, forceRefresh);
    }

    public void RemoveMessage(string draftId)
    {
        if (draftMessags.ContainsKey(draftId))
        {
            var removeItem = draftMessags[draftId];
            if (DisplayGlobalTextMessages.Remove(removeItem))
            {
                Messenger<int, bool>.Broadcast("UpdateGlobalMsg", 0, true);
            }
            if (DisplayTeamTextMessages.Remove(removeItem))
            {
                Messenger<int, bool>.Broadcast("UpdateTeamMsg", 0, true);
            }
            draftMessags.Remove(draftId);
        }
    }

    private void ProcessGlobalDisplayMessage(List<AVIMTextMessage> messages, bool forceRefresh = false)
    {
        int newMsgCount = 0;
        if (messages != null)
        {
            MyDebug.Debug.Log("ProcessGlobalDisplayMessage : " + messages.Count);
            for (int i = 0; i < messages.Count; i++)
            {
                var message = messages[i];
                if (message.text.Length != 0)
                {
                    if (MonoSingleton<ReportManager>.inst.blockList.Contains(Int32.Parse(message.from)))
                    {
                        continue;//黑名单中的消息则不再处理
                    }
                    var item = ParseDisplayTextMsg_Txt(message);
                    if (item != null)
                    {
                        DisplayGlobalTextMessages.Add(item);
                    }
                }
                else
                {
                    var item = ParseDisplayTextMsg_TeamOp(message);
                    if (item != null)
                    {
                        DisplayGlobalTextMessages.Add(item);
                    }
                }

                if (message.ioType == AVIMMessageIOType.AVIMMessageIOTypeIn)
                {
                    if (!message.histoty)
                    {
                        newMsgCount = 1;
                    }
                }
                else if (message.ioType == AVIMMessageIOType.AVIMMessageIOTypeOut)
                {
                    forceRefresh = true;
                }
            }
        }

        SortMessages(DisplayGlobalTextMessages);
        unreadGlobalMessageCount += newMsgCount;

        MyDebug.Debug.Log("unreadGlobalMessageCount : " + unreadGlobalMessageCount + " forceRefresh : " + forceRefresh);
        Messenger<int, bool>.Broadcast("UpdateGlobalMsg", newMsgCount, forceRefresh);
    }

    private DisplayTextMsg ParseDisplayTextMsg_Txt(AVIMTextMessage message)
    {
        var extraJson = (string)message.attrs["extra"];
        var extras = Json.Deserialize(extraJson) as Dictionary<string, object>;
        if (extras != null)
        {
            var item = new DisplayTextMsg(message.messageId);
            if (extras.ContainsKey("id"))
            {
                item.senderId = extras["id"].ToString();
            }
            else
            {
                return null;
            }
            item.isOperation = false;
            item.UpdateParam(extras);
            item.msg = ProcessTextMsg(message.text);//不同频道采用不同的方式去处理消息
            item.time = message.timestamp;
            item.isDraft = false;
            if (message.attrs.ContainsKey("draftId"))
            {
                var draftId = message.attrs["draftId"].ToString();
                if (String.IsNullOrEmpty(message.messageId) && message.status == AVIMMessageStatus.AVIMMessageStatusSending)
                {
                    item.isDraft = true;
                    draftMessags[draftId] = item;
                }
                if (!String.IsNullOrEmpty(message.messageId) && draftMessags.ContainsKey(draftId))
                {
                    var draftItem = draftMessags[draftId];
                    draftItem.UpdateMsg(item);
                    return null;
                }
            }
            return item;
        }

        return null;
    }

    private DisplayTextMsg ParseDisplayTextMsg_TeamOp(AVIMTextMessage message)
    {
        if (message.attrs.ContainsKey("action") && message.attrs.ContainsKey("params") && message.attrs.ContainsKey("extra"))
        {
            var action = (string)message.attrs["action"];
            var param = (string)message.attrs["params"];
            var extraJson = (string)message.attrs["extra"];
            var extras = Json.Deserialize(extraJson) as Dictionary<string, object>;
            if (extras != null)
            {
                var item = new DisplayTextMsg(message.messageId);
                if (extras.ContainsKey("id"))
                {
                    item.senderId = extras["id"].ToString();
                }
                else
                {
                    return null;
                }
                item.isOperation = true;
                item.operation = action;
                item.UpdateParam(extras);
                item.msg = ProcessOperationMsg(action, param);//不同频道采用不同的方式去处理消息
                item.time = message.timestamp;
                item.isDraft = false;
                return item;
            }
        }
        return null;
    }

    public void RefreshTeamDisplayMsg()
    {
        ProcessTeamDisplayMessage(null, true);
    }

    public void RefreshGlobalDisplayMsg()
    {
        ProcessGlobalDisplayMessage(null, true);
    }

    public int UnreadMessageCount { get { return unreadTeamMessageCount; } }
    public int UnreadTeamMessageCount { get { return unreadTeamMessageCount; } }

    public void ClearTeamUnreadMessage()
    {
        unreadTeamMessageCount = 0;
    }

    public void ClearGlobalUnreadMessage()
    {
        unreadGlobalMessageCount = 0;
    }

    #region Operation and Txt Msg Process

    private string ProcessOperationMsg(string action, string param)
    {
        var ret = action + ":" + param;
        return ret;
    }

    private string ProcessTextMsg(string msg)
    {
        return msg;
    }

    private string ProcessTeamVersusMsg(string msg)
    {
        return msg;
    }

    #endregion Operation and Txt Msg Process

    #region Add Messages To Local List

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

    private void AddMessageToUser(List<AVIMTextMessage> list, AVIMTextMessage message)
    {
        list.Add(message);
    }

    private bool AddMessageToChatRoom(List<AVIMTextMessage> list, AVIMTextMessage message)
    {
        if (message.conversationId != MonoSingleton<AVChatManager>.inst.chatRoomConvId)
        {
            MyDebug.Debug.LogError("消息接收者已不再此群组");
            AVBinding.LeftConversation(message.conversationId);
            return false;
        }
        list.Add(message);
        return true;
    }

    private bool AddMessageToGroup(List<AVIMTextMessage> list, AVIMTextMessage message)
    {
        if (message.conversationId != MonoSingleton<TeamManager>.inst.TeamConvId)
        {
            Debug.LogError("消息接收者不再此群组");
            if (!(String.IsNullOrEmpty(MonoSingleton<TeamManager>.inst.TeamConvId) && message.attrs.ContainsKey("action") && (string)message.attrs["action"] == "JOIN"))
            {
                AVBinding.LeftConversation(message.conversationId);//防止在一些情况下进入不能退出的情况
                return false;
            }
        }
        list.Add(message);
        return true;
    }

    #endregion Add Messages To Local List

    #region Command Message Process

    private void ProcessCmdMessage(AVIMTextMessage message)
    {
        MyDebug.Debug.Log("ProcessCmdMessage :" + message.conversationId);
        if (message.conversationId != MonoSingleton<AVChatManager>.inst.sysConvId
            && message.conversationId != MonoSingleton<TeamManager>.inst.TeamConvId)
        {
            //对于系统消息和部落消息，如果不属于当前群组则不再处理
            Debug.LogError("消息接收者不再此群组,但是可能是消息送到的顺序出现问题造成的,比如批准加入群组");
            if (!String.IsNullOrEmpty(MonoSingleton<TeamManager>.inst.TeamConvId))
            {
                AVBinding.LeftConversation(message.conversationId);//防止在一些情况下进入不能退出的情况
                return;
            }
        }
        var cmdName = (string)message.attrs["cmd"];
        var cmdData = (string)message.attrs["data"];
        MyDebug.Debug.Log("cmdName :" + cmdName);
        if (cmdName == TEAM_CMD.VERIFICATION_IAP.ToString())
        {
            if (message.timestamp > MonoBehaviourSingleton<TimeManager>.inst.ServerStartTime_MS)
                MonoSingleton<RPCModelServer>.inst.VerificationSuccess(Json.Deserialize(cmdData));
        }
        else if (cmdName == TEAM_CMD.UPDATE_GROUP.ToString())
        {
            MonoSingleton<TeamManager>.inst.ImportTeamInfo(cmdData, message.timestamp);
        }
        else if (cmdName == TEAM_CMD.UPDATE_PROFILE.ToString())
        {
            if (message.timestamp > MonoBehaviourSingleton<TimeManager>.inst.ServerStartTime_MS)
                MonoSingleton<RPCModelServer>.inst.UpdateProfile(Json.Deserialize(cmdData));
        }
        else if (cmdName == TEAM_CMD.DELETE_MSG.ToString() || cmdName == TEAM_CMD.BATTLE.ToString())
        {
            MonoSingleton<TeamManager>.inst.UpdateBattleData(message);
        }
        else if (cmdName == TEAM_CMD.PROCESS_ERROR.ToString())
        {
            if (message.timestamp > MonoBehaviourSingleton<TimeManager>.inst.ServerStartTime_MS)
            {
                var error = Json.Deserialize(cmdData) as List<object>;
                MonoSingleton<RPCModelServer>.inst.ProcessError(error);
            }
        }
        else if (cmdName == TEAM_CMD.PROCESS_INFO.ToString())
        {
            if (message.timestamp > MonoBehaviourSingleton<TimeManager>.inst.ServerStartTime_MS)
            {
                Singleton<InboxManager>.inst.UpdateSingleMsg(cmdData, message.timestamp);
            }
        }
        else if (cmdName == TEAM_CMD.FORBIDDEN_TEXT.ToString())
        {
            MonoSingleton<AVChatManager>.inst.UpdateForbiddenTextTime(cmdData, message.timestamp);
        }
    }

    #endregion Command Message Process

    public override void Release()
    {

    }
}
