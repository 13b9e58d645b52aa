using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;
using CYBEVIO;

/// <summary>
/// 邮件系统管理
/// handle with the InboxPage
/// </summary>
public class InboxManager : Singleton<InboxManager>
{
    public List<Inbox> allInboxs = new List<Inbox>();
    public List<int> CurrentIndexIds = new List<int>();

    public int InboxBadge { get { return unreadInboxCount; } }
    private int unreadInboxCount;

#region 本地 Inbox数据 (Inbox.data)


    /// <summary>
    /// One cache file per user id, so each account reads and writes its own mail list.
    /// </summary>
    private string localInboxPath
    {
        get { return Application.persistentDataPath + "/Inbox_" + Identifys.UserId + ".data"; }
    }

    public void LoadLocalInbox()
    {
        CurrentIndexIds.Clear();
        allInboxs.Clear();
        if (File.Exists(localInboxPath))
        {
            using (StreamReader sr = new StreamReader(localInboxPath))
            {
                var str = sr.ReadToEnd();
                var rtn = Json.Deserialize(str) as List<object>;

                if (rtn != null)
                {
                    for (int i = 0; i < rtn.Count; i++)
                    {
                        // SaveInbox passes Inbox objects to Json.Serialize, which writes each one
                        // through ToString as a JSON string. Each element therefore needs its own
                        // parse.
                        var dict = Json.Deserialize(rtn[i].ToString()) as Dictionary<string, object>;
                        if (dict != null)
                        {
                            var tmpInbox = new Inbox(dict);
                            allInboxs.Add(tmpInbox);
                            if (!CurrentIndexIds.Contains(tmpInbox.uid))
                            {
                                CurrentIndexIds.Add(tmpInbox.uid);
                            }
                        }
                    }
                }
                else
                {
                    // A file that does not parse as a list is deleted, so the next load starts
                    // empty.
                    File.Delete(localInboxPath);
                }
            }
        }
    }

    public void ClearLocalInbox()
    {
        if (File.Exists(localInboxPath))
        {
            File.Delete(localInboxPath);
        }
    }

    private double updateTime;
    /// <summary>
    /// Merges a server list into the cache. Elements that are not dictionaries are skipped.
    /// Sorting, recounting and saving run only when obj is a list.
    /// </summary>
    public void UpdateInbox(object obj, double updateTime)
    {
        var list = obj as List<object>;
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var dict = list[i] as Dictionary<string, object>;
                if (dict == null)
                {
                    continue;
                }
                var tmpInbox = new Inbox(dict);

                // IndexOf matches by id. A known mail is replaced whole, so its reward.received
                // goes back to false until LoadReceivedInboxRewardReocrd runs again.
                int oldIndex = allInboxs.IndexOf(tmpInbox);
                if (oldIndex < 0)
                {
                    allInboxs.Add(tmpInbox);
                }
                else
                {
                    allInboxs[oldIndex] = tmpInbox;
                }

                if (!CurrentIndexIds.Contains(tmpInbox.uid))
                {
                    CurrentIndexIds.Add(tmpInbox.uid);
                }
            }

