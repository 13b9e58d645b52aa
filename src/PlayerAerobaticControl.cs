/*
 * Runs the camera and aircraft return-to-neutral animations requested through Messenger events,
 * and passes aerobatic requests on to PlayerControl5. Each On… handler stores a start state, a
 * duration and a flag. Update then steps each flagged reset once per frame, and each do… method
 * clears its own state when its used time reaches the duration. Listeners are added in Awake and
 * removed in OnDestroy, but the transforms they use are fetched from ExecuteOrder only in
 * StartOfSpecialMoveGUI, so that method has to run before any of these events arrive. CorrectRot
 * turns Unity's 0..360 Euler angles into signed angles, so each reset turns back the short way.
 */
using UnityEngine;

/// <summary>
/// 角色特技控制管理器
/// </summary>
public partial class PlayerAerobaticControl
: MonoBehaviour
{
    /// <summary>
    /// 角色的操作控制
    /// </summary>
    private PlayerControl5 playerControl = null;

    /// <summary>
    /// 角色位置，旋转角度组件
    /// </summary>
    private Transform myTransform;

    /// <summary>
    /// 角色飞机执行指令管理器
    /// </summary>
    private ExecuteOrder executeOrder = null;

    /// <summary>
    /// 特技CameraTF
    /// </summary>
    private Transform cameraAero = null;

    /// <summary>
    /// 宝船模型CameraOffsetTF
    /// </summary>
    private Transform cameraOffsetTF = null;

    /// <summary>
    /// 飞机特技方向模型
    /// </summary>
    private Transform aeroRotate = null;

    /// <summary>
    /// 飞机特技方向模型
    /// </summary>
    private Transform fightRotate = null;
    private ZoomCameraCombine zoomCameraCombine = null;

    public Transform CameraAero
    {
        get { return cameraAero; }
    }

    // 常规

    //===========================
    /// <summary>
    /// 是否需要重置特技摄像头位置
    /// </summary>
    private bool isNeedResetCameraOffsetTFRot = false;

    /// <summary>
    /// 初始摄像头位置
    /// </summary>
    private Vector3 initCameraoffsetTFRot = Vector3.zero;

    /// <summary>
    /// 初始摄像头位置
    /// </summary>
    private Vector3 cameraoffsetResetedRot = Vector3.zero;

    /// <summary>
    /// 摄像头位置变化需要的总时间
    /// </summary>
    private float cameraoffsetResetNeedTime = 0f;

    /// <summary>
    /// 摄像头位置变化用去的时间
    /// </summary>
    private float cameraoffsetResetUsedTime = 0f;

    public AnimationCurve climbCameraRetrieveRotateSpeedCurve = new AnimationCurve(new[]
{
new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f)
});

    public float climbCameraRetrieveMaxRotateSpeed = 210;
    /// <summary>
    /// When true, the camera offset reset returns only the x angle and leaves y and z alone.
    /// </summary>
    private bool isOnlyRestX = false;
    //===================================

    // 宝船缩放相关

    /// <summary>
    /// 是否需要重置特技摄像头位置
    /// </summary>
    private bool isNeedResetCameraAero = false;

    /// <summary>
    /// 初始摄像头位置
    /// </summary>
    private Vector3 initCameraAeroPos = Vector3.zero;

    /// <summary>
    /// 摄像头位置变化需要的总时间
    /// </summary>
    private float cameraAeroResetNeedTime = 0f;

    /// <summary>
    /// 摄像头位置变化用去的时间
    /// </summary>
    private float cameraAeroResetUsedTime = 0f;

    /// <summary>
    /// 初始摄像头旋转向量
    /// </summary>
    private Vector3 initCameraAeroRot = Vector3.zero;

    /// <summary>
    /// Easing used by the cameraAero reset; each ResetCameraAero request replaces it.
    /// </summary>
    private EasingCurvesUtil.EaseType easeType = EasingCurvesUtil.EaseType.easeOutQuad;
    // 飞机左右翻滚

    /// <summary>
    /// 是否需要重置飞机特技方向
    /// </summary>
    private bool isNeedResetAeroRotate = false;

    /// <summary>
    /// 飞机特技方向变化需要的总时间
    /// </summary>
    private float aeroRotateResetNeedTime = 0f;

    /// <summary>
    /// 飞机特技方向变化用去的时间
    /// </summary>
    private float aeroRotateResetUsedTime = 0f;

    /// <summary>
    /// 初始飞机特技方向
    /// </summary>
    private Vector3 initAeroRot = Vector3.zero;

    /// <summary>
    /// 初始飞机特技方向
    /// </summary>
    private Vector3 initAeroRoted = Vector3.zero;

    // 飞机前后翻滚

    /// <summary>
    /// 特技结束或开始，重置演习控制的参数
    /// </summary>
    private bool isNeedResetFlyControl = false;

    /// <summary>
    ///  重置需要的总时间
    /// </summary>
    private float flyControlResetNeedTime = 0f;

    /// <summary>
    /// 重置已经用去的时间
    /// </summary>
    private float flyControlResetUsedTime = 0f;

    /// <summary>
    /// 飞机前后翻滚初始的方向
    /// </summary>
    private Vector3 initFighterRot = Vector3.zero;

    /// <summary>
    /// 飞机前后翻滚初始的方向
    /// </summary>
    private Vector3 initFighterRoted = Vector3.zero;

    /// <summary>
    /// 记录当前右摄像头缩放值
    /// </summary>
    private float initCurrentZoomRight = 0f;

    /// <summary>
    /// 开始角色特殊动作的GUI

    /// </summary>
    public void StartOfSpecialMoveGUI()
    {
        // Needs myTransform from Awake. Every reset and aerobatic handler dereferences the fields
        // set here, so this must run before those events are sent.
        this.executeOrder = this.myTransform.GetComponent<ExecuteOrder>();
        this.playerControl = this.executeOrder.playerControl;
        this.cameraOffsetTF = this.executeOrder.cameraOffsetTF;
        this.cameraAero = this.executeOrder.cameraOffsetTF.FindChild("CameraAero");
        this.aeroRotate = this.executeOrder.AeroRotate;
        this.fightRotate = this.executeOrder.FightRotate;
        this.zoomCameraCombine = this.executeOrder.zoomCameraCombine;
    }

    private void Awake()
    {
        this.myTransform = this.transform;
        this.AddListener();
    }

    private void Update()
    {
        // The four resets are independent and can all run in the same frame.
        if (this.isNeedResetCameraOffsetTFRot)
        {
            this.doResetCamareOffsetTFRot();
        }

        if (this.isNeedResetCameraAero)
        {
            this.doResetCameraAero();
        }

        if (this.isNeedResetAeroRotate)
        {
            this.doResetAeroRotate();
        }

        if (this.isNeedResetFlyControl)
        {
            this.doResetFlyControl();
        }
    }

    private void OnDestroy()
    {
        this.RemoveListener();
    }

    /// <summary>
    /// Aerobatics are refused while autopilot is flying or another aerobatic is already playing.
    /// </summary>
    private bool canSpecialMove()
    {
        if (this.executeOrder.playerAutoPilot.IsAutoPiloting || this.playerControl.IsAerobatic)
        {
            return false;
        }

        return true;
    }

    private void doResetCamareOffsetTFRot()
    {
        // Applies this frame's step and then advances the clock. Once the clock reaches needTime,
        // all reset state is cleared so the next request starts from zero.
        this.ResetCameraoffsetTFRot(this.cameraoffsetResetUsedTime, this.cameraoffsetResetNeedTime, ref cameraoffsetResetedRot);
        this.cameraoffsetResetUsedTime += Time.deltaTime;
        if (this.cameraoffsetResetUsedTime >= this.cameraoffsetResetNeedTime)
        {
            this.isNeedResetCameraOffsetTFRot = false;
            this.cameraoffsetResetUsedTime = 0;
            this.cameraoffsetResetNeedTime = 0;
            this.initCameraoffsetTFRot = Vector3.zero;
            this.cameraoffsetResetedRot = Vector3.zero;
            this.isOnlyRestX = false;
        }
    }

    // 把 cameraOffsetTF 的旋转按时间归 0 (isOnlyRestX 时只归 x); resetedRot 记已转过的量
    private void ResetCameraoffsetTFRot(float usedTime, float needTime, ref Vector3 resetedRot)
    {
        Vector3 init = this.initCameraoffsetTFRot;
        // Linear interpolation: the amount is the signed start angle times -min(used/need, 1). For
        // example, a start x of 350 becomes -10 after CorrectRot, and halfway through the target
        // is +5.
        Vector3 rot = new Vector3(this.CorrectRot(init.x), this.isOnlyRestX ? 0f : this.CorrectRot(init.y), this.isOnlyRestX ? 0f : this.CorrectRot(init.z)) * -Mathf.Min(usedTime / needTime, 1f);
        // Only the change since the previous frame is added, so rotation that other code gives
        // cameraOffsetTF during the reset is not overwritten.
        this.cameraOffsetTF.localEulerAngles += rot - resetedRot;
        resetedRot = rot;
    }

    /// <summary>
    /// The start angle is taken from the event argument, not read from the transform.
    /// </summary>
    private void OnResetCameraoffsetTFRot(Vector3 initAngle, float needtime, bool onlyRestX)
    {
        this.cameraoffsetResetUsedTime = 0f;
        this.cameraoffsetResetNeedTime = needtime;
        this.initCameraoffsetTFRot = initAngle;
        this.cameraoffsetResetedRot = Vector3.zero;
        this.isOnlyRestX = onlyRestX;
        this.isNeedResetCameraOffsetTFRot = true;
    }

    private void doResetCameraAero()
    {
        // Rotation and position share one clock and one ease type.
        this.ResetCameraAeroRot(this.cameraAeroResetUsedTime, this.cameraAeroResetNeedTime);
        this.ResetCameraAeroPos(this.cameraAeroResetUsedTime, this.cameraAeroResetNeedTime);
        this.cameraAeroResetUsedTime += Time.deltaTime;
        if (this.cameraAeroResetUsedTime >= this.cameraAeroResetNeedTime)
        {
            this.isNeedResetCameraAero = false;
            this.cameraAeroResetUsedTime = 0;
            this.cameraAeroResetNeedTime = 0;
            this.initCameraAeroPos = Vector3.zero;
            this.initCameraAeroRot = Vector3.zero;
        }
    }

    private void ResetCameraAeroRot(float usedTime, float needTime)
    {
        // The ratio is capped at 1 so the ease cannot run past its end value.
        float ratio = usedTime / needTime;
        ratio = ratio >= 1 ? 1 : ratio;
        Vector3 euler = this.cameraAero.localEulerAngles;
        // Only the y angle is eased, from its signed start value toward 0; x and z keep whatever
        // the transform currently has.
        float x = this.CorrectRot(this.initCameraAeroRot.y);
        euler.y = EasingCurvesUtil.Easing(x, 0, ratio, this.easeType);
        this.cameraAero.localEulerAngles = euler;
    }

    private void ResetCameraAeroPos(float usedTime, float needTime)
    {
        float ratio = usedTime / needTime;
        ratio = ratio >= 1 ? 1 : ratio;
        float z = EasingCurvesUtil.Easing(this.initCameraAeroPos.z, 0, ratio, this.easeType);
        float x = EasingCurvesUtil.Easing(this.initCameraAeroPos.x, 0, ratio, this.easeType);
        // y is set to 0 every frame, while x and z ease from their start values to 0.
        this.cameraAero.localPosition = new Vector3(x, 0, z);
    }

    /// <summary>
    /// 开始执行摄像机，位置旋转角度需要归0
    /// </summary>
    private void OnResetCameraAero(float needtime, EasingCurvesUtil.EaseType _easeType)
    {
        this.cameraAeroResetUsedTime = 0;
        this.cameraAeroResetNeedTime = needtime;
        // Start values are read from the camera when the request arrives, so a new request
        // restarts the ease from wherever the camera is now.
        this.initCameraAeroPos = this.cameraAero.localPosition;
        this.initCameraAeroRot = this.cameraAero.localEulerAngles;
        this.easeType = _easeType;
        this.isNeedResetCameraAero = true;
    }

    /// <summary>
    /// Cancels an ease in progress and leaves cameraAero where the last step put it.
    /// </summary>
    private void OnStopResetCameraAero()
    {
        this.isNeedResetCameraAero = false;
        this.cameraAeroResetUsedTime = 0;
        this.cameraAeroResetNeedTime = 0;
        this.initCameraAeroPos = Vector3.zero;
        this.initCameraAeroRot = Vector3.zero;
    }

    private void doResetAeroRotate()
    {
        this.ResetAeroRotate(this.aeroRotateResetUsedTime, this.aeroRotateResetNeedTime);
        this.aeroRotateResetUsedTime += Time.deltaTime;
        if (this.aeroRotateResetUsedTime >= this.aeroRotateResetNeedTime)
        {
            this.isNeedResetAeroRotate = false;
            this.aeroRotateResetUsedTime = 0;
            this.aeroRotateResetNeedTime = 0;
            this.initAeroRot = Vector3.zero;
            this.initAeroRoted = Vector3.zero;
        }
    }

    /// <summary>
    /// 有限制的Rotate
    /// </summary>
    private void ResetAeroRotate(float usedTime, float totaltime)
    {
        // initAeroRoted holds the total rotation applied so far, and only the difference is
        // applied each frame, multiplied onto aeroRotate's local rotation.
        Vector3 ro = this.initAeroRoted;
        Vector3 temp = ro;
        float rotx = this.CorrectRot(this.initAeroRot.x);
        float roty = this.CorrectRot(this.initAeroRot.y);
        float rotz = this.CorrectRot(this.initAeroRot.z);
        // The ratio includes this frame's delta, so the frame on which doResetAeroRotate finishes
        // evaluates it at exactly 1.
        float ratio = (usedTime + Time.deltaTime) / totaltime;
        ratio = ratio >= 1 ? 1 : ratio;
        // Each axis eases from 0 toward minus its signed start angle. For example, a start z of
        // 300 becomes -60 after CorrectRot, so the target is +60.
        ro.x = EasingCurvesUtil.easeOutQuad(0, (0 - rotx), ratio);
        ro.y = EasingCurvesUtil.easeOutQuad(0, (0 - roty), ratio);
        ro.z = EasingCurvesUtil.easeOutQuad(0, (0 - rotz), ratio);
        Vector3 offset = ro - temp;
        this.aeroRotate.localRotation *= Quaternion.Euler(offset);
        this.initAeroRoted = ro;
    }

    private void OnResetAeroRotate(float needtime)
    {
        this.aeroRotateResetUsedTime = 0;
        this.aeroRotateResetNeedTime = needtime;
        // Start angles come from aeroRotate at request time, so the reset undoes whatever rotation
        // it has now.
        this.initAeroRot = this.aeroRotate.localEulerAngles;
        this.isNeedResetAeroRotate = true;
    }

    private void doResetFlyControl()
    {
        this.ResetFightRotate(this.flyControlResetUsedTime, this.flyControlResetNeedTime);
        this.flyControlResetUsedTime += Time.deltaTime;
        if (this.flyControlResetUsedTime >= this.flyControlResetNeedTime)
        {
            this.isNeedResetFlyControl = false;
            this.flyControlResetUsedTime = 0;
            this.flyControlResetNeedTime = 0;
            this.initFighterRot = Vector3.zero;
            this.initFighterRoted = Vector3.zero;
            this.initCurrentZoomRight = 0f;
        }
    }

    /// <summary>
    /// Works like ResetAeroRotate but on fightRotate, and also eases the right zoom back to 0 on
    /// the same ratio.
    /// </summary>
    private void ResetFightRotate(float usedTime, float totaltime)
    {
        Vector3 ro = this.initFighterRoted;
        Vector3 temp = ro;
        float rotx = this.CorrectRot(this.initFighterRot.x);
        float roty = this.CorrectRot(this.initFighterRot.y);
        float rotz = this.CorrectRot(this.initFighterRot.z);
        float ratio = (usedTime + Time.deltaTime) / totaltime;
        ratio = ratio >= 1 ? 1 : ratio;
        this.zoomCameraCombine.currentZoomRight = EasingCurvesUtil.easeOutQuad(this.initCurrentZoomRight, 0f, ratio);
        ro.x = EasingCurvesUtil.easeOutQuad(0, (0 - rotx), ratio);
        ro.y = EasingCurvesUtil.easeOutQuad(0, (0 - roty), ratio);
        ro.z = EasingCurvesUtil.easeOutQuad(0, (0 - rotz), ratio);
        Vector3 offset = ro - temp;
        this.fightRotate.localRotation *= Quaternion.Euler(offset);
        this.initFighterRoted = ro;
    }

    private void OnResetFlyControl(float needtime)
    {
        this.flyControlResetUsedTime = 0;
        this.flyControlResetNeedTime = needtime;
        this.initFighterRot = this.fightRotate.localEulerAngles;
        // Stores the zoom value here so ResetFightRotate can ease it down from this start.
        this.initCurrentZoomRight = this.zoomCameraCombine.currentZoomRight;
        this.isNeedResetFlyControl = true;
    }

    //==========================

    /// <summary>
    /// 矫正角度
    /// </summary>
    protected float CorrectRot(float rot)
    {
        // Maps an angle to a signed value and zeroes anything within 0.05 of 0. For example, 350
        // gives -10, 190 gives -170, -200 gives 160 and 0.03 gives 0. Only one 360 wrap is
        // applied, so 800 gives 440, and both 180 and -180 give 180.
        float x = 0;
        if (rot >= 0)
        {
            if (rot <= 0.05f && rot >= 0f)
            {
                x = 0;
            }
            else
            {
                if (rot <= 180f)
                {
                    x = rot;
                }
                else
                {
                    x = rot - 360f;
                }
            }
        }
        else
        {
            if (rot >= -0.05f && rot <= 0)
            {
                x = 0;
            }
            else
            {
                if (rot > -180)
                {
                    x = rot;
                }
                else
                {
                    x = rot + 360;
                }
            }
        }

        return x;
    }

    private void AddListener()
    {
        // Each registration has a matching removal in RemoveListener with the same name, type
        // arguments and method, so adding an event means changing both.
        Messenger<AerobaticType>.AddListener("StartAerobatic", this.OnStartAerobatic);
        Messenger<Vector3, float, bool>.AddListener("ResetCameraoffsetTFRot", this.OnResetCameraoffsetTFRot);
        Messenger<float, EasingCurvesUtil.EaseType>.AddListener("ResetCameraAero", this.OnResetCameraAero);
        Messenger.AddListener("StopResetCameraAero", this.OnStopResetCameraAero);
        Messenger<float>.AddListener("ResetAeroRotate", this.OnResetAeroRotate);
        Messenger<float>.AddListener("ResetFlyControl", this.OnResetFlyControl);
    }

    private void RemoveListener()
    {
        Messenger<AerobaticType>.RemoveListener("StartAerobatic", this.OnStartAerobatic);
        Messenger<Vector3, float, bool>.RemoveListener("ResetCameraoffsetTFRot", this.OnResetCameraoffsetTFRot);
        Messenger<float, EasingCurvesUtil.EaseType>.RemoveListener("ResetCameraAero", this.OnResetCameraAero);
        Messenger.RemoveListener("StopResetCameraAero", this.OnStopResetCameraAero);
        Messenger<float>.RemoveListener("ResetAeroRotate", this.OnResetAeroRotate);
        Messenger<float>.RemoveListener("ResetFlyControl", this.OnResetFlyControl);
    }

    /// <summary>
    /// 播放特技动作
    /// </summary>
    private void OnStartAerobatic(AerobaticType aerobaticType)
    {
        // Drops None requests, as well as any request made while autopilot or another aerobatic is
        // active.
        if (!this.canSpecialMove() || aerobaticType == AerobaticType.None)
        {
            return;
        }

        // An active DFM state, or the temporary camera being current, is exited before the
        // aerobatic starts.
        if (DFMStateMachine.dfmStateEnum != DfmStateEnum.None ||
            (MonoSingleton<CameraManager>.inst.CurrentCamera == MonoSingleton<CameraManager>.inst.tempCamera))
        {
            this.executeOrder.dfmStateMachine.ChangeToExitState();
        }

        this.playerControl.StartAerobatic(aerobaticType);
    }
}
