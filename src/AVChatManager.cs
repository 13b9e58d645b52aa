/*
 * Manages the player's chat session: it logs in under a channel-prefixed client id, joins the
 * world chat room, fetches recent history for the room and the team conversation, and sends world,
 * team and battle messages. Awake subscribes six callbacks on AVOS.AVManager and Release removes
 * the same six. Every received, sent or fetched message is forwarded to AVChatMessageHandler,
 * which holds the displayed lists. Joining and history fetches require isLogged, which in this
 * class only onLoginSuccessEvent sets to true, and that callback then starts the room join and
 * team history fetch. currentConvId and currentChatId block repeated history requests until
 * CleanTeam or CleanChatRoom resets them.
 */
using System.Collections.Generic;
using MyDebug;
using UnityEngine;
using XLua;

[Hotfix]
public class AVChatManager : MonoSingleton<AVChatManager> {
    public string chatRoomConvId = string.Empty;
    public string sysConvId = string.Empty;

    /// <summary>
    /// Team conversation whose history was last requested; CleanTeam empties it so the next
    /// GetInitGroupMessages fetches again.
    /// </summary>
    private string currentConvId;

    public bool isLogged;

    /// <summary>
    /// Chat room conversation whose history was already requested after a join; CleanChatRoom
    /// resets it on logout.
    /// </summary>
    private string currentChatId;

    /// <summary>
    /// Server time until which sending text is blocked; Forbiddened compares it against
    /// TimeManager.ServerTime.
    /// </summary>
    private double forbiddenTime;

    /// <summary>
    /// Timestamp of the update that set forbiddenTime, used to reject older updates that arrive
    /// later.
    /// </summary>
    private double updateTime;

#region Lifecycle Methods

    [DoNotGen]
    private void Awake() {
        // Keeps the object across scene loads so the subscriptions below stay live for the whole
        // session.
        DontDestroyOnLoad(this);

        AVOS.AVManager.onLoginSuccessEvent += onLoginSuccessEvent;
        AVOS.AVManager.onJoinConversationSuccessEvent += onJoinConversationSuccessEvent;
        AVOS.AVManager.onReceivedEvent += onReceivedEvent;
        AVOS.AVManager.onSendMessageSuccessEvent += onSendMessageSuccessEvent;
        AVOS.AVManager.onGetHistoryMessagesSuccessEvent += onGetHistoryMessagesSuccessEvent;
        AVOS.AVManager.onSendMessageFailedEvent += onSendMessageFailedEvent;
    }

    // Login
    public void Login() {
        UnityEngine.Debug.Log("Chat Login");
        // Example: user id 42 on the China channel yields client id "EF5China_42".
        var clientId = GetClientId(UserProfile.inst.id);
        AVOS.AVBinding.Login(clientId);
    }

    // Logout
    public void Logout() {
        // Repeated logout does nothing, and so does a mismatched login callback while not logged
        // in.
        if (!isLogged) {
            return;
        }
        UnityEngine.Debug.Log("Chat Logout");
        // Cleared before the binding call so ChatEnable reports false from this point on.
        isLogged = false;
        AVOS.AVBinding.Logout();
        CleanTeam();
        CleanChatRoom();
        MonoBehaviourSingleton<AVChatMessageHandler>.inst.ClearDraftMsg();
    }

    public void RefreshTeamDisplayMsg() {
        // Team state is dropped only when the player is no longer in a team, so a later team
        // conversation fetches its history again.
        if (!MonoSingleton<TeamManager>.inst.IsInTeam) {
            CleanTeam();
        }
        MonoBehaviourSingleton<AVChatMessageHandler>.inst.RefreshTeamDisplayMsg();
    }

    private void CleanTeam() {
        currentConvId = string.Empty;
        MonoBehaviourSingleton<AVChatMessageHandler>.inst.ClearTeamMsg();
    }

    private void CleanChatRoom() {
        currentChatId = string.Empty;
        MonoBehaviourSingleton<AVChatMessageHandler>.inst.ClearChatRoomMsg();
    }

    // Join chat room conversation
    public void JoinChatRoom() {
        if (isLogged) {
            AVOS.AVBinding.JoinConversation(chatRoomConvId);
        }
    }

    public void GetInitGroupMessages(string convId) {
        // Skips the request when this conversation's history was already fetched.
        if (isLogged && currentConvId != convId) {
            UnityEngine.Debug.Log("GetInitGroupMessages");
            currentConvId = convId;
            AVOS.AVBinding.GetHistoryMessages(convId, 20);
        }
    }

