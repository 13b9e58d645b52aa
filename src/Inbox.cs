using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Mail record rebuilt from either a server dictionary or the cached JSON that ToString writes, so
/// both must use the same key names.
/// </summary>
[Serializable]
public class Inbox
{
    public int uid;
    public int id;
    public InboxType type;
    public InboxReceiveStatus receiveStatus;

    public string title = string.Empty;
    public string message = string.Empty;
    public InboxButton button;

    public InboxReward reward;

    public double startAt;

    //后台Expire配置为0时服务器默认为 2147483647000 为了时间不越界客户端由int.Maxvalue * 1000 改为 int.Maxvalue
    public double expireAt = int.MaxValue;

    public string specifyIcon = string.Empty;

    /// <summary>
    /// id, uid and type are required and throw if absent or unparsable. Other keys are optional and
    /// keep the field defaults. A null dictionary leaves every field at its default.
    /// </summary>
    public Inbox(Dictionary<string, object> dict)
    {
        if (dict != null )
        {
            id = int.Parse(dict["id"].ToString());
            uid = int.Parse(dict["uid"].ToString());
            type = (InboxType) Enum.Parse(typeof (InboxType), dict["type"].ToString());
            if (dict.ContainsKey("receiveStatus"))
            {
                receiveStatus = (InboxReceiveStatus)Enum.Parse(typeof(InboxReceiveStatus), dict["receiveStatus"].ToString());
            }
            else
            {
                receiveStatus = InboxReceiveStatus.Unread;
            }

            //非展示类邮件不显示已读
            if(type == InboxType.Gift)
            {
                // Gift mails are always set to Read here, overriding any receiveStatus read above,
                // so they never add to the unread badge.
                receiveStatus = InboxReceiveStatus.Read;
            }

            if(dict.ContainsKey("title"))
            {
                title = dict["title"].ToString();
            }

            if (dict.ContainsKey("message"))
            {
                message = dict["message"].ToString();
            }

            if (dict.ContainsKey("button"))
            {
                Dictionary<string, object> sub = dict["button"] as Dictionary<string, object>;
                if (sub != null)
                {
                    button = new InboxButton(sub);
                }
            }

            if (dict.ContainsKey("reward"))
            {
                Dictionary<string, object> sub = dict["reward"] as Dictionary<string, object>;
                if (sub != null)
                {
                    reward = new InboxReward(sub);
                }
            }

            if (dict.ContainsKey("startAt"))
            {
                // If startAt is present but unparsable, TryParse writes 0, so the mail counts as
                // already started.
                double.TryParse(dict["startAt"].ToString(), out startAt);
            }

            if (dict.ContainsKey("expireAt"))
            {
                // If expireAt is present but unparsable, TryParse writes 0 and the mail counts as
                // expired. Only a missing key keeps the int.MaxValue default.
                double.TryParse(dict["expireAt"].ToString(), out expireAt);
            }

            if(dict.ContainsKey("specifyIcon"))
            {
                specifyIcon = dict["specifyIcon"].ToString();
            }
        }
    }

    /// <summary>
    /// Empty title, message and icon are left out, and the constructor then falls back to
    /// string.Empty. received inside the reward is not written.
    /// </summary>
    public override string ToString ()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["uid"] = uid;
        data["id"] = id;
        data["type"] = type;
        if (!string.IsNullOrEmpty(title))
        {
            data["title"] = title;
        }
        if (!string.IsNullOrEmpty(message))
        {
            data["message"] = message;
        }
        data["receiveStatus"] = receiveStatus;
        if(button != null)
        {
            data["button"] = button.ToJson();
        }

        if (reward != null)
        {
            data["reward"] = reward.ToJson();
        }

        if(!string.IsNullOrEmpty(specifyIcon))
        {
            data["specifyIcon"] = specifyIcon;
        }

        data["startAt"] = startAt;
        data["expireAt"] = expireAt;
        return Json.Serialize(data);
    }

    /// <summary>
    /// Hash and equality use only id, so List.IndexOf in InboxManager treats two mails with the
    /// same id as one entry even when their uids differ.
    /// </summary>
    public override int GetHashCode ()
    {
        return id;
    }

    public override bool Equals (object obj)
    {
        if (obj == null)
        {
            return false;
        }

        Inbox inbox = obj as Inbox;
        if (inbox == null)
        {
            return false;
        }
        if (inbox.id  == id)
        {
            return true;
        }
        return false;
    }
}
