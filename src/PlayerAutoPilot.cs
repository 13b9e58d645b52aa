/*
 * Takes over flight when the player leaves the allowed area and hands control back once they are
 * inside again. Update, which is skipped while paused, starts autopilot if no aerobatic is playing
 * and the player is beyond 7200 on x or z or at a height of 4500 or more. Starting disables
 * ExecuteOrder and fixes a level heading toward centerPoint. While active, each frame damps the
 * position toward centerPoint, turns toward that heading, levels the model's roll and brings
 * camera zoom and offset back to neutral. Autopilot ends once at least 2.5 s have passed and the
 * player is back inside, which re-enables ExecuteOrder. StartOfPlayerAutoPilot must run before the
 * first Update, because it is the only place playerControl is assigned.
 */
using UnityEngine;

/// <summary>
/// 角色自动飞行管理器
/// </summary>
public class PlayerAutoPilot : MonoBehaviour
{
    /// <summary>
    /// 角色位置，旋转角度组件
    /// </summary>
    private Transform myTransform;

    /// <summary>
    /// 相机位置，角度组件
    /// </summary>
    private Transform carmeraOffsetTF;

    /// <summary>
    /// 飞机方向角色
    /// </summary>
    private Transform modelTF;

    /// <summary>
    /// 飞机执行控制角色
    /// </summary>
    private ExecuteOrder executeOrder = null;

    /// <summary>
    /// 播放自动飞行连击动作
    /// </summary>
    private PlayerControl5 playerControl = null;

    /// <summary>
    /// 飞机执行控制角色zoomCameraCombine
    /// </summary>
    private ZoomCameraCombine zoomCameraCombine = null;

    /// <summary>
    /// 自动飞行最短持续时间
    /// </summary>
    private readonly static float autoPilotingPersistTime = 2.5f;

    /// <summary>
    /// 限制飞机飞行范围
    /// </summary>
    private readonly static float horizLimit = 7200;

    /// <summary>
    /// 限制飞机飞行高度
    /// </summary>
    private readonly static float maxHeigh = 4500;

    /// <summary>
    /// 自动飞行中是否已经退出
    /// </summary>
    private bool gameQuit;

    /// <summary>
    /// 自动飞行开始时间
    /// </summary>
    private float startTime;

    /// <summary>
    /// 自动飞行，是否开始
    /// </summary>
    private bool isAutoPiloting;

    private Vector3 lastEulerAngles;

    /// <summary>
    /// 自动飞行破圈连击动作的时间，飞机，镜头到位的速度控制
    /// </summary>
    private readonly static float playerPilotPositionTime = 10f;

    /// <summary>
    /// 自动飞行中飞机位置变化的SmoothDamp语法的速度
    /// </summary>
    private Vector3 playerPositionVelocity = Vector3.zero;

    /// <summary>
    /// 自动飞行破圈连击中镜头位置变化的SmoothDamp语法的速度
    /// </summary>
    private Vector3 cameraPositionVelocity = Vector3.zero;

    /// <summary>
    /// 自动飞行破圈连击中到达的目标点
    /// 自动飞行破圈连击中能开到的坐标
    /// </summary>
    private Vector3 autoPilotDestEuler = Vector3.zero;

    /// <summary>
    /// 自动飞行的目标中心点
    /// </summary>
    public readonly static Vector3 centerPoint = new Vector3(0f, 1500, 0f);

    /// <summary>
    /// 自动飞行破圈连击中飞机，自动飞行到那个坐标需要移动的方向四元数
    /// </summary>
    private Quaternion destQua;

    /// <summary>
    /// 自动飞行破圈连击中飞机，自动飞行最后的速度变量
    /// </summary>
    private Vector3 fighterLocalVelocity = Vector3.zero;

    /// <summary>
    /// 是否正在自动飞行
    /// </summary>
    public bool IsAutoPiloting
    {
        get
        {
            return this.isAutoPiloting;
        }
    }

