/*
 * Holds one PvP match outcome; it is saved as text through ToString and rebuilt by the string
 * constructor.
 */
using UnityEngine;
public class PVPFightRecord {
    public int userID;
    public int myTeamScore;
    public int opponentScore;
    public bool isCloseGame;
    public bool isNetBreak;
    public bool isNormalGame;
    public int vspoint;
    public bool isAutoJoinRoom;
    public string curPlaneCate;
    public float myTeamMedal;
    public float opponentMedal;

    public PVPFightRecord(int myTeamScore, int opponentScore, bool isCloseGame,
        bool isNetBreak, bool isNormalGame, int vspoint,
        string curPlaneCate, float myTeamMedal, float opponentMedal) {
        // The user id and the auto-join flag are captured here rather than passed in.
        userID = UserProfile.inst.id;
        this.myTeamScore = myTeamScore;
        this.opponentScore = opponentScore;
        this.isCloseGame = isCloseGame;
        this.isNetBreak = isNetBreak;
        this.isNormalGame = isNormalGame;
        this.vspoint = vspoint;
        this.isAutoJoinRoom = PhotonDataMgr.inst.getIsAutoJoinRoom();
        this.curPlaneCate = curPlaneCate;
        this.myTeamMedal = myTeamMedal;
        this.opponentMedal = opponentMedal;
    }

    /// <summary>
    /// Fills the fields from text produced by ToString.
    /// </summary>
    public PVPFightRecord(string json) {
        CYBEVIO.Utils.NetStringConstruct(this, json);
    }

    public override string ToString() {
        return CYBEVIO.Utils.NetToString(this);
    }
}
