/*
 * Wraps the RongCloud chat binding for a game client: it connects with a stored or freshly
 * requested token, joins one fixed world chat room, loads recent team group history, and sends
 * text, operation and command messages carrying sender and team info as a JSON extra. Awake
 * subscribes handlers to RongCloudManager events, and Release removes them. Received, history and
 * send-result messages go to RCChatMessageHandler as lists, while send success or failure goes
 * there by message id. Connect starts the flow, and UpdateToken continues it when a token request
 * answers. A forbidden-until timestamp, kept together with the time it was set, lets Forbiddened
 * block chatting by comparing it with server time.
 */
using System;
using System.Collections.Generic;
using RongCloud;
using VL.StrExtensions;
using VL.DictionaryExtensions;

public class RCloudChatManager : MonoSingleton<RCloudChatManager>
{
    /// <summary>
    /// The one world chat room id, shared by joining, leaving and world sends.
    /// </summary>
    public const string worldChatRoom = "1";
    /// <summary>
    /// The last group whose history was requested, so GetInitGroupMessages skips a repeat request
    /// for the same id. Nothing in this class clears it, so reconnecting with the same team does
    /// not fetch that history again.
    /// </summary>
    private string tempGroupId;
    // use these parameter to filter offline chat msg
    private double forbiddenTime = 0; // before this timestamp, user can't chat
    /// <summary>
    /// Both fields start at 0, so the first UpdateForbiddenTextTime call with a positive update
    /// time is accepted.
    /// </summary>
    private double updateTime = 0;    // when save forbiddenTime, mark it's update time
    /// <summary>
    /// The object survives scene loads, and each handler added here is removed again in Release.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(this);
        
        RongCloudManager.onConnectSuccessEvent += onConnectSuccessEvent;
        RongCloudManager.onTokenIncorrectEvent += onTokenIncorrectEvent;
        RongCloudManager.onConnectFailedEvent += onConnectFailedEvent;
        
        RongCloudManager.onReceivedEvent += onReceivedEvent;
        RongCloudManager.onSendMessageSuccessEvent += onSendMessageSuccessEvent;
        RongCloudManager.onSendMessageResultEvent += onSendMessageResultEvent;
        RongCloudManager.onSendMessageFailedEvent += onSendMessageFailedEvent;
        