            this.updateTime = updateTime;
            //邮件需要统一以uid 排序
            CYBEVIO.Utils.BubbleSort(allInboxs, CompareInbox);
            UpdateUnreadCount();
            SaveInbox();
        }
    }
    /// <summary>
    /// 关注服务器推送时间戳
    /// </summary>
    public void UpdateSingleMsg(string msg, long updateTime)
    {
        // Pushes whose timestamp is not newer than the last applied one, from either update path,
        // are dropped.
        if(updateTime > this.updateTime)
        {
            var dict = Json.Deserialize(msg) as Dictionary<string, object>;
            if (dict != null)
            {
                var tmpInbox = new Inbox(dict);
                int oldIndex = allInboxs.IndexOf(tmpInbox);
                if (oldIndex < 0)
                {
                    allInboxs.Add(tmpInbox);
                }
                else
                {
                    allInboxs[oldIndex] = tmpInbox;
                }

                if (!CurrentIndexIds.Contains(tmpInbox.uid))
                {
                    CurrentIndexIds.Add(tmpInbox.uid);
                }
                this.updateTime = updateTime;
                //邮件需要统一以uid 排序
                CYBEVIO.Utils.BubbleSort(allInboxs, CompareInbox);
                UpdateUnreadCount();
                SaveInbox();
            }
        }
    }

    /// <summary>
    /// 更新未读邮件数量
    /// </summary>
    private void UpdateUnreadCount()
    {
        // A mail counts only if ServerTime lies within startAt..expireAt, both ends inclusive, its
        // reward is not yet received, and it is Unread.
        unreadInboxCount = 0;
        for (int i = 0; i < allInboxs.Count; i++)
        {
            //没开始的或者已经过期的邮件不显示
            if (allInboxs[i].expireAt < MonoBehaviourSingleton<TimeManager>.inst.ServerTime
                || allInboxs[i].startAt > MonoBehaviourSingleton<TimeManager>.inst.ServerTime)
            {
                continue;
            }
            //20150409安卓商务需求
            if (allInboxs[i].reward != null && allInboxs[i].reward.received)
            {
                continue;
            }

            if (allInboxs[i].receiveStatus == InboxReceiveStatus.Unread)
            {
                unreadInboxCount++;
            }
        }
    }

    /// <summary>
    /// Returns true only when m1.uid is smaller. Equal uids return false.
    /// </summary>
    private bool CompareInbox(Inbox m1, Inbox m2)
    {
        if (m1.uid < m2.uid)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 已经领取的记录
    /// </summary>
    private List<int> receivedInboxReward = new List<int>();
    /// <summary>
    /// Replaces the whole received list with the uids in json, and int.Parse throws on a
    /// non-integer entry. The recount and the "UpdateInbox" broadcast run even when json is not a
    /// list.
    /// </summary>
    public void LoadReceivedInboxRewardReocrd(string json)
    {
        var rtn = Json.Deserialize(json) as List<object>;
        if (rtn != null)
        {
            receivedInboxReward.Clear();
            foreach (var obj in rtn)
            {
                receivedInboxReward.Add(int.Parse(obj.ToString()));
            }

            for (int i = 0; i < allInboxs.Count; ++i)
            {
                if(receivedInboxReward.Contains(allInboxs[i].uid) && allInboxs[i].reward != null)
                {
                    allInboxs[i].reward.received = true;
                }
            }
        }

        UpdateUnreadCount();
        Messenger.Broadcast("UpdateInbox");
    }
    #endregion
    #region local inbox data --- string
    /// <summary>
    /// inbox data
    /// </summary>
    public void SaveInbox()
    {
        string path = Path.GetDirectoryName(localInboxPath);
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        // Each Inbox is written as its ToString text, which LoadLocalInbox parses back.
        var json = Json.Serialize(allInboxs);
        using (StreamWriter sw = new StreamWriter(localInboxPath, false))
        {
            sw.Write(json);
        }
    }
#endregion

    /// <summary>
    /// 获取未查收的邮件(包含带奖励的未查收)
    /// </summary>
    /// <returns></returns>
    public int GetUnreceivedInboxCount()
    {
        // Counts live mails with an unreceived reward, whatever their receiveStatus.
        var count = 0;
        for (int i = 0; i < allInboxs.Count; i++)
        {
            //没开始的或者已经过期的邮件不显示
            if (allInboxs[i].expireAt < MonoBehaviourSingleton<TimeManager>.inst.ServerTime 
                || allInboxs[i].startAt > MonoBehaviourSingleton<TimeManager>.inst.ServerTime)
            {
                continue;
            }
            //20150409安卓商务需求


            if (allInboxs[i].reward != null && !allInboxs[i].reward.received)
            {
                ++count;
            }
        }
        return count;
    }

    public void DecreaseUnreadCount()
    {
        // Only adjusts the cached badge value. The next UpdateUnreadCount recomputes it from
        // allInboxs, and calls made at zero take it below zero.
        unreadInboxCount--;
    }
}
