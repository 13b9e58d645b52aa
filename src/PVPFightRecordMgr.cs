/*
 * Lazily created singleton that keeps one pending PvP record under the "PvpRecord" key of the
 * local user profile. StartPvpRecord writes a 0-0 closed-game record when a match begins, and
 * EscapeMonitor overwrites it on pause or quit. PostUnPostPvpRecord, called from PVPRecordPost,
 * reads it back and sends an EscapeDelVSPoint request. ClearRecord runs on the
 * "EscapeDelVsPointSuc" message; it empties the key and sets IsPost, after which EscapeMonitor
 * stops recording.
 */
using UnityEngine;

public class PVPFightRecordMgr {
    private const string sPvpRecord = "PvpRecord";
    static PVPFightRecordMgr inst = null;

    public static PVPFightRecordMgr Inst
    {
        get
        {
            if (inst == null) inst = new PVPFightRecordMgr();
            return inst;
        }
    }

    #region pause
    bool myDeviceIpChanged = false;
    bool isExitGame = false;
    bool isPause = false;
    bool isPaused = false;
    bool isPost = false;
    public bool MyDeviceIpChanged {
        get {
            return myDeviceIpChanged;
        }

        set {
            myDeviceIpChanged = value;
        }
    }
    public bool IsExitGame {
        get {
            return isExitGame;
        }

        set {
            isExitGame = value;
        }
    }
    public bool IsPause {
        get {
            return isPause;
        }

        set {
            isPause = value;
        }
    }
    public bool IsPaused {
        get {
            return isPaused;
        }

        set {
            isPaused = value;
        }
    }
    public bool IsPost {
        get {
            return isPost;
        }

        set {
            isPost = value;
        }
    }
    #endregion pause

    #region func
    public void StartPvpRecord() {
        // Clears every pause and post flag so the new match records again.
        this.isPause = false;
        this.isPaused = false;
        this.isPost = false;
        this.isExitGame = false;
        this.myDeviceIpChanged = false;
        float myTeamMedal = 0;
        float opponentMedal = 0;
        PvpController.Inst.CalcAvgMedal(ref myTeamMedal, ref opponentMedal);
        // Stores scores of 0-0 with isCloseGame true, so leaving before any later save still
        // counts as a closed game.
        PVPFightRecord record = new PVPFightRecord(0, 0, true, false, false, 0, MonoSingleton<PhotonOpMgr>.inst.CurPlaneCategory.ToString(), myTeamMedal, opponentMedal);
        Record(record);
    }

    public void PostUnPostPvpRecord() {
        string temp = MonoSingleton<LocalUserProfileManager>.inst.GetString(sPvpRecord, string.Empty);
        // An empty stored string means nothing is pending. Records from another user, or marked
        // isNormalGame, stay in storage untouched.
        if (!temp.Equals(string.Empty)) {
            PVPFightRecord record = new PVPFightRecord(temp);
            MyDebug.Debug.Log("record:" + record.ToString());

            if (record.isNormalGame == false && record.userID == UserProfile.inst.id) {
                RegisterRPC();
                PostLogic(record);
            }
        }
    }

    void PostLogic(PVPFightRecord record) {
        // A closed game takes precedence over a net break; a record with neither flag sends
        // nothing.
        if (record.isCloseGame) {
            if (record.isAutoJoinRoom) {
                string cate = record.curPlaneCate;
                // An empty category falls back to "C"; the text must name a PlaneCategory member
                // or Enum.Parse throws.
                if (string.IsNullOrEmpty(cate)) {
                    cate = "C";
                }
                PlaneCategory category = (PlaneCategory)(int)System.Enum.Parse(typeof(PlaneCategory), cate);
                // The deduction is computed as a loss from the stored medal averages.
                int del = DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.CalcMedal(category,
                    PvpResult.Lose, record.myTeamMedal, record.opponentMedal);
                MonoSingleton<Client>.inst.Request("EscapeDelVSPoint", del, cate);
            }
        } else if (record.isNetBreak) {
            // Net-break records send their stored vspoint instead of a computed value.
            MonoSingleton<Client>.inst.Request("EscapeDelVSPoint", record.vspoint, record.curPlaneCate);
        }
    }

    public PVPFightRecord GetRecord() {
        string temp = MonoSingleton<LocalUserProfileManager>.inst.GetString(sPvpRecord, string.Empty);
        if (!temp.Equals(string.Empty)) {
            PVPFightRecord record = new PVPFightRecord(temp);
            MyDebug.Debug.Log("record:" + record.ToString());
            return record;
        }

        return null;
    }

    public void Record(PVPFightRecord record) {
        if (record != null) {
            // ClearRecord is registered before saving so that a later success message clears the
            // key.
            RegisterRPC();
            MonoSingleton<LocalUserProfileManager>.inst.SetString(sPvpRecord, record.ToString());
            MonoSingleton<LocalUserProfileManager>.inst.Save();
        } else {
            MyDebug.Debug.LogError("the record is null!");
        }
    }

    void RegisterRPC() {
        try {
            Messenger.AddListener("EscapeDelVsPointSuc", ClearRecord);
        } catch (System.Exception e) {
            MyDebug.Debug.LogError(e);
        }
    }

    void UnRegisterRPC() {
        try {
            Messenger.RemoveListener("EscapeDelVsPointSuc", ClearRecord);
        } catch {

        }
    }

    public void ClearRecord() {
        UnRegisterRPC();
        // With isPost set, EscapeMonitor skips recording until StartPvpRecord resets the flag.
        this.isPost = true;
        MonoSingleton<LocalUserProfileManager>.inst.SetString(sPvpRecord, string.Empty);
        MonoSingleton<LocalUserProfileManager>.inst.Save();
    }

    public string getIp() {
        string ip = string.Empty;
        try {
            // Returns an empty string if reading the address throws.
            ip = Network.player.ipAddress;
        } catch (System.Exception e) {
            MyDebug.Debug.LogError(e);
            ip = string.Empty;
        }
        return ip;
    }
    #endregion func
}