    public static string GetClientId(string userId) {
        // The prefix separates the China and Global channels, so the same user id maps to
        // different client ids.
        var clientId = string.Format("{0}_{1}", (MonoBehaviourSingleton<ChannelManager>.inst.IsChinaChannel() ? "EF5China" : "EF5Global"), userId);
        return clientId;
    }

    public static string GetClientId(int userId) {
        return GetClientId(userId.ToString());
    }

#endregion

#region Callback

    // On Login Success
    private void onLoginSuccessEvent(string clientId) {
        MyDebug.Debug.Log("onLoginSuccessEvent : " + clientId);
        // Only a login for the current user's id counts; a callback for any other id calls Logout,
        // which returns early unless already logged in.
        if (clientId == GetClientId(UserProfile.inst.id)) {
            isLogged = true;
            JoinChatRoom();
            if (MonoSingleton<TeamManager>.inst.IsInTeam) {
                GetInitGroupMessages(MonoSingleton<TeamManager>.inst.TeamConvId);
            }
        } else {
            Logout();
        }
    }

    // On Join Conversation Success
    private void onJoinConversationSuccessEvent(string conversationId) {
        // Join callbacks for other conversations are ignored, and a repeated join of the room does
        // not fetch its history again.
        if (conversationId == chatRoomConvId && currentChatId != conversationId) {
            currentChatId = conversationId;
            AVOS.AVBinding.GetHistoryMessages(conversationId, 20);
        }
    }

    // On Get History Messages Success
    private void onGetHistoryMessagesSuccessEvent(List<AVOS.AVIMTextMessage> messages) {
        if (messages != null && messages.Count > 0) {
            for (int i = 0; i < messages.Count; i++) {
                // Marks these as fetched history rather than live messages before the handler
                // processes them.
                messages[i].histoty = true;
            }
            MonoBehaviourSingleton<AVChatMessageHandler>.inst.ProcessMessages(messages);
        }
    }

    // On Received Message
    private void onReceivedEvent(AVOS.AVIMTextMessage message) {
        if (message != null) {
            // A single live message is wrapped in a one-element list so it goes through the same
            // ProcessMessages path as history.
            MonoBehaviourSingleton<AVChatMessageHandler>.inst.ProcessMessages(new List<AVOS.AVIMTextMessage>(1) {
                message
            });
        }
    }

    // On Send Message Success
    private void onSendMessageSuccessEvent(AVOS.AVIMTextMessage message) {
        // The confirmed sent message takes the same path as a received one.
        MonoBehaviourSingleton<AVChatMessageHandler>.inst.ProcessMessages(new List<AVOS.AVIMTextMessage>(1) {
            message
        });
    }

    /// <summary>
    /// Returns a JSON object of sender fields; capacity 7 fits the three common keys plus the four
    /// team keys.
    /// </summary>
    public string MakeMsgExtra() {
        // common
        var dict = new Dictionary<string, string>(7) {
            {"id", UserProfile.inst.id.ToString()},
            {"avatar", UserProfile.inst.UserAvatar},
            {"name", UserProfile.inst.UserAlias}
        };

        // team part
        if (MonoSingleton<TeamManager>.inst.IsInTeam) {
            dict.Add("teamId", MonoSingleton<TeamManager>.inst.TeamId.ToString());
            dict.Add("teamAvatar", MonoSingleton<TeamManager>.inst.TeamAvatar);
            dict.Add("teamName", MonoSingleton<TeamManager>.inst.TeamName);
            // The team title enum is stored as its integer in string form, which
            // DisplayTextMsg.UpdateParam reads back with int.Parse.
            dict.Add("teamTitle", ((int) MonoSingleton<TeamManager>.inst.TeamTitle).ToString());
        }

        return MiniJSON.Json.Serialize(dict);
    }

    // update forbidden text time
    public void UpdateForbiddenTextTime(string forbiddenTime, double updateTime) {
        // Only an update with a strictly newer timestamp replaces the forbidden time;
        // forbiddenTime must be a numeric string or double.Parse throws.
        if (updateTime > this.updateTime) {
            this.updateTime = updateTime;
            this.forbiddenTime = double.Parse(forbiddenTime);
        }
    }

