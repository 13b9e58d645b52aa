/*
 * Drives an orbit camera through four ViewStatus states, advanced each LateUpdate. Normal and
 * Backing ease the camera toward the initial angle and distance, Focusing eases it toward the
 * focus angle and distance, and Focused lets the user rotate it around the target. Focus(bool)
 * starts Focusing or Backing from outside, and SetViewStatus records the start time, start pose
 * and target pose that TweenToDest interpolates between. In Focused, drag input comes from polled
 * touches (scheme 1) or the gesture event (scheme 2). Both feed HandleTouchInput, which adds to
 * yaw x and pitch y and keeps a smoothed delta so the camera coasts after release.
 */
using UnityEngine;

/// <summary>
/// Inspector-editable orbit settings: the target the camera circles, speed multipliers for polled
/// mouse and touch input, the pitch clamp range in degrees, and scale factors applied only to
/// gesture drags.
/// </summary>
[System.Serializable]
public class CameraOrbitParams
{
    public Transform target;
    public float xSpeed = 250;
    public float ySpeed = 120;
    public float yMinLimit = -20;
    public float yMaxLimit = 80;
    public float xSpeedScale = .5f;
    public float ySpeedScale = .25f;
}


/// <summary>
/// 相机跟随逻辑
/// </summary>
[XLua.Hotfix]
public class ViewControl : MonoBehaviour
{
    public enum TouchScheme
    {
        TouchScheme1,
        TouchScheme2,
    }
    const int INVALID_FINGER_IDX = -2;
    public Transform orbitCamera;
    public CameraOrbitParams cameraOribitParams;
    ///////////
    private float x = 0.0f;
    /// <summary>
    /// y is the pitch and x the yaw, in degrees, used as Quaternion.Euler(y, x, 0) in Focused; y is
    /// clamped every frame, x is not.
    /// </summary>
    private float y = 0.0f;
    /// <summary>
    /// Set to the first touch that begins off the UI; after that, TouchControl reads deltas only
    /// from that finger.
    /// </summary>
    int fingerId = INVALID_FINGER_IDX;
    //cache input
    int cacheDeltaCnt = 10;
    /// <summary>
    /// cacheSmoothDelta averages recent drag deltas over up to cacheDeltaCnt samples; after
    /// resetCacheAfterSequenceCnt identical deltas in a row it is replaced by the latest delta.
    /// </summary>
    int resetCacheAfterSequenceCnt = 5;
    int cacheDeltaIndex = 0;
    Vector2 cacheSmoothDelta = Vector2.zero;
    Vector2 lastInputDelta = Vector2.zero;
    int sameDeltaSequence = 0;

    //Touch mode
    TouchScheme activeTouchScheme3 = TouchScheme.TouchScheme2;
    /// <summary>
    /// Set by gesture begin and end; while false in scheme 2, LateUpdate feeds zero input so the
    /// coasting delta decays.
    /// </summary>
    bool isDraging = false;

    public float initDistance = 25.0f;
    public float focusDistance = 19.6f;     //聚焦后的相机距离

    private float enterFocusTweenSustain = 0.5f;  //获得焦点时的缓动时间
    private float exitFocusTweenSustain = 0.5f;   //失去焦点时的缓动时间


    public Vector3 initEuler = new Vector3(18f, 0f, 0f);      //摄像机距离飞机原始位置
    public Vector3 focusEuler = new Vector3(16f, 70f, 0f);     //聚焦后的摄像机距离飞机原始位置
    /// <summary>
    /// Eases out: starts steep with slope 3.245 at (0,0) and flattens to slope 0 at (1,1), so most
    /// of the motion happens early.
    /// </summary>
    AnimationCurve tweenToDestCurve = new AnimationCurve(new Keyframe(0f, 0f, 3.245f, 3.245f), new Keyframe(1f, 1f, 0f, 0f));  //缓动曲线
    public enum ViewStatus        //镜头状态
    {
        Normal,     //普通状态
        Focusing,   //进入聚焦状态，进行缓动
        Focused,    //聚焦状态相机可以进行控制
        Backing,    //返回普通状态
    }
    ViewStatus vStatus = ViewStatus.Normal;

    /// <summary>
    /// Time.time when the current status was set; TweenToDest measures its progress from this.
    /// </summary>
    float enterStateTime = 0f;

    float targetDistance = 0f;
    Vector3 targetEuler = Vector3.zero;
    float disBeforeEnterState = 0f;     //进入聚焦前的相机距离
    Vector3 eulerBebeforeEnterState = Vector3.zero;     //进入聚焦前的相机角度