    /// <summary>
    /// 角色位置，旋转角度组件
    /// </summary>
    private void Awake()
    {
        this.myTransform = this.transform;
    }

    /// <summary>
    /// 自动飞行死亡判断 and  飞机自动飞行
    /// </summary>
    private void Update()
    {
        if (TimeEx.IsPaused)
        {
            return;
        }

        // isInAutoPolitingCondition also shows the matching info text each time it returns true,
        // so this check and the one below can each show it in the same frame.
        if (this.isCanDoAutoPoliting() && this.isInAutoPolitingCondition())
        {
            //开始自动飞行
            this.startAutoPiloting();
            //显示文本
            Messenger<bool>.Broadcast("ShowAutopilot", true);
        }

        if (this.isAutoPiloting)
        {
            // This end check comes first, so position and rotation are still applied once in the
            // frame autopilot ends.
            if (this.startTime + PlayerAutoPilot.autoPilotingPersistTime < Time.time &&
                !this.isInAutoPolitingCondition())
            {
                //结束自动飞行
                this.endAutoPiloting();
                //显示文本
                Messenger<bool>.Broadcast("ShowAutopilot", false);
            }

            //否则自动飞行一直持续
            this.doPosition();
            this.doRotate();
        }
    }

    private void OnDestroy()
    {
        if (this.gameQuit || Application.isLoadingLevel)
        {
            return;
        }
    }

    private void OnApplicationQuit()
    {
        this.gameQuit = true;
    }

    public void StartOfPlayerAutoPilot()
    {
        this.executeOrder = this.myTransform.GetComponent<ExecuteOrder>();
        this.modelTF = this.executeOrder.FightRotate;
        this.carmeraOffsetTF = this.executeOrder.cameraOffsetTF;
        this.zoomCameraCombine = this.executeOrder.zoomCameraCombine;
        this.playerControl = this.executeOrder.playerControl;
    }

    public static bool IsOutHorizLimit(Vector3 pos)
    {
        // The allowed area is a square, not a circle: (7000, 0, 7300) is out because of z alone.
        if (Mathf.Abs(pos.x) > horizLimit || Mathf.Abs(pos.z) > horizLimit)
        {
            return true;
        }

        return false;
    }

    private void doPosition()
    {
        this.autoPilotPosition();
        this.autoPilotCameraPosition();
    }

    private void doRotate()
    {
        this.autoPilotRotation();
        this.autoPilotCameraRotation();
    }