        RongCloudManager.onGetHistoryMessagesSuccessEvent += onGetHistoryMessagesSuccessEvent;
    }

    //--------------------------------------------------
    public void Connect()
    {
        // The token comes from the local profile. When it is empty, a "GetToken" request goes out
        // instead, and connecting resumes in UpdateToken.
        string token = MonoSingleton<LocalUserProfileManager>.inst.Token;
        MyDebug.Debug.Log(String.Format("Token present :[{0}] ", !string.IsNullOrEmpty(token)));
        if (string.IsNullOrEmpty(token))
        {
            MonoSingleton<Client>.inst.RequestWithoutMask("GetToken");
        }
        else
        {
            ConnectToRCloud(token);
        }
    }
    private void ConnectToRCloud(string token)
    {
        // The logged status is the one from before ConnectWithToken is called.
        MyDebug.Debug.Log("ConnectToRCloud : " + connectState);

        RongCloudBinding.ConnectWithToken(token);
    }

    public ConnectionStatus connectState
    {
        get
        {
            return RongCloudBinding.GetConnectionStatus();
        }
    }

    public void Disconnect()
    {
        RongCloudBinding.Disconnect();
        MonoSingleton<RCChatMessageHandler>.inst.ClearChatRoomMsg();
    }


    /// <summary>
    /// The argument's string form is parsed as JSON. Only a dictionary whose "code" reads "200"
    /// leads to storing, saving and connecting. For example, {"code":200,"token":"abc"} passes
    /// because the parsed number prints as "200". Anything else falls through to the error log.
    /// </summary>
    public void UpdateToken(object obj)
    {
        var dict = MiniJSON.Json.Deserialize(obj.ToString()) as Dictionary<string, object>;
        if (dict != null)
        {
            if (dict.ContainsKey("code") && dict["code"].ToString() == "200")
            {
                string token = dict["token"].ToString();
                MonoSingleton<LocalUserProfileManager>.inst.Token = token;
                MonoSingleton<LocalUserProfileManager>.inst.Save();
                ConnectToRCloud(token);
                return;
            }
        }
        MyDebug.Debug.LogError("UpdateToken Failed");
    }


    // chat room actions
    public void JoinChatRoom()
    {
        // When not connected, this does nothing. onConnectSuccessEvent calls it again once a
        // connection succeeds.
        if (connectState == ConnectionStatus.CONNECTED)
        {
            RongCloudBinding.joinChatRoom(worldChatRoom, 0);
        }
    }
    public void LeaveChatRoom()
    {
        RongCloudBinding.QuitChatRoom(worldChatRoom);
        // Leaving also clears the chat room messages cached in the handler.
        MonoSingleton<RCChatMessageHandler>.inst.ClearChatRoomMsg();
    }
    public void GetInitGroupMessages(string groupId)
    {
        // History is requested only while connected and only when the group differs from the last
        // one requested.
        if (connectState == ConnectionStatus.CONNECTED &&
            tempGroupId != groupId)
        {
            tempGroupId = groupId;
            GetHistoryTextMessages(groupId);
            GetHistoryTeamOpMessages(groupId);
            GetHistoryCmdNtfMessages(groupId);
        }
    }

    /// <summary>
    /// Text and team operation history each fetch up to 100 messages. Command notifications fetch
    /// only 10.
    /// </summary>
    static int initMsgCount = 100;
    static int initBattleMsgCount = 10;
    private void GetHistoryTextMessages(string groupId)
    {
        RongCloudBinding.GetHistorySpecialMessages(ConversationType.GROUP, groupId, Constants.RC_TXT_MSG, -1, initMsgCount);
    }
    private void GetHistoryTeamOpMessages(string groupId)
    {
        RongCloudBinding.GetHistorySpecialMessages(ConversationType.GROUP, groupId, Constants.VL_TEAM_OP, -1, initMsgCount);
    }
    private void GetHistoryCmdNtfMessages(string groupId)
    {
        RongCloudBinding.GetHistorySpecialMessages(ConversationType.GROUP, groupId, Constants.RC_CMD_NTF, -1, initBattleMsgCount);
    }
    #region RCloud Callback

    private void onConnectSuccessEvent(string id)
    {
        // The connected id is compared with the current user's id as a string. A mismatch means
        // the stored token belongs to another user.
        if (id == UserProfile.inst.id.ToString())
        {
            JoinChatRoom();

            if (MonoSingleton<TeamManager>.inst.IsInTeam)
            {
                GetInitGroupMessages(MonoSingleton<TeamManager>.inst.TeamId.ToString());
            }
        }
        else
        {
            // this is not current user's token, should mark it's dismmissed
            // and update user's token, and re-connect.
            Disconnect();
            // The new token arrives through UpdateToken, which saves it and reconnects.
            MonoSingleton<Client>.inst.RequestWithoutMask("GetToken");
        }
    }

    private void onConnectFailedEvent(ConnectErrorCode errorCode)
    {
        // The error code is logged for every failure, and one specific code also triggers a
        // logout.
        MyDebug.Debug.Log("onConnectFailedEvent : " + errorCode);
        if ((int)errorCode == (int)30001)
        {
            RongCloudBinding.Logout();
        }
    }

    private void onTokenIncorrectEvent()
    {
        MyDebug.Debug.Log("onTokenIncorrectEvent");
        // The rejected token stays stored until UpdateToken overwrites it with the new one.
        MonoSingleton<Client>.inst.RequestWithoutMask("GetToken");
    }
    private void onGetHistoryMessagesSuccessEvent(System.Collections.Generic.List<RCMessage> messages)
    {
        // Null or empty result lists are dropped without reaching the handler.
        if (messages != null && messages.Count > 0)
        {
            MonoSingleton<RCChatMessageHandler>.inst.ProcessMessages(messages);
        }
    }

    private void onReceivedEvent(RCMessage message)
    {
        if (message != null)
        {
            // A single message is wrapped in a list so it goes through the same handler path as
            // history results.
            MonoSingleton<RCChatMessageHandler>.inst.ProcessMessages(new List<RCMessage> { message });
        }
    }

    private void onSendMessageSuccessEvent(Int64 messageId)
    {
        // A message id of 0 is ignored. Success and failure both call ProcessMessage and differ
        // only in the bool.
        if (messageId != 0)
        {
            MonoSingleton<RCChatMessageHandler>.inst.ProcessMessage(messageId, true);
        }
    }

    private void onSendMessageResultEvent(RCMessage message)
    {
        if (message != null)
        {
            // The sent message comes back as an object and is processed like a received one.
            MonoSingleton<RCChatMessageHandler>.inst.ProcessMessages(new List<RCMessage> { message });
        }
    }

    private void onSendMessageFailedEvent(Int64 messageId, RCErrorCode errorCode)
    {
        if (messageId != 0)
        {
            MonoSingleton<RCChatMessageHandler>.inst.ProcessMessage(messageId, false);
        }
    }
    #endregion

    //-------------------------------------------------
    public void AddToBlackList(string blackUserId)
    {
        RongCloudBinding.AddToBlacklist(blackUserId);
    }
    public void GetBlackList()
    {

    }
    public void RemoveFromBlackList(string blackUserId)
    {
        RongCloudBinding.RemoveFromBlacklist(blackUserId);
    }
    /// <summary>
    /// Builds the sender extra as JSON with id, avatar and name. Four team fields are added when
    /// the user is in a team. For example, a user without a team gets three keys and a team member
    /// gets seven.
    /// </summary>
    public string MakeMsgExtra()
    {
        Dictionary<string, string> info = new Dictionary<string, string>(6);

        info.Add("id", UserProfile.inst.id.ToString());
        info.Add("avatar", UserProfile.inst.UserAvatar);
        info.Add("name", UserProfile.inst.UserAlias);

        if (MonoSingleton<TeamManager>.inst.IsInTeam)
        {
            info.Add("teamId", MonoSingleton<TeamManager>.inst.TeamId.ToString());
            info.Add("teamAvatar", MonoSingleton<TeamManager>.inst.TeamAvatar);
            info.Add("teamName", MonoSingleton<TeamManager>.inst.TeamName);
            info.Add("teamTitle", ((int)MonoSingleton<TeamManager>.inst.TeamTitle).ToString());
        }
        return MiniJSON.Json.Serialize(info);
    }

    // update forbiddenTime only if the msg is the newest.
    public void UpdateForbiddenTextTime(string forbiddenTime, double updateTime)
    {
        // Only a strictly newer update time replaces the stored values. Equal or older ones, such
        // as offline messages arriving out of order, cannot roll the limit back. Double.Parse
        // throws on text that is not a number.
        if (updateTime > this.updateTime)
        {
            this.updateTime = updateTime;
            this.forbiddenTime = Double.Parse(forbiddenTime);
        }
    }

    // only check forbiddenTime
    public bool Forbiddened()
    {
        // Example: with ServerTime 1000 and forbiddenTime 1600, 600 remains, which is formatted
        // into the dialog, and the method returns true. Once ServerTime reaches 1600, it returns
        // false without showing anything.
        if (MonoBehaviourSingleton<TimeManager>.inst.ServerTime < forbiddenTime)
        {
            MyDebug.Debug.LogError("Forbidden text");
            // comute time
            double time = forbiddenTime - MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
            // Show dialogBox
            DialogPage.Show("Tip", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ForbiddenTextMsg", TimeFormatter.FormatTime(time, TimeFormatter.TimeUnitType.t1)), "OK");
            return true;
        }
        return false;
    }

    //-------------------------------------------------
    public void SendWorldMessage(string content)
    {
        // Null or empty content is not sent at all, and neither is the extra.
        if (!string.IsNullOrEmpty(content))
        {
            RongCloudBinding.SendTextMessage(ConversationType.CHATROOM, worldChatRoom, content, MakeMsgExtra(), string.Empty, string.Empty);
        }
    }

    public void SendTeamMessage(string teamId, string content)
    {
        if (!string.IsNullOrEmpty(content))
        {
            // The same as a world message, but sent to the team's group conversation.
            RongCloudBinding.SendTextMessage(ConversationType.GROUP, teamId, content, MakeMsgExtra(), string.Empty, string.Empty);
        }
    }

    public void SendTeamVersusMessage(string teamId, string serverId, string roomName, string gameVersion, string currentPlane, GameModes gameMode, string battleMsg, string battleId)
    {
        // The battle payload repeats the sender fields, adds the player tag with a "#" prefix and
        // the team title as an int, and stamps the server time in milliseconds.
        Dictionary<string, string> param = new Dictionary<string, string>()
        {
            {"id", UserProfile.inst.id.ToString()},
            {"avatar", UserProfile.inst.UserAvatar},
            {"name", UserProfile.inst.UserAlias},
            {"tag", "#" + UserProfile.inst.PlayerTag},
            {"title", ((int)MonoSingleton<TeamManager>.inst.TeamTitle).ToString()},
            {"currentPlane", currentPlane},
            {"serverId", serverId},
            {"roomName", roomName},
            {"gameVersion", gameVersion},
            {"gameMode", gameMode.ToString()},
            {"battleMsg", battleMsg},
            {"battleId", battleId},
            {"sentTime", MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS.ToString()},
        };
        // Use CmdNtf to distribute battle msg, to ensure online member receive it
        RongCloudBinding.SendCmdNtfMessage(ConversationType.GROUP, teamId, TEAM_CMD.BATTLE.ToString(), MiniJSON.Json.Serialize(param));
    }

    public void SendTeamOpMessage(string teamId, string action, string param)
    {
        // Operation messages carry the same sender extra as text messages.
        RongCloudBinding.SendOpMessage(ConversationType.GROUP, teamId, action, param, MakeMsgExtra());
    }

    public void SendCmdMessageToGroup(string teamId, TEAM_CMD name, string data)
    {
        // The command name sent is the enum member's name, as produced by ToString.
        RongCloudBinding.SendCmdMessage(ConversationType.GROUP, teamId, name.ToString(), data);
    }

    public void SendCancelBattleMessageToGroup(string teamId, string battleId)
    {
        // Use CmdNtf to distribute cancel battle msg, to ensure online member receive it and then delete battle msg
        RongCloudBinding.SendCmdNtfMessage(ConversationType.GROUP, teamId, TEAM_CMD.DELETE_MSG.ToString(), battleId);
    }

    public void SendCmdMessageToUser(string userId, TEAM_CMD name, string data)
    {
        // Same as the group command, but sent to one user as a private conversation.
        RongCloudBinding.SendCmdMessage(ConversationType.PRIVATE, userId, name.ToString(), data);
    }
    //-------------------------------------------------

    public bool ChatEnable
    {
        get
        {
            // Chat counts as available only in the CONNECTED state, so any other status disables
            // it.
            return connectState == ConnectionStatus.CONNECTED;
        }
    }

    private void OnApplicationQuit()
    {
        // Leaves the room before disconnecting. Both calls clear the handler's chat room messages.
        LeaveChatRoom();
        Disconnect();
    }

    /// <summary>
    /// Removes the same handlers added in Awake, so a released instance stops receiving callbacks.
    /// </summary>
    public override void Release()
    {
        RongCloudManager.onConnectSuccessEvent -= onConnectSuccessEvent;
        RongCloudManager.onTokenIncorrectEvent -= onTokenIncorrectEvent;
        RongCloudManager.onConnectFailedEvent -= onConnectFailedEvent;

        RongCloudManager.onReceivedEvent -= onReceivedEvent;
        RongCloudManager.onSendMessageSuccessEvent -= onSendMessageSuccessEvent;
        RongCloudManager.onSendMessageResultEvent -= onSendMessageResultEvent;
        RongCloudManager.onSendMessageFailedEvent -= onSendMessageFailedEvent;

        RongCloudManager.onGetHistoryMessagesSuccessEvent -= onGetHistoryMessagesSuccessEvent;


    }

}
