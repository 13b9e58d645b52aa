/*
 * Tracks per-player match statistics in a dictionary keyed by user ID, plus red and blue team
 * totals in utilData. A Report call applies the change locally and then sends the same
 * pipe-delimited string by RPC to every other peer, so each client runs the same handler once.
 * SendDatas pushes a full snapshot to one player: the dictionary is serialized as JSON with
 * MiniJSON, and team totals go as a second string. The player snapshot string carries only camp,
 * kills and deaths, so xp and credit are not transferred.
 */
using UnityEngine;
using System.Collections.Generic;

public static class NetConstant
{
    public static int RedCamp = 0;
    public static int BlueCamp = 1;
}

public class GameResult
{
    public int camp;
    public int kills;
    public int deaths;
    public int xp;
    public int credit;

    public GameResult()
    {
        camp = 0;
        kills = 0;
        deaths = 0;
    }

    public GameResult(string str)
    {
        SetByString(str);
    }

    public string MyToString()
    {
        return camp.ToString() + "|" + kills.ToString() + "|" + deaths.ToString();
    }

    public void SetByString(string str)
    {
        // A null string leaves the fields unchanged, so new GameResult(null) stays all zero. Fewer
        // than three fields, or non-numeric text, makes the indexing or int.Parse throw.
        if (str != null)
        {
            string[] strs = str.Split('|');
            camp = int.Parse(strs[0]);
            kills = int.Parse(strs[1]);
            deaths = int.Parse(strs[2]);
        }
    }
}
public class UtilGameResult
{
    public int redKills;
    public int blueKills;
    public int redDeaths;
    public int blueDeaths;

    public string MyToString()
    {
        return redKills.ToString() + "|" + blueKills.ToString() + "|" +
            redDeaths.ToString() + "|" + blueDeaths.ToString();
    }

    /// <summary>
    /// Expects four fields in the order written by MyToString, for example "5|3|2|4".
    /// </summary>
    public void SetByString(string str)
    {
        if (str != null)
        {
            string[] strs = str.Split('|');

            redKills = int.Parse(strs[0]);
            blueKills = int.Parse(strs[1]);
            redDeaths = int.Parse(strs[2]);
            blueDeaths = int.Parse(strs[3]);
        }
    }
}

public class GameResultManager : Photon.MonoBehaviour
{
    public PhotonView myPhotonView;
    public UtilGameResult utilData;
    public static GameResultManager _instance = null;
    public static GameResultManager inst
    {
        get
        {
            // Found once by scene search and then cached; if no instance exists, this logs and
            // returns null.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameResultManager)) as GameResultManager;
                if (_instance == null)
                    MyDebug.Debug.Log("Could not locate a GameResultManager " +
                       "object. You have to have exactly one GameResultManager in the scene.");
            }
            return _instance;
        }
    }


    public Dictionary<string,GameResult> datas = new Dictionary<string,GameResult>();

    /// <summary>
    /// An existing entry is updated in place, so references already handed out by GetResult see the
    /// new values.
    /// </summary>
    public void SetResult(string userID,string data)
    {
        if(datas.ContainsKey(userID))
        {
            datas[userID].SetByString(data);
        }
        else
        {
            datas.Add(userID, new GameResult(data));
        }
    }

    public GameResult GetResult(string userID)
    {
        if (datas.ContainsKey(userID))
        {   
            return datas[userID];
        }
        else
        {
            // An unknown ID gets a fresh zeroed object that is not stored, so changes made to it
            // are lost.
            return new GameResult();
        }
    }

    public void ReportDeath(string killer)
    {
        // The killer comes first and the local Photon player ID comes second; the death only
        // counts if datas uses that ID's string form as a key.
        string str = killer + "|" + PhotonNetwork.player.ID.ToString();
        AddDeathById(str);
		// Sending only to Others, after the local call, keeps the sender from counting the event
		// twice.
		SendMessageToAllPeersReliably ("AddDeathById", str);
    }
    public void ReportAddXp(string who,int num)
    {
       string str = who + "|" + num.ToString();
       AddXpById (str);
       SendMessageToAllPeersReliably ("AddXpById", str);
    }
    public void ReportAddCredit(string who, int num)
    {
        string str = who + "|" + num.ToString();
        AddCreditById (str);
        SendMessageToAllPeersReliably ("AddCreditById", str);
    }

    [RPC]
    void AddDeathById(string str)
    {
        // For "7|3", player 3 gains a death and player 7 gains a kill. Any camp other than RedCamp
        // adds to the blue totals.
        string[] strs = str.Split('|');

        string killID = strs[0];
        string deathID = strs[1];
        if (datas.ContainsKey (deathID))
        {
            datas [deathID].deaths++;
            if (datas [deathID].camp == NetConstant.RedCamp)
                utilData.redDeaths++;
            else
                utilData.blueDeaths++;
        }

        if (killID != null && datas.ContainsKey(killID) )
        {
            datas[killID].kills++;
            if (datas[killID].camp == NetConstant.RedCamp)
                utilData.redKills++;
            else
                utilData.blueKills++;
        }
    }
    [RPC]
    void AddXpById(string str)
    {
        string[] strs = str.Split('|');
        string id = strs[0];
        int xp = int.Parse(strs[1]);
        if (datas.ContainsKey(id))
        {
            datas[id].xp += xp;
        }
    }
    [RPC]
    void AddCreditById(string str)
    {
        string[] strs = str.Split('|');
        string id = strs[0];
        int credit = int.Parse(strs[1]);
        if (datas.ContainsKey(id))
        {
            datas[id].credit += credit;
        }
    }

    [RPC]
    void UpdateDatas(string remoteResultDatas)
    {
        // Replaces all local entries with the received ones; each JSON value is a
        // "camp|kills|deaths" string parsed through SetResult.
        datas.Clear();
        Dictionary<string, object> recData = MiniJSON.Json.Deserialize(remoteResultDatas) as Dictionary<string, object>;

        foreach (KeyValuePair<string, object> pair in recData)
        {
            SetResult(pair.Key, pair.Value.ToString());
        }
    }
    [RPC]
    void UpdateUtilData(string remoteUtilData)
    {
        utilData.SetByString(remoteUtilData);
    }
    public void SendDatas(PhotonPlayer player)
    {
        Dictionary<string, string> sendData = new Dictionary<string, string>();
        foreach (KeyValuePair<string, GameResult> pair in datas)
        {
            sendData.Add(pair.Key, pair.Value.MyToString());
        }
        string newResult = MiniJSON.Json.Serialize(sendData);
        // Both RPCs target only the given player.
        myPhotonView.RPC("UpdateDatas", player, newResult);
        myPhotonView.RPC("UpdateUtilData", player, utilData.MyToString());
    }
	
	private void SendMessageToAllPeersReliably(string methodName,string param){
		// When offline or disconnected, only the local change made by the Report methods takes
		// effect.
		if (!PhotonNetwork.offlineMode && PhotonNetwork.connected) 
		{
			myPhotonView.RPC(methodName,PhotonTargets.Others, param);
		}
	}

}
