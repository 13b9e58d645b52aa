/*
 * Defines the chat message models for display: an abstract base with text, sender, draft and time
 * fields, a text message type with team details, and two more subclasses that hold a medal count
 * or battle-room fields. DisplayTextMsg fills its sender and team fields from a decoded extra
 * dictionary through UpdateParam, and UpdateMsg overwrites it from another instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class DisplayMsg {
    public string msg;
    public string senderId;
    public string senderAlias;
    public string senderAvatar;
    public bool isDraft;
    public long time;

    public override string ToString() {
        return string.Format("msg : {0}, senderId : {1}, senderAlias : {2},time : {3}, isDraft : {4}", msg, senderId, senderAlias, time, isDraft);
    }
}

[Serializable]
public class DisplayTextMsg : DisplayMsg {
    public string messageId;
    public int teamId;
    public bool inTeam;
    public string teamName;
    public int teamTitle;
    public string teamAvatar;
    public bool isOperation;
    public string operation;

    public DisplayTextMsg(string messageId) {
        this.messageId = messageId;
    }

    public void UpdateParam(Dictionary<string, object> dict) {
        // Missing keys fall back to defaults: empty alias, avatar "1", and team title 0.
        if (dict.ContainsKey("name")) {
            senderAlias = dict["name"].ToString();
        }
        else {
            senderAlias = string.Empty;
        }
        if (dict.ContainsKey("avatar")) {
            senderAvatar = dict["avatar"].ToString();
        }
        else {
            senderAvatar = "1";
        }

        if (dict.ContainsKey("teamTitle")) {
            teamTitle = int.Parse(dict["teamTitle"].ToString());
        }
        else {
            teamTitle = 0;
        }

        // Team data counts only when all three keys are present; otherwise inTeam turns false and
        // teamId becomes 0, while teamName and teamAvatar keep their previous values.
        if (dict.ContainsKey("teamId") && dict.ContainsKey("teamName") && dict.ContainsKey("teamAvatar")) {
            teamId = int.Parse(dict["teamId"].ToString());
            teamName = dict["teamName"].ToString();
            teamAvatar = dict["teamAvatar"].ToString();
            inTeam = true;
        }
        else {
            teamId = 0;
            inTeam = false;
        }
    }

    /// <summary>
    /// Copies the id and the base fields only; team fields, isOperation and operation keep this
    /// instance's values.
    /// </summary>
    public void UpdateMsg(DisplayTextMsg msg) {
        messageId = msg.messageId;

        this.msg = msg.msg;
        this.senderId = msg.senderId;
        this.senderAlias = msg.senderAlias;
        this.senderAvatar = msg.senderAvatar;
        this.isDraft = msg.isDraft;
        this.time = msg.time;
    }
}

[Serializable]
public class DisplayTeamRequestMsg : DisplayMsg {
    public int medal;
}

[Serializable]
public class DisplayTeamVersusMsg : DisplayMsg {
    public int teamTitle;
    public string serverId;
    public string roomName;
    public string battleId;
    public string currentPlane;
    public GameModes gameMode;
}