    /// <summary>
    /// 判断是否在自动飞行状态
    /// </summary>
    private bool isInAutoPolitingCondition()
    {
        if (IsOutHorizLimit(this.myTransform.position))
        {
            MonoSingleton<TextManager>.inst.ShowAutoPilotInfo(MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Too Far"));

            return true;
        }
        else if (this.myTransform.position.y >= maxHeigh)
        {
            // Height uses >= while the horizontal check uses >, so a height of exactly 4500 counts
            // as too high.
            MonoSingleton<TextManager>.inst.ShowAutoPilotInfo(MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Too High"));

            return true;
        }

        return false;
    }

    /// <summary>
    /// 判断角色是否可以进入自动飞行
    /// </summary>
    private bool isCanDoAutoPoliting()
    {
        if (this.isAutoPiloting || this.playerControl.IsAerobatic)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 开始自动飞行
    /// 自动飞行某些属性开始自动飞行的时候进操作
    /// </summary>
    private void startAutoPiloting()
    {
        if (!this.isAutoPiloting)
        {
            this.isAutoPiloting = true;
            // 终止自动操作状态机轮训
            this.executeOrder.enabled = false;
            // Velocities left from an earlier run are cleared so the damping starts from rest.
            this.playerPositionVelocity = Vector3.zero;
            this.cameraPositionVelocity = Vector3.zero;
            this.startTime = Time.time;
            // 需要移动的方向
            Vector3 moreDirecion = centerPoint - new Vector3(this.myTransform.position.x, centerPoint.y, this.myTransform.position.z);
            this.destQua = Quaternion.LookRotation(moreDirecion, Vector3.up);
            // 飞机的结束点
            this.autoPilotDestEuler.y = this.destQua.eulerAngles.y;
        }
    }

    /// <summary>
    /// 自动飞行中a位置的实时变换
    /// </summary>
    private void autoPilotPosition()
    {
        Vector3 st = this.myTransform.position;
        // The vertical smooth time is a quarter of the horizontal one (2.5 s against 10 s), so
        // height settles well before the player reaches the centre horizontally.
        st.x = Mathf.SmoothDamp(st.x, centerPoint.x, ref this.playerPositionVelocity.x, playerPilotPositionTime);
        st.y = Mathf.SmoothDamp(st.y, centerPoint.y, ref this.playerPositionVelocity.y, playerPilotPositionTime * 0.25f);
        st.z = Mathf.SmoothDamp(st.z, centerPoint.z, ref this.playerPositionVelocity.z, playerPilotPositionTime);
        this.myTransform.position = st;
    }

    /// <summary>
    /// 自动飞行中镜头位置的实时变换
    /// 自动飞行镜头路线
    /// </summary>
    private void autoPilotCameraPosition()
    {
        // The x and y of cameraPositionVelocity serve as separate velocities for the right and up
        // zoom, both damped to 0 with a 1 s smooth time.
        this.zoomCameraCombine.currentZoomRight =
          Mathf.SmoothDamp(this.zoomCameraCombine.currentZoomRight, 0f, ref this.cameraPositionVelocity.x, 1f);
        this.zoomCameraCombine.currentZoomUp =
          Mathf.SmoothDamp(this.zoomCameraCombine.currentZoomUp, 0f, ref this.cameraPositionVelocity.y, 1f);
    }

    /// <summary>
    /// 自动飞行中自动旋转
    /// </summary>
    private void autoPilotRotation()
    {
        // 飞机的旋转方向到结束点的方向
        this.myTransform.rotation = Quaternion.RotateTowards(this.myTransform.rotation, this.destQua, Time.deltaTime * 50f);
        // Only the model's roll is damped back to 0; SmoothDampAngle handles the wrap between 0
        // and 360.
        Vector3 localEuler = this.modelTF.localEulerAngles;
        // 计算角度
        localEuler.z = Mathf.SmoothDampAngle(localEuler.z, 0f, ref this.fighterLocalVelocity.z, 1f);
        this.modelTF.localRotation = Quaternion.Euler(localEuler);
    }

    /// <summary>
    /// 自动飞行中镜头的自动旋转
    /// </summary>
    private void autoPilotCameraRotation()
    {
        Quaternion q = this.carmeraOffsetTF.localRotation;
        // Turns the camera offset back to identity at 30 degrees per second.
        this.carmeraOffsetTF.localRotation = Quaternion.RotateTowards(q, Quaternion.identity, Time.deltaTime * 30f);
        // The Lerp factor is deltaTime × 30, so at 60 fps it halves the remaining offset each
        // frame, and a frame longer than 1/30 s snaps it to zero.
        this.carmeraOffsetTF.localPosition = Vector3.Lerp(this.carmeraOffsetTF.localPosition, Vector3.zero, Time.deltaTime * 30f);
    }

    /// <summary>
    /// 结束自动飞行的操作
    /// </summary>
    private void endAutoPiloting()
    {
        // Hands control back to ExecuteOrder, leaving heading and position wherever the damping
        // has reached.
        this.isAutoPiloting = false;
        // 开始自动操作状态机轮训
        this.executeOrder.enabled = true;
        // 消失自动飞行提示
        MonoSingleton<TextManager>.inst.DismissAutoPilotInfo();
    }
}
