/*
 * Spawns and respawns one player's or robot's plane in a PvP match and mirrors each spawn to other
 * clients by RPC. The owning client builds the plane locally and allocates a PhotonView id for it.
 * It then sends HP, pose, life index, that view id, interference stats as JSON and its ping to
 * Others, whose RPC handlers build a matching plane with the same view id. info.activePlaneIdx
 * counts spawns up to PVP_LIFE. Destruction messages start a 3-second revival while lives remain,
 * and a client that becomes master spawns robots that have no plane. Kill and death counts come
 * from ApplyResult messages.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PhotonView))]
public class PVPPlayerController : MonoBehaviour {
    /// <summary>
    /// Number of spawns each player gets; activePlaneIdx is checked against it before every
    /// revival.
    /// </summary>
    public const int PVP_LIFE = 3;

    private PlayerInfo info;
    private int viewID;

    private bool isExistPlane = false;

    private PhotonView myView;
    /// <summary>
    /// View id of the latest locally spawned plane. It is -1 until the first local spawn and is
    /// sent with each spawn RPC.
    /// </summary>
    private int AllocateViewID = -1;
    private PhotonView View {
        get {
            if(myView == null) {
                myView = gameObject.GetComponent<PhotonView>();
            }
            return myView;
        }
    }
    private int planeDelayedNum;
    public int PlaneDelayedNum {
        get {
            return planeDelayedNum;
        }
        set {
            planeDelayedNum = value;
        }
    }
    private int planeDelayedNumFloating;
    public int PlaneDelayedNumFloating {
        get {
            return planeDelayedNumFloating;
        }

        set {
            planeDelayedNumFloating = value;
        }
    }

    public void init(PlayerInfo info) {
        this.info = info;
        this.info.activePlaneIdx = 0;
        // The controller's own view takes its id from info, so RPCs for this player reach the
        // matching controller on each client.
        View.viewID = info.viewID;
        this.PlaneDelayedNumFloating = DataMgrSingleton<PhotonParamMgr>.Inst.PlaneDelayedNumFloating;
    }

    private bool IsPlayer() {
        // The local player's id has the form user_region_id, for example user_2_1234.
        return this.info.id == string.Format("{0}_{1}_{2}", "user", (int)UserProfile.inst.region, UserProfile.inst.id);
    }

    private bool IsRobot() {
        return this.info.id.StartsWith("Robot_");
    }

    void Awake() {
        isExistPlane = false;
        AddListener();
    }

    void Start() {
        // Only the owner spawns: the local player spawns its own plane, and robots are spawned by
        // the master client or in offline mode. Other clients wait for the spawn RPCs.
        if(IsPlayer()) {
            Create_Realy();
        } else if(IsRobot()) {
            if(MonoSingleton<PhotonOpMgr>.inst.IsMasterClient()
                || PhotonDataMgr.inst.getIsOfflineMode()) {
                Create_Virtual();
            }
        }
    }

    void OnDestroy() {
        RemoveListener();
    }

    void AddListener() {
        Messenger<string>.AddListener("PlaneDestroy", OnPlaneDestroy);
        Messenger<string, string>.AddListener("ApplyResult", OnApplyResult);
        Messenger.AddListener("BecameMaster", OnBecameMaster);
    }

    void RemoveListener() {
        Messenger<string>.RemoveListener("PlaneDestroy", OnPlaneDestroy);
        Messenger<string, string>.RemoveListener("ApplyResult", OnApplyResult);
        Messenger.RemoveListener("BecameMaster", OnBecameMaster);
    }

    void OnPlaneDestroy(string name) {
        // Every controller receives every destruction message; only a message for its own plane
        // clears isExistPlane.
        if(name == info.id) {
            isExistPlane = false;
        }

        if(!PhotonDataMgr.inst.IsDisconnectedPlayer(info.photonId) && !PhotonDataMgr.inst.IsGameOver(info.photonId)) {
            // Revival starts for any destroyed name while this player is connected, not game over,
            // and has lives left. Revival itself ignores other names and views not owned here. The
            // fade plays only for the local player's own plane.
            if(info.activePlaneIdx < PVP_LIFE) {
                StartCoroutine(Revival(name));
                if(name == info.id && View.isMine && IsPlayer()) {
                    MonoSingleton<FadeControl>.inst.FadeoutThenFadein(2.5f);
                }
            }
        }
    }

    void OnApplyResult(string attackerName, string killedName) {
        if(PvpController.Inst.IsScoreFreeze) {
            return;
        }
        if(killedName == info.id) {
            MyDebug.Debug.Log(string.Format("{0} killed by {1}", killedName, attackerName));
            // Deaths stop counting at 3. The attacker found by name gets the kill; if none is
            // found and the attacker name equals this player's id, the kill goes to this player.
            if(info.deadNum < 3) {
                info.deadNum++;
                bool isKill = false;
                if(PvpController.Exist) {
                    PlayerInfo attacker = PvpController.Inst.GetPlayerInfo(attackerName);
                    if(attacker != null) {
                        attacker.killNum++;
                        isKill = true;
                    } else {
                        MyDebug.Debug.LogWarning(attackerName + " not find");
                    }
                }

                if(!isKill && attackerName == info.id) {
                    info.killNum++;
                    isKill = true;
                }
            }
        }
    }

    IEnumerator Revival(string name) {
        yield return Yielders.GetWaitForSeconds(3f);

        // Name, ownership and remaining lives are checked again after the wait.
        if(name == info.id && View.isMine && info.activePlaneIdx < PVP_LIFE) {
            //3秒后复活
            DoRevival();
        }
    }

    void DoRevival() {
        if(IsPlayer()) {
            Create_Realy();
        } else if(IsRobot()) {
            // A robot is not respawned while a plane still exists for it.
            if(!isExistPlane) {
                Create_Virtual();
            } else {
                MyDebug.Debug.LogError("allready is exist!");
            }
        }
    }

    void Create_Realy() {
        // The index is read before the local spawn increments it, so receivers get the pre-spawn
        // value and increment it themselves: on the first spawn, 0 is sent and both sides end at
        // 1.
        int planeidx = info.activePlaneIdx;
        Dictionary<string, object> etcParamDict = new Dictionary<string, object>();
        // Must run before serializing, because it fills etcParamDict and sets AllocateViewID, and
        // both are sent in the RPC.
        CreatePlane_Realy_Local(etcParamDict);
        string etcParamJson = Json.Serialize(etcParamDict);
        CloudServerRegion region = ServerSettings.FindRegionOfServerAddress(PhotonDataMgr.inst.ServerAddress);
        // The sender's ping to the current server region ends up in the remote PlaneTransformSync
        // as othersideping.
        int myping = MyPingManager.getPing(region);
        View.RPC("CreatePlane_Realy_Remote", PhotonTargets.Others,
            info.HP,
            info.OriginalHP,
            info.position,
            info.rotation,
            planeidx,
            AllocateViewID,
            etcParamJson, myping);
    }

    /// <summary>
    /// Same flow as Create_Realy but for robots, using the virtual plane builder and
    /// AllocateViewID(true).
    /// </summary>
    void Create_Virtual() {
        int planeidx = info.activePlaneIdx;
        Dictionary<string, object> etcParamDict = new Dictionary<string, object>();
        CreatePlane_Virtual_Local(etcParamDict);
        string etcParamJson = Json.Serialize(etcParamDict);
        CloudServerRegion region = ServerSettings.FindRegionOfServerAddress(PhotonDataMgr.inst.ServerAddress);
        int myping = MyPingManager.getPing(region);
        View.RPC("CreatePlane_Virtual_Remote", PhotonTargets.Others,
            info.HP,
            info.OriginalHP, 
            info.position,
            info.rotation,
            planeidx,
            AllocateViewID,
            etcParamJson, myping);
    }

    void CreatePlane_Realy_Local(Dictionary<string, object> etcParam) {
        isExistPlane = true;

        // Chooses info.position and info.rotation before the plane is built and before they are
        // sent by RPC.
        ResetPosAndRot();

        GameObject plane = GameObjectCreator.CreatePlayerPlane(ref info, true);

        PhotonView newPhotonView = plane.AddComponent<PhotonView>();
        // Kept in AllocateViewID so the spawn RPC can pass it to other clients.
        AllocateViewID = MonoSingleton<PhotonOpMgr>.inst.AllocateViewID(false);
        newPhotonView.viewID = AllocateViewID;
        plane.AddComponent<PlaneTransformSync>();

        UnitManager unitManager = plane.GetComponent<UnitManager>();
        // Copies the spawned unit's interference stats into etcParam for the RPC.
        SetInterferEtcParam(unitManager, etcParam);

        // One life used.
        info.activePlaneIdx++;
    }

    void CreatePlane_Virtual_Local(Dictionary<string, object> etcParam) {
        isExistPlane = true;

        ResetPosAndRot();

        GameObject plane = GameObjectCreator.CreateVirtualPlayerPlane(ref info, true);

        PhotonView newPhotonView = plane.AddComponent<PhotonView>();
        AllocateViewID = MonoSingleton<PhotonOpMgr>.inst.AllocateViewID(true);
        newPhotonView.viewID = AllocateViewID;
        plane.AddComponent<PlaneTransformSync>();

        UnitManager unitManager = plane.GetComponent<UnitManager>();
        SetInterferEtcParam(unitManager, etcParam);

        info.activePlaneIdx++;
    }

    void ResetPosAndRot() {
        // Positions of units opposing this player; empty when none exist.
        List<Vector3> aList = AllEnemyPos();

        PlayerBirthPointInfo playerBirthPointInfo = DataMgrSingleton<BirthPointMgr>.Inst.GetPlayerBirthPointInfo(MonoSingleton<BeforeGameInfo>.inst.GameMode, MonoSingleton<BeforeGameInfo>.inst.TerrainName);

        // First spawns, and spawns with no opponents, use fixed start points; later spawns are
        // placed on a ring around an opponent.
        if (aList.Count <= 0 || info.activePlaneIdx == 0)
        {
            Vector3[] initPosArr = new Vector3[]{
            DataMgrSingleton<EtcParam>.Inst.pvpPosInitPos1,
            DataMgrSingleton<EtcParam>.Inst.pvpPosInitPos2,
            DataMgrSingleton<EtcParam>.Inst.pvpPosInitPos3,
            DataMgrSingleton<EtcParam>.Inst.pvpPosInitPos4
            };
            List<PlayerInfo> playerList = PhotonDataMgr.inst.GetAllPlayer();
            // The player's rank by ascending viewID picks the start point.
            playerList.Sort((x, y) =>
            {
                return x.viewID - y.viewID;
            });
            int idx = 0;
            for (int i = 0; i < playerList.Count; i++)
            {
                if (playerList[i].viewID == info.viewID)
                {
                    idx = i;
                    break;
                }
            }

            // Ranks past the fourth share the last point: with five players the highest viewID
            // gets idx 4, which is clamped to 3.
            int inx = Mathf.Clamp(idx, 0, initPosArr.Length - 1);
            info.position = initPosArr[inx];
            //场景中心点为原点，朝向正前方
            Vector3 centerOffset = AvoidOutRangeState.centerPoint - info.position;
            // Flattened so the plane faces the centre point horizontally.
            centerOffset.y = 0;
            info.rotation = Quaternion.LookRotation(centerOffset);
        } else {
            AiBirthPointInfo aiBirthPointInfo = DataMgrSingleton<BirthPointMgr>.Inst.GetAiBirthPointInfo(MonoSingleton<BeforeGameInfo>.inst.GameMode);

            // The ring is centred on the first opponent. Distance is measured from the second
            // opponent if there is one, otherwise from the centre itself.
            Vector3 center = aList[0];

            Vector3 p = center;

            if (aList.Count > 1)
            {
                p = aList[1];
            }

            p.y = playerBirthPointInfo.point.y;

            float dis = -1;

            int tryNum = 0;

            float rMin = aiBirthPointInfo.minR;
            float rMax = aiBirthPointInfo.maxR;
            float minSqrDis = aiBirthPointInfo.minDis;

            // Up to 10 random tries on the ring between minR and maxR. The first point farther
            // than minDis from p wins; otherwise the farthest point tried is kept. Because dis
            // starts at -1, the first try always sets a position.
            for (; tryNum < 10; tryNum++)
            {
                float magnitude = Random.Range(rMin, rMax);

                Vector2 temp = Random.insideUnitCircle;
                temp = temp.normalized * magnitude;

                Vector3 birthpoint = center + new Vector3(temp.x, 0, temp.y);
                birthpoint.y = p.y;

                float sqrDis = Vector3.SqrMagnitude(birthpoint - p);

                // Squared distance is compared against minDis squared: with minDis 50, a point
                // needs a squared distance above 2500, that is more than 50 units from p.
                if (sqrDis > minSqrDis * minSqrDis)
                {
                    info.position = birthpoint;
                    break;
                } else if (sqrDis > dis)
                {
                    info.position = birthpoint;
                    dis = sqrDis;
                }
            }

            // A point beyond the horizontal limit is replaced by the birth-point manager's
            // position for p.
            if (PlayerAutoPilot.IsOutHorizLimit(info.position))
            {
                info.position = DataMgrSingleton<BirthPointMgr>.Inst.GetClosetPostion(p, minSqrDis);
            }

            //场景中心点为原点，朝向正前方
            Vector3 centerOffset = AvoidOutRangeState.centerPoint - info.position;
            centerOffset.y = 0;
            info.rotation = Quaternion.LookRotation(centerOffset);
        }
    }

    List<Vector3> AllEnemyPos() {
        List<Vector3> aList = new List<Vector3>();
        List<UnitManager> unitList = null;
        // Opponents come from the enemy list when this player shares the local camp, otherwise
        // from the friend list.
        if(this.info.camp == MonoSingleton<GameInfo>.inst.camp) {
            unitList = MonoSingleton<GameInfo>.inst.enemyUnitMangerList;
        } else {
            unitList = MonoSingleton<GameInfo>.inst.friendUnitMangerList;
        }

        if(unitList != null) {
            for(int i = 0; i < unitList.Count; i++) {
                UnitManager unitManager = unitList[i];
                if(unitManager != null && unitManager.transform != null) {
                    aList.Add(unitManager.transform.position);
                }
            }
        }
        return aList;
    }

    /// <summary>
    /// Runs on other clients when the owner spawns the player's plane. It applies the sent HP and
    /// pose, then builds a non-local plane with the owner's view id. It also passes this controller
    /// and the sender's ping to the plane's PlaneTransformSync.
    /// </summary>
    [RPC]
	void CreatePlane_Realy_Remote(float HP, float OriginalHP, Vector3 position, Quaternion rotation, int activePlaneIdx, int viewID, string etcParamJson, int otherSidePing) {
        isExistPlane = true;

        info.HP = HP;
        info.OriginalHP = OriginalHP;
        info.position = position;
        info.rotation = rotation;
        // Taking the sender's pre-spawn index and then incrementing keeps lives in step with the
        // owner.
        info.activePlaneIdx = activePlaneIdx;

        GameObject plane = GameObjectCreator.CreatePlayerPlane(ref info, false);

        PhotonView newPhotonView = plane.AddComponent<PhotonView>();
        newPhotonView.viewID = viewID;
        PlaneTransformSync p =  plane.AddComponent<PlaneTransformSync>();
        p.getPVPPlayerController(this);
        p.othersideping = otherSidePing;

        UnitManager unitManager = plane.GetComponent<UnitManager>();
        SyncEtcParam(unitManager, etcParamJson);

        info.activePlaneIdx++;
    }

    /// <summary>
    /// Robot counterpart of CreatePlane_Realy_Remote.
    /// </summary>
    [RPC]
    void CreatePlane_Virtual_Remote(float HP, float OriginalHP, Vector3 position, Quaternion rotation, int activePlaneIdx, int viewID, string etcParamJson, int otherSidePing) {
        isExistPlane = true;

        info.HP = HP;
        info.OriginalHP = OriginalHP;
        info.position = position;
        info.rotation = rotation;
        info.activePlaneIdx = activePlaneIdx;

        GameObject plane = GameObjectCreator.CreateVirtualPlayerPlane(ref info, false);

        PhotonView newPhotonView = plane.AddComponent<PhotonView>();
        newPhotonView.viewID = viewID;
        PlaneTransformSync p = plane.AddComponent<PlaneTransformSync>();
        p.getPVPPlayerController(this);
        p.othersideping = otherSidePing;

        UnitManager unitManager = plane.GetComponent<UnitManager>();
        SyncEtcParam(unitManager, etcParamJson);

        info.activePlaneIdx++;
    }

    void SetInterferEtcParam(UnitManager unitManager, Dictionary<string, object> etcParam) {
        // These three keys must match the ones SyncEtcParam reads.
        etcParam["interferMTraceAbility"] = unitManager.unitAction.unitProperty.interferMTraceAbility;
        etcParam["interferMLockRng"] = unitManager.unitAction.unitProperty.interferMLockRng;
        etcParam["interferMLockSpd"] = unitManager.unitAction.unitProperty.interferMLockSpd;
    }

    void SyncEtcParam(UnitManager unitManager, string etcParamJson) {
        if (unitManager == null)
        {
            return;
        }
        // Missing keys default to 0; text that does not deserialize to a dictionary leaves the
        // unit unchanged.
        Dictionary<string, object> dict = Json.Deserialize(etcParamJson) as Dictionary<string, object>;
        if (dict != null)
        {
            unitManager.unitAction.unitProperty.interferMTraceAbility = DataUtil.TryGetFloat(dict, "interferMTraceAbility", 0);
            unitManager.unitAction.unitProperty.interferMLockRng = DataUtil.TryGetFloat(dict, "interferMLockRng", 0);
            unitManager.unitAction.unitProperty.interferMLockSpd = DataUtil.TryGetFloat(dict, "interferMLockSpd", 0);
            unitManager.UpdateMissileTargetManagerAttr();
        }
    }

    void OnBecameMaster() {
        // The new master spawns a robot that has no plane and still has lives.
        if(IsRobot() && !isExistPlane) {
            if(info.activePlaneIdx < PVP_LIFE) {
                MyDebug.Debug.Log("BecameMaster:" + info.id);
                Create_Virtual();
            }
        }
    }
}
