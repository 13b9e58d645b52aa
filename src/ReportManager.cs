/*
 * Keeps the player's report and block lists. Reported ids are held in memory only and stop repeat
 * reports. Blocked ids are stored as a JSON array under "BlockList" in the local user profile,
 * loaded again by LoadLocalBlockList, and each new block is saved at once and refreshes the global
 * and team chat displays.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReportManager : MonoSingleton<ReportManager> 
{
    List<int> reportList = new List<int>();
    public List<int> blockList = new List<int>();

    public void LoadLocalBlockList()
    {
        blockList.Clear();
        // "[]" is the default when nothing is stored, so a first load gives an empty list; an
        // entry that isn't an integer makes int.Parse throw.
        string json = MonoSingleton<LocalUserProfileManager>.inst.GetString("BlockList", "[]");
        var jsonArray = MiniJSON.Json.Deserialize(json) as List<object>;
        if (jsonArray != null)
        {
            for (int i = 0; i < jsonArray.Count; i++)
            {
                var blockId = int.Parse(jsonArray[i].ToString());
                if (!blockList.Contains(blockId))
                {
                    blockList.Add(blockId);
                }
            }
        }
    }

    public void Report(int id)
    {
        // A player already reported gets a dialog instead of a second server request.
        if (reportList.Contains(id))
        {
            DialogPage.Show("Info", "-32301", "OK", null, null);
            return;
        }

        MonoSingleton<Client>.inst.Request("ReportUser", id);
    }

    public void ReportSuccess(object obj)
    {
        Dictionary<string, object> objDictionary = obj as Dictionary<string, object>;
        // Expects a dictionary with ReportId; anything else throws before the id is recorded.
        int reportId = int.Parse(objDictionary["ReportId"].ToString());
        if (!reportList.Contains(reportId))
        {
            reportList.Add(reportId);
        }
        DialogPage.Show("Info", "ReportSuccess", "Ok", null, null);
    }

    public void Block(int id)
    {
        MyDebug.Debug.Log("Block : " + id);
        // Blocking an id that is already blocked does nothing: nothing is saved and no chat is
        // refreshed.
        if (!blockList.Contains(id))
        {
            blockList.Add(id);
            // The whole list is written and saved each time, so the stored copy matches memory.
            MonoSingleton<LocalUserProfileManager>.inst.SetString("BlockList", MiniJSON.Json.Serialize(blockList));
            MonoSingleton<LocalUserProfileManager>.inst.Save();

            MonoBehaviourSingleton<AVChatMessageHandler>.inst.RefreshGlobalDisplayMsg();
            MonoBehaviourSingleton<AVChatMessageHandler>.inst.RefreshTeamDisplayMsg();
        }
    }

    public override void Release()
    {
    }
}
