/*
 * Holds all per-plane AI state shared by the state machine, AIControl and AIAerobaticTool: tuning
 * values loaded by grade, timers, threat flags and maneuver progress. Fields are public so states
 * and tools read and write them directly. The only logic is the target setter's caching, the
 * constructor, and the setters that derive paired values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AIEntity {
    public string enemyTag;
    public string friendTag;
    public AIPlaneAction aiPlaneAction;
    public GameObject AIObj;
    public Transform fighterTF;
    public AIStateMachine sm;

    private Transform _targetTrans;
    private UnitManager _targetUnitManager;

    //以下为设定变量********************************************************

    //飞机智能衡量单位
    public int intelligent;
    //AI飞机是否启用BOSS级别AI
    public bool isRobotAI = false;

    //机动追踪
    public float horizSpeed = 200;//平飞速度
    public float searchTime = 3;	//期望追上目标的时间
    public float searchRotateSpeed = 40;   //转弯速度
    public float otherRotateSpeed = 30;     //转弯速度
    public float canSearchTime = 30;    //判断玩家最晚消失时间，若大于该数，则直接进入寻找状态   --val
    public float fireProb = 0.7f;       //权重，用于判定能否进入瞄准状态--val

    //Special Action
    public bool isInAerobatic;
    public float lastAerobaticFinishTime;
    private float cannonMoveSpeed = 1999;	//炮弹纵向移动速度
    public float aerobaticReactDelay = 1;  //反应延迟
    public float enterAerobaticProb = 0.2f;  //进入 Aerobatic 概率

    //被敌方锁定或有东西打过来
    public bool isBeLocked = false;
    public bool isBeFiring = false;
    public float aerobaticAwareTime;
    /// <summary>
    /// Stored squared (810,000) so it compares against squared distances such as
    /// beFiringDistanceSqrm without a square root.
    /// </summary>
    public readonly float beFiringAwareDistance = Mathf.Pow(900, 2); //900 竖直方向有可能和水平方向上距离不同，统一计算
    public float beFiringDistanceSqrm;  //和子弹当前位置的距离
    public float aerobaticAwareIntervalTime = 0.5f;
    public Transform beFiringMissileTF;
    public float verticalRotateStartTime = 0;   //收到威胁在垂直方向Rotate的时间
    public float verticalSpeedStartTime = 0;    //收到威胁在垂直方向进行规避动作时，垂直方向增加速度的时间

    public AIAerobaticCmd currentSpecialBehaviour;

    //first State   //左右机动交替持续时间30s
    public float changeDirectionTime = 30;
    public float lastChangeDirectionTime;      //上次调整方向的时间
    public bool currentLeft = true;           //六个点是否以最近敌机的左侧机翼为基准，true表示以左侧机翼为圆心。--val
    public bool nearDirectionLeft;
    public int currentNearIndex;
    /// <summary>
    /// Starts with six entries, because the constructor fills placeholders so indices 0 to 5 are
    /// valid before real points are computed.
    /// </summary>
    public List<Vector3> nearCirclePoints = new List<Vector3>();           //绕圈过程中用于替代寻敌的6个点

    //SpeedUp
    public float startSpeedUpTime;
    public float speedUpVelocity;

    //Missile
    public float lastFireMissileTime;
    public float fireMissileInterval = 10;
    public float doubleFireProb;           //双发射导弹概率--val
    /// <summary>
    /// Kept in step with lockDistance by SetLockDistance: 2000 gives 4,000,000.
    /// </summary>
    public float sqrLockDistance = Mathf.Pow(2000, 2);  //锁定距离  --val
    public float lockDistance = 2000;

    //lastStateInfo
    public float lastEnterTime;
    public float lastEnterStateTime;
    public float lastEnterBehaviourTime;
    public Quaternion lastRunAwayQuaternion;

    public float lastRotateTime;
    public float rotateZVelocity;

    public float cannonFireFirstTime;
    public int cannonFireCount;
    /// <summary>
    /// 1600 squared, 2,560,000, for comparison with squared distances.
    /// </summary>
    public readonly float enterCannonDistance = Mathf.Pow(1600, 2);
    public bool isCannonFireFirst = true;
    public float flameTraceLastJudgeTime;
    public bool isFiringRotateTarget = true;
    public float flameTraceIntevalTime = 20;
    public float flameTraceProb = 0.3f;

    /// <summary>
    /// Maneuver progress in degrees, x for the pitch maneuvers and z for the rolls;
    /// specialRotateVelocity holds the matching SmoothDamp velocities, with y used for sideways
    /// speed.
    /// </summary>
    public Vector3 specialRotated = Vector3.zero;
    public Vector3 specialRotateVelocity = Vector3.zero;
    public float lastSearchSpecialBackTime;

    public bool isAutoAdjustOver = true;
    public Vector3 autoAdjustVelocity = Vector3.zero;

    public Vector3 balanceRotate = Vector3.zero;
    public bool dynamicAgility;
    public Quaternion balanceRotateQua = Quaternion.identity;

    public AIEntity (GameObject aiObj) {
        AIObj = aiObj;
        // The state machine receives this entity so its states can read and write the fields
        // above.
        sm = new AIStateMachine(this);
        for (int i = 0; i < 6; ++i) {
            nearCirclePoints.Add(Vector3.zero);
        }
    }

    public Transform targetTransform {
        get { return _targetTrans; }
        set {
            // Only a changed, non-null target refreshes the cached UnitManager; assigning null
            // clears the transform but leaves the cached manager.
            if (value != _targetTrans) {
                _targetTrans = value;
                if (_targetTrans != null) {
                    _targetUnitManager = _targetTrans.GetComponent<UnitManager> ();
                }
            }
        }
    }

    public UnitManager targetUnitManager {
        get { return _targetUnitManager; }
    }

    public float CannonMoveSpeed { get { return cannonMoveSpeed; } }

    public AIStateMachine getFSM () {
        return sm;
    }

    public void SetIntelligent (int grade, bool isRobot) {
        AIActionPara aaPara = DataMgrSingleton<AIActionParaMgr>.Inst.GetAIActionPara (grade);
        setIntelligentOrdinary (aaPara);

        AIPlaneAttr aiPlaneAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr (grade);
        // Reload speed is per second, so 0.5 gives one missile every 2 s.
        fireMissileInterval = 1 / aiPlaneAttr.GetAttrValueOrDefault (PlaneAttrType.MReloadSpd);
        isRobotAI = isRobot;

        dynamicAgility = aaPara.dynamicAgility;
        cannonMoveSpeed = aiPlaneAttr.GetAttrValueOrDefault (PlaneAttrType.CSpd);
    }

    void setIntelligentOrdinary (AIActionPara aaPara) {
        intelligent = aaPara.actionLev;
        searchTime = aaPara.searchDuration;
        // Picks one value at random from the grade's list, so planes of the same grade can differ.
        canSearchTime = aaPara.searchInterval[UnityEngine.Random.Range (0, aaPara.searchInterval.Length)];
        fireProb = aaPara.fireProb;
        aerobaticReactDelay = aaPara.reactDelay;
        enterAerobaticProb = aaPara.enterSpecialProb;
        doubleFireProb = aaPara.doubleMissileProb;
    }

    public void setAgility (float rotateSpeed) {
        searchRotateSpeed = rotateSpeed;
        // Turns outside searching are 10 lower: 50 gives 40.
        otherRotateSpeed = rotateSpeed - 10;
    }

    public void SetLockDistance (float lockDistance) {
        this.lockDistance = lockDistance;
        sqrLockDistance = Mathf.Pow(lockDistance, 2);
    }
}
