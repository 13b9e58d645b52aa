/*
 * Saves a provisional PvP result to local storage when the app pauses or quits during a match. It
 * also checks the device IP every frame and sets a flag on PVPFightRecordMgr when the address
 * changes.
 */
using UnityEngine;
using System;

public class EscapeMonitor : MonoBehaviour {
    bool isFirstUpdate = true;
    string myIp = string.Empty;
    void OnApplicationPause(bool isPause) {
        if(isPause) {
            record();
        }
    }
    void OnApplicationQuit() {
        PVPFightRecordMgr.Inst.IsExitGame = true;
        record();
    }

    void Start() {
        myIp = string.Empty;
        isFirstUpdate = true;
    }

    void Update() {
        // On the first frame the address is only stored; every later frame compares against it.
        string newip = PVPFightRecordMgr.Inst.getIp();
        if(isFirstUpdate) {
            isFirstUpdate = false;
            myIp = newip;
        } else {
            if(!myIp.Equals(newip)) {
                PVPFightRecordMgr.Inst.MyDeviceIpChanged = true;
                MyDebug.Debug.Log("ip change!");
                myIp = newip;
            }
        }
    }

    /// <summary>
    /// Returns early in three cases, leaving the stored record untouched: the record was already
    /// posted, no PvpController exists, or the stored record is a net-break one. Otherwise it saves
    /// the current scores and medal averages as a closed-game record.
    /// </summary>
    void record() {
        if(PVPFightRecordMgr.Inst.IsPost) {
            return;
        }
        if(!PvpController.Exist) {
            return;
        }
        PVPFightRecord temp = PVPFightRecordMgr.Inst.GetRecord();
        if(temp != null && temp.isNetBreak) {
            return;
        }
        int myTeamScore = 0;
        int opponentScore = 0;
        PvpController.Inst.CalcScore(ref myTeamScore, ref opponentScore);

        float myTeamMedal = 0;
        float opponentMedal = 0;
        PvpController.Inst.CalcAvgMedal(ref myTeamMedal, ref opponentMedal);
        PVPFightRecord record = new PVPFightRecord(myTeamScore, opponentScore, true, false, false, 0, MonoSingleton<PhotonOpMgr>.inst.CurPlaneCategory.ToString(), myTeamMedal, opponentMedal);
        PVPFightRecordMgr.Inst.Record(record);
    }
}
