/*
 * Turns a single on-screen touch into a flight acceleration vector. Start sets up a touch zone on
 * the left third of the screen, centred on the stick's screen height. TouchControl takes the first
 * touch that begins inside that zone, shows the back plate where it landed and drags the stick,
 * keeping it within maxDis. UpdateOfJoyStickControl then turns the stick offset into a 0..1
 * vector, stretches it from a circle onto a square, and flips and scales it into the static
 * CurrentAcceleration. Lifting the finger hides the plate and eases the stick back to centre over
 * 0.2 s.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 摇摆
/// </summary>
public class JoyStickEF3
: MonoBehaviour
{
    /// <summary>
    /// 提示操作区域
    /// </summary>
    public Transform stick;

    /// <summary>
    /// 操作区域
    /// </summary>
    public Transform back;

    public Transform stickCompents;
    public Camera camera;
    /// <summary>
    /// Marks that no finger is captured; ResetStick restores it, and TouchControl only takes a new
    /// touch while it holds.
    /// </summary>
    private const int INVALID_FINGER_IDX = -2;
    /// <summary>
    /// Static, so every instance writes the same value and CurrentAcceleration reports whichever
    /// instance updated last.
    /// </summary>
    private static Vector3 currentAcceleration = Vector3.zero;
    /// <summary>
    /// Radius in stick local units: MoveJoystick clamps the stick to it, and
    /// UpdateOfJoyStickControl divides by it to get a 0..1 length.
    /// </summary>
    private float maxDis = 151.8f;
    private float touchRectX;
    private float touchRectY;
    private float touchRectYMin;
    private float touchRectYMax;
    private int fingerId = -2;
    private bool touchInArea;

    public static Vector3 CurrentAcceleration
    {
        get { return currentAcceleration; }
    }

    // Use this for initialization
    private void Start()
    {
        ResetStick();
        touchRectY = Screen.height / 2f;
        touchRectX = Screen.width / 3f;
        // 英雄镜头 飞行摇杆的位置
        Vector3 v = camera.WorldToScreenPoint(stickCompents.position);
        // The zone reaches a quarter of the screen height above and below the stick. For example,
        // on a screen 1080 high with the stick at screen y 300, it spans 30..570, clamped to the
        // screen.
        touchRectYMin = v.y - touchRectY * 0.5f;
        touchRectYMin = Mathf.Clamp(touchRectYMin, 0, Screen.height);
        touchRectYMax = v.y + touchRectY * 0.5f;
        touchRectYMax = Mathf.Clamp(touchRectYMax, 0, Screen.height);
    }

    private void OnDestroy()
    {
    }

    public void UpdateOfJoyStickControl()
    {
        if (TimeEx.IsPaused)
        {
            return;
        }

        TouchControl();
        Vector3 stickPos = stick.localPosition;
        stickPos.z = 0;
        Vector3 normalizePos = stickPos.normalized;
        // dis的极限值
        float dis = stickPos.magnitude / maxDis;

        // a points along the stick with a length of 0..1, because MoveJoystick keeps the offset
        // within maxDis.
        Vector3 a = normalizePos * dis;
        // Off-axis input is scaled by the length of the point where its ray meets the unit square,
        // which maps the circle onto the square. For example, (0.5, 0.5) becomes (0.707, 0.707),
        // and full diagonal deflection reaches (1, 1). Input with either component below 0.0001
        // skips this and keeps its length.
        if (Mathf.Abs(a.x) >= 0.0001f && Mathf.Abs(a.y) >= 0.0001f)
        {
            // 能够控制走8个方向
            Vector3 recalculatePos = Vector3.zero;
            if (Mathf.Abs(a.x) > Mathf.Abs(a.y))
            {
                recalculatePos.x = a.x > 0 ? 1 : -1;
                recalculatePos.y = (recalculatePos.x / a.x) * a.y;
            }
            else
            {
                recalculatePos.y = a.y > 0 ? 1 : -1;
                recalculatePos.x = (a.x / a.y) * recalculatePos.y;
            }

            // 还原极限距离
            // 计算位移的模  我们想要的模
            float b = recalculatePos.magnitude;
            float distance = b;
            // 重新计算坐标模和方向的坐标
            a *= distance;
        }

        // Screen y is negated before scaling, and IsRevertY negates it again, so that setting
        // gives acceleration y the same sign as the stick's y.
        currentAcceleration = new Vector3(a.x, -a.y, a.z);
        currentAcceleration.x *= FlightAcceleration.maxAcceleration.x;
        currentAcceleration.y *= FlightAcceleration.maxAcceleration.y;


        if (MonoSingleton<LocalUserProfileManager>.inst.IsRevertY)
        {
            currentAcceleration.y = -currentAcceleration.y;
        }
    }

    private void TouchControl()
    {
        // With no touches at all the stick is released.
        int t = Input.touchCount;
        if (t == 0)
        {
            ResetStick();
            return;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t1 = Input.GetTouch(i);
            // Only a touch in the Began phase inside the zone can be captured; other touches are
            // ignored while one finger owns the stick.
            if (fingerId == INVALID_FINGER_IDX)
            {
                if (InTouchArea(t1.position) && t1.phase == TouchPhase.Began)
                {
                    fingerId = t1.fingerId;
                    touchInArea = true;
                    InitBackPosition(t1.position);
                }
            }
            else if (fingerId == t1.fingerId)
            {
                if (!touchInArea)
                {
                    return;
                }

                if (t1.phase == TouchPhase.Moved || t1.phase == TouchPhase.Stationary)
                {
                    MoveJoystick(t1.position);
                }

                if (t1.phase == TouchPhase.Canceled || t1.phase == TouchPhase.Ended)
                {
                    ResetStick();
                }
            }
        }
    }

    /// <summary>
    /// Mouse version of TouchControl that treats the left button as finger 1.
    /// </summary>
    private void MouseTouchControl()
    {
        Vector2 mouseTouchPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        if (Input.GetKeyDown(KeyCode.Mouse0) && InTouchArea(mouseTouchPos))
        {
            fingerId = 1;
            touchInArea = true;
            InitBackPosition(mouseTouchPos);
        }

        if (Input.GetKey(KeyCode.Mouse0) && touchInArea)
        {
            MoveJoystick(mouseTouchPos);
        }

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            ResetStick();
        }
    }

    private bool InTouchArea(Vector2 touchPos)
    {
        // The bounds are strict, so a touch exactly on an edge counts as outside.
        if (touchPos.x < touchRectX && touchPos.y < touchRectYMax && touchPos.y > touchRectYMin)
        {
            return true;
        }

        return false;
    }

    private void InitBackPosition(Vector2 touchPosition)
    {
        Vector3 touch = UICamera.currentCamera.ScreenToWorldPoint(touchPosition);
        Vector3 ws = this.back.transform.position;
        touch.z = ws.z;
        this.back.gameObject.SetActive(true);
        this.back.transform.position = touch;
        // Cancels a return animation still in progress, so it does not pull the stick back while
        // the new touch drags it.
        StopCoroutine("ResetFrontLocalPos");
    }

    private void MoveJoystick(Vector2 touch)
    {
        Vector2 mp = touch;
        Vector3 target = UICamera.currentCamera.ScreenToWorldPoint(mp);
        target.z = 0;
        stick.position = target;
        // The stick is first placed in world space. Its local offset is then flattened to z 0 and
        // clamped, so local (300, 0) becomes (151.8, 0).
        stick.localPosition = new Vector3(stick.localPosition.x, stick.localPosition.y, 0);
        if (stick.localPosition.magnitude > maxDis)
        {
            stick.localPosition = stick.localPosition.normalized * maxDis;
        }
    }

    private void ResetStick()
    {
        this.back.gameObject.SetActive(false);
        touchInArea = false;
        // The return animation starts only when a finger was captured, so repeated resets with no
        // touch do not restart it.
        if (fingerId != INVALID_FINGER_IDX)
        {
            fingerId = INVALID_FINGER_IDX;
            // 重置瞄准线瞄准器位置
            if (stick != null)
            {
                // Coroutines cannot start on an inactive GameObject, so in that case the stick
                // snaps straight to centre.
                if (this.gameObject.activeInHierarchy)
                {
                    StopCoroutine("ResetFrontLocalPos");
                    StartCoroutine("ResetFrontLocalPos");
                }
                else
                {
                    stick.localPosition = Vector3.zero;
                }
            }
        }
    }

    /// <summary>
    /// 重置瞄准线位置
    /// </summary>
    /// <returns></returns>
    IEnumerator ResetFrontLocalPos()
    {
        // Lerps linearly by Time.time from the release position to zero over 0.2 s, then sets
        // exactly zero.
        Vector3 initialPos = stick.localPosition;
        float time = 0.2f;
        float startTime = Time.time;
        float usedTime = 0.0f;
        while (usedTime < time)
        {
            yield return null;
            usedTime = Time.time - startTime;
            stick.localPosition = Vector3.Lerp(initialPos, Vector3.zero, usedTime / time);
        }

        stick.localPosition = Vector3.zero;
    }
}