    /// <summary>
    /// Degrees per second added to yaw while Han.AutoRotate is set, in place of user input.
    /// </summary>
    float autoRotateSpeed = 7.0f;

    void Start()
    {
    }

    /// <summary>
    /// Subscribes here and unsubscribes in OnDisable, so a disabled component receives no drags or
    /// messages.
    /// </summary>
    void OnEnable()
    {
        ExtFingerGestures.OnDragEvt += OnFingerDrag;
        Messenger.AddListener("HangarSwitchRotateMode", OnHangarSwitchRotateMode);
    }

    void OnDisable()
    {
        ExtFingerGestures.OnDragEvt -= OnFingerDrag;
        Messenger.RemoveListener("HangarSwitchRotateMode", OnHangarSwitchRotateMode);
    }

    /// <summary>
    /// Can interrupt any state, because SetViewStatus takes the camera's current pose as the new
    /// tween start.
    /// </summary>
    public void Focus(bool forward)         //聚焦参数设置(聚焦前后，相机的原始位置、相机的缓动参数)
    {
        if (forward)
            SetViewStatus(ViewStatus.Focusing);
        else
            SetViewStatus(ViewStatus.Backing);
    }

    /// <summary>
    /// Acts only in scheme 2, when not auto-rotating, in Focused, with a camera assigned and a drag
    /// that did not start on the UI; finger index is always passed as 0.
    /// </summary>
    void OnFingerDrag(DragGesture gesture)
    { 
        ///system 指定触控模式 1,2控制相机旋转
        if (activeTouchScheme3 != TouchScheme.TouchScheme2)
            return;

        if (Han.AutoRotate)
            return;

        if (vStatus != ViewStatus.Focused)
            return;

        if (orbitCamera == null)
            return;

        if (IsTouchedGUI(gesture.StartPosition))
            return;

        switch (gesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                FingerGestures_OnFingerDragBegin(0, gesture.Position, gesture.StartPosition);
                break;
            case ContinuousGesturePhase.Updated:
                FingerGestures_OnFingerDragMove(0, gesture.Position, gesture.DeltaMove);
                break;
            case ContinuousGesturePhase.Ended:
                FingerGestures_OnFingerDragEnd(0, gesture.Position);
                break;
        }
    }

    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        isDraging = true;
    }

    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        // Maps pixels to degrees, with a full screen width equal to 360°: a 100 px drag on a 1000
        // px screen gives 36°, then 18° after an xSpeedScale of 0.5.
        float deltaX = delta.x / Screen.width * 360f;
        float deltaY = delta.y / Screen.height * 360f;

        // 为了保证触控系统与鼠标系统手感一致而添加的衰减系数
        deltaX *= cameraOribitParams.xSpeedScale;
        deltaY *= cameraOribitParams.ySpeedScale;

        HandleTouchInput(true, deltaX, deltaY);
    }

    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        isDraging = false;
    }

    void MouseTouchControl()
    {
        if (Input.GetMouseButton(0))
        {
            if (IsTouchedGUI(Input.mousePosition))
                return;

            // Axis value times speed times frame time: an axis of 0.1, xSpeed 250 and a 0.016 s
            // frame give 0.4° of yaw.
            float deltaX = Input.GetAxis("Mouse X") * cameraOribitParams.xSpeed * Time.deltaTime;
            float deltaY = Input.GetAxis("Mouse Y") * cameraOribitParams.ySpeed * Time.deltaTime;
            HandleTouchInput(true, deltaX, deltaY);
        }
        else
        {
            HandleTouchInput(false, 0, 0);
        }
    }

    void TouchControl()
    {
        bool touched = false;
        float deltaX = 0f;
        float deltaY = 0f;
        // A touch that has just begun counts as touched with a zero delta, and so does a
        // Stationary one, so holding a finger still stops any coasting.
        for (int i = 0; i < Input.touches.Length; ++i)      //只控制一个手指
        {
            var touch = Input.touches[i];
            if (fingerId == INVALID_FINGER_IDX)
            {
                if (IsTouchedGUI(touch.position))
                    continue;

                if (touch.phase == TouchPhase.Began)
                {
                    fingerId = touch.fingerId;
                    touched = true;
                }
            }
            else if (fingerId == touch.fingerId)
            {
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    deltaX = touch.deltaPosition.x * cameraOribitParams.xSpeed * Time.deltaTime;
                    deltaY = touch.deltaPosition.y * cameraOribitParams.ySpeed * Time.deltaTime;
                    touched = true;
                }
            }
        }

        HandleTouchInput(touched, deltaX, deltaY);
    }

    bool IsTouchedGUI(Vector2 screenPos)     //UGUI是否触控
    {
        // Projects the screen point through the UI camera and reports a hit when any 2D collider
        // on layer mask 256 lies under it.
        Vector3 worldPos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y));        ///uicamera
        Vector2 worldPos2 = worldPos;
        if (Physics2D.OverlapPoint(worldPos2, 256) != null)
        {
            return true;
        }
        return false;
    }

    void HandleTouchInput(bool touched, float deltaX, float deltaY)
    {
        // Auto-rotate overrides all input and leaves the smoothing state untouched.
        if (Han.AutoRotate)
            x += autoRotateSpeed * Time.deltaTime;
        else
        {
            if (touched)
            {
                // Counts consecutive deltas equal within 0.0001 on both axes.
                if (Mathf.Abs(lastInputDelta.x - deltaX) < 0.0001f && Mathf.Abs(lastInputDelta.y - deltaY) < 0.0001f)
                {
                    sameDeltaSequence += 1;
                }
                else
                    sameDeltaSequence = 0;
                lastInputDelta.x = deltaX;
                lastInputDelta.y = deltaY;

                // A steady drag (five equal deltas) snaps the average to that delta instead of
                // keeping older samples in it.
                if (sameDeltaSequence >= resetCacheAfterSequenceCnt)
                {
                    cacheDeltaIndex = 0;
                    cacheSmoothDelta.x = lastInputDelta.x;
                    cacheSmoothDelta.y = lastInputDelta.y;
                }
                else
                {
                    // Plain running mean for the first 10 samples, then a 1/10-weight moving
                    // average: an average of 2 at index 3 with a new delta of 6 gives (2*3+6)/4 =
                    // 3.
                    if (cacheDeltaIndex < cacheDeltaCnt)
                    {
                        cacheSmoothDelta.x = (cacheSmoothDelta.x * cacheDeltaIndex + lastInputDelta.x) / (cacheDeltaIndex + 1);
                        cacheSmoothDelta.y = (cacheSmoothDelta.y * cacheDeltaIndex + lastInputDelta.y) / (cacheDeltaIndex + 1);
                    }
                    else
                    {
                        cacheSmoothDelta.x = (cacheSmoothDelta.x * (cacheDeltaCnt - 1) + lastInputDelta.x) / cacheDeltaCnt;
                        cacheSmoothDelta.y = (cacheSmoothDelta.y * (cacheDeltaCnt - 1) + lastInputDelta.y) / cacheDeltaCnt;
                    }
                    cacheDeltaIndex += 1;
                }
                // The raw delta rotates the camera; the average is used only for coasting after
                // release. The vertical delta is subtracted from pitch.
                x += lastInputDelta.x;
                y -= lastInputDelta.y;
            }
            else
            {
                // On release, each call shrinks the average by 10% toward zero and applies it
                // until its magnitude is 0.01 or less: 1.0 adds 0.9, then 0.81, and so on.
                cacheDeltaIndex = 0;

                if (Mathf.Abs(cacheSmoothDelta.x) > 0.01f)
                {
                    cacheSmoothDelta.x = Mathf.Lerp(cacheSmoothDelta.x, 0, 0.1f);
                    x += cacheSmoothDelta.x;
                }

                if (Mathf.Abs(cacheSmoothDelta.y) > 0.01f)
                {
                    cacheSmoothDelta.y = Mathf.Lerp(cacheSmoothDelta.y, 0, 0.1f);
                    y -= cacheSmoothDelta.y;
                }
            }
        }
    }

    void LateUpdate()
    {
        // When the target is lost but CameraCloseUp has a focusPlane, the camera retargets Han's
        // stand, snaps to the initial pose, enters Normal and skips the rest of this frame.
        if (cameraOribitParams.target == null && MonoSingleton<CameraCloseUp>.Exist() && MonoSingleton<CameraCloseUp>.inst.focusPlane != null)      ///重新进入机库游戏加载场景重置相机
        {
            cameraOribitParams.target = MonoSingleton<Han>.inst.stand;         ///机库视角  camera to stand
            ResetToInitPosAndRot();                                            
            SetViewStatus(ViewStatus.Normal);
            return;
        }
        if (vStatus == ViewStatus.Normal)
        {
            if (cameraOribitParams.target == null)
                return;

            // Once the tween ends its value stays 1, so Normal keeps holding the camera at the
            // initial pose relative to a moving target.
            TweenToDest(enterFocusTweenSustain);
        }
        else if (vStatus == ViewStatus.Focusing)
        {
            if (cameraOribitParams.target == null)
                return;

            float val = TweenToDest(enterFocusTweenSustain);

            // The curve has a key at (1,1), so it reaches 1 exactly when the elapsed time reaches
            // the duration.
            if (val >= 1f)
            {
                // 聚焦完成
                SetViewStatus(ViewStatus.Focused);
            }
        }
        else if (vStatus == ViewStatus.Focused)
        {
            ///system 指定触摸模式1 2
            if (activeTouchScheme3 == TouchScheme.TouchScheme1)
            {

                TouchControl();

            }
            else if (activeTouchScheme3 == TouchScheme.TouchScheme2 && !isDraging)
            {
                // Scheme 2 input arrives through OnFingerDrag, so between drags only zero input is
                // fed here to let coasting decay.
                HandleTouchInput(false, 0, 0);
            }

            if (cameraOribitParams.target == null)
                return;

            y = MathUtil.ClampAngle(y, cameraOribitParams.yMinLimit, cameraOribitParams.yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            // Places the camera targetDistance behind the target along its own view direction;
            // targetDistance is still focusDistance here, because entering Focused leaves it
            // unchanged.
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -targetDistance) + cameraOribitParams.target.position;
            orbitCamera.rotation = rotation;
            orbitCamera.position = position;
        }
        else if (vStatus == ViewStatus.Backing)
        {
            if (cameraOribitParams.target == null)
                return;

            float val = TweenToDest(exitFocusTweenSustain);
            if (val >= 1f)
            {
                // 退回普通状态
                SetViewStatus(ViewStatus.Normal);
            }
        }
    }

    float TweenToDest(float tweenSustain)       //缓慢移动效果
    {
        // Progress is elapsed time over the duration, clamped to 0..1: 0.25 s into a 0.5 s tween
        // gives 0.5 before the curve reshapes it.
        float t = Time.time - enterStateTime;
        float val = Mathf.Clamp01(t / tweenSustain);
        val = tweenToDestCurve.Evaluate(val);
        // Euler angles are lerped component by component, which is why SetViewStatus keeps the
        // start yaw within -180..180.
        Vector3 destEuler = Vector3.Lerp(eulerBebeforeEnterState, targetEuler, val);
        orbitCamera.eulerAngles = destEuler;

        float dis = Mathf.Lerp(disBeforeEnterState, targetDistance, val);
        // Must follow the rotation assignment above, because the offset uses the freshly set
        // rotation.
        orbitCamera.position = orbitCamera.rotation * new Vector3(0.0f, 0.0f, -dis) + cameraOribitParams.target.position;
        return val;
    }

    void SetViewStatus(ViewStatus status)
    {
        vStatus = status;
        enterStateTime = Time.time;         //记录被选为焦点前的时间

        if (status == ViewStatus.Normal)
        {
            targetDistance = initDistance;
            targetEuler = initEuler;            //相机的初始角度
        }
        else if (status == ViewStatus.Focusing)
        {
            targetDistance = focusDistance;
            targetEuler = focusEuler;           //触发相机聚焦状态(相机在此处进行缓动Focused)
        }
        else if (status == ViewStatus.Focused)
        {
            // Seeds yaw and pitch from this component's own transform, not from orbitCamera.
            Vector3 temp = transform.eulerAngles;
            x = temp.y;
            y = temp.x;
        }
        else if (status == ViewStatus.Backing)
        {
            targetDistance = initDistance;
            targetEuler = initEuler;
        }

        // Without both a target and a camera, the previous start pose is kept.
        if (cameraOribitParams.target != null && orbitCamera != null)
        {
            disBeforeEnterState = (cameraOribitParams.target.position - orbitCamera.position).magnitude;        //目标位置与相机起始位置的距离
            eulerBebeforeEnterState = orbitCamera.localEulerAngles;                                         ///localeulerAngles 相机的角度
        }
        // Brings yaw into -180..180: a start yaw of 350° becomes -10°, so easing to 70° turns 80°
        // instead of 280°.
        eulerBebeforeEnterState.y = MathUtil.PruneAngleTo_0_360(eulerBebeforeEnterState.y);
        if (eulerBebeforeEnterState.y > 180.0f)
        {
            eulerBebeforeEnterState.y -= 360.0f;
        }
    }

    //赋值相机角度以及相机位置，相机初始化
    void ResetToInitPosAndRot()
    {
        // Snaps straight to the initial pose with no tween; needs a non-null target.
        orbitCamera.eulerAngles = this.initEuler;
        float dis = this.initDistance;
        orbitCamera.position = orbitCamera.rotation * new Vector3(0.0f, 0.0f, -dis) + cameraOribitParams.target.position;
    }

    void OnHangarSwitchRotateMode()
    {
    }
}
