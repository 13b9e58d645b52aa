/*
 * On start, if a stored PvP record exists and PvpEscapeSwitch is on, it copies the record's flags
 * and passes settlement to PostUnPostPvpRecord.
 */
using UnityEngine;

public class PVPRecordPost : MonoBehaviour {
    private bool isescape = false;
    private bool iscloseGame = false;
    private PVPFightRecord record;

    void Start() {
        record = PVPFightRecordMgr.Inst.GetRecord();
        if (record != null && DataMgrSingleton<PhotonParamMgr>.Inst.PvpEscapeSwitch)
        {
            iscloseGame = record.isCloseGame;
            isescape = record.isNetBreak;
            PVPFightRecordMgr.Inst.PostUnPostPvpRecord();
        }
    }
}