    // return forbidden text or not
    public bool Forbiddened() {
        // Example: ServerTime 100 and forbiddenTime 160 give leftTime 60, the dialog shows it
        // formatted, and the method returns true.
        if (MonoBehaviourSingleton<TimeManager>.inst.ServerTime < forbiddenTime) {
            MyDebug.Debug.LogError("Forbidden text");
            var leftTime = forbiddenTime - MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
            DialogPage.Show("Tip", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ForbiddenTextMsg", TimeFormatter.FormatTime(leftTime, TimeFormatter.TimeUnitType.t1)), "OK", null, null);
            return true;
        }


        return false;
    }

    // send message in channel
    public void SendWorldMessage(string content) {
        // Null or empty content sends nothing.
        if (!string.IsNullOrEmpty(content)) {
            // The sender profile travels as a nested JSON string under "extra"; "type" is
            // "ChatRoom" here and "Group" for team messages.
            var extra = new Dictionary<string, object> {
                { "extra", MakeMsgExtra() },
                { "type", "ChatRoom" }
            };
            AVOS.AVBinding.SendTextMessage(chatRoomConvId, content, extra, false);
        }
    }

    // send message in team
    public void SendTeamMessage(string convId, string content) {
        if (!string.IsNullOrEmpty(content)) {
            var extra = new Dictionary<string, object> {
                {"extra", MakeMsgExtra()},
                {"type", "Group"}
            };
            AVOS.AVBinding.SendTextMessage(convId, content, extra, false);
        }
    }

    // send team versus message
    public void SendTeamVersusMessage(string convId, string serverId, string roomName, string gameVersion, string currentPlane, GameModes gameMode, string battleMsg, string battleId) {
        // data
        var dataDict = new Dictionary<string, string>();
        dataDict.Add("id", UserProfile.inst.id.ToString());
        dataDict.Add("avatar", UserProfile.inst.UserAvatar);
        dataDict.Add("name", UserProfile.inst.UserAlias);
        // The tag gets a "#" prefix, so PlayerTag "ABC" is sent as "#ABC".
        dataDict.Add("tag", ("#" + UserProfile.inst.PlayerTag));
        dataDict.Add("title", ((int)MonoSingleton<TeamManager>.inst.TeamTitle).ToString());
        dataDict.Add("currentPlane", currentPlane);
        dataDict.Add("serverId", serverId);
        dataDict.Add("roomName", roomName);
        dataDict.Add("gameVersion", gameVersion);
        dataDict.Add("gameMode", gameMode.ToString());
        dataDict.Add("battleMsg", battleMsg);
        dataDict.Add("battleId", battleId);
        // The send time is taken from server time in milliseconds, not the local clock.
        dataDict.Add("sentTime", MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS.ToString());
        var data = dataDict;

        // total
        var dict = new Dictionary<string, object> {
            {"cmd", TEAM_CMD.BATTLE.ToString()},
            {"data", MiniJSON.Json.Serialize(data)},
            {"type", "Group"}
        };

        // The text body is empty; the command and the serialized battle data travel in the
        // attributes dictionary.
        AVOS.AVBinding.SendTextMessage(convId, string.Empty, dict, false);
    }

    // send cancel battle message in team
    public void SendCancelBattleMessageToGroup(string convId, string battleId) {
        // Unlike the battle command, data here is the raw battle id string, not JSON.
        var dict = new Dictionary<string, object> {
            {"cmd", TEAM_CMD.DELETE_MSG.ToString()},
            {"data", battleId},
            {"type", "Group"}
        };
        AVOS.AVBinding.SendTextMessage(convId, string.Empty, dict, false);
    }

    // on send message failed
    private void onSendMessageFailedEvent(string draftId) {
        // A failure is reported by draft id, and the entry with that id is removed from the
        // handler's messages.
        MonoBehaviourSingleton<AVChatMessageHandler>.inst.RemoveMessage(draftId);
    }

#endregion

#region Properties
    public bool ChatEnable {
        get {
            // Needs both the login flag and a live connection; if either is missing, chat is
            // disabled.
            return isLogged && AVOS.AVBinding.IsConnected();
        }
    }

#endregion

    [DoNotGen]
    private void OnApplicationQuit() {
        
    }

#region Release

    /// <summary>
    /// Detaches the six handlers attached in Awake.
    /// </summary>
    public override void Release() {
        AVOS.AVManager.onLoginSuccessEvent -= onLoginSuccessEvent;
        AVOS.AVManager.onReceivedEvent -= onReceivedEvent;
        AVOS.AVManager.onJoinConversationSuccessEvent -= onJoinConversationSuccessEvent;
        AVOS.AVManager.onSendMessageSuccessEvent -= onSendMessageSuccessEvent;
        AVOS.AVManager.onGetHistoryMessagesSuccessEvent -= onGetHistoryMessagesSuccessEvent;
        AVOS.AVManager.onSendMessageFailedEvent -= onSendMessageFailedEvent;
    }

#endregion


}
