/*
 * Pans and zooms a 2D map from FingerGestures drag and pinch events, keeping the map camera's x,y
 * equal to the negated x,y of the map transform. Gestures write a target zoom (orthographicSize)
 * and a target offset (targetPosition). LateUpdate eases the camera size and map position toward
 * those targets each frame and clamps the offset to the map bounds. Drags move the map at once and
 * add inertia on release, and pinches may zoom slightly past the minimum before springing back.
 * FocusMissionBuilding tweens toward a named building and stores the building id and zoom in
 * SGData, which FocusIfNeed reads at Start to replay a close-up; gestures are ignored while a
 * focus tween runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapController : MonoBehaviour
{
    public Camera mapCamera;
    public Camera uiCamera;

    Vector3 cameraLocalPosition;

    public UIRoot root;

    /// <summary>
    /// Target zoom written by gestures and tweens; LateUpdate eases mapCamera.orthographicSize
    /// toward it rather than setting it directly.
    /// </summary>
    public float orthographicSize = 1f;
    /// <summary>
    /// Zoom change per pixel of pinch delta per second; see ScaleMap for a worked value.
    /// </summary>
    float scaleSpeed = 0.1f;

    public Vector3 mapLocalPosition;

    public Transform map;

    /// <summary>
    /// Map and view extents in map units: CalcMapSize fills the map ones, CalculateViewSize the
    /// view ones, and ClampTargetPosition reads the halves.
    /// </summary>
    float mapWidth;
    float mapHeight;
    float halfMapWidth;
    float halfMapHeight;
    /// <summary>
    /// Pinches may go below minOrthographicSize down to ultimateMinOrthographicSize and spring back
    /// once the pinch ends; ValidMaxOrthographicSize may lower maxOrthographicSize at startup.
    /// </summary>
    public float minOrthographicSize = 0.75f;
    public float maxOrthographicSize = 1.5f;

    bool ignoreFinger;

    public float baseMoveSpeed = 10f;

    public Transform focusObject;
    public float focusTime = 3f;
    public Vector2 mapSize = new Vector2(4096, 4096);

    public static MapController _inst;

    /// <summary>
    /// These make drag and pinch mutually exclusive: each is set when its gesture updates and
    /// cleared only on that gesture's Ended phase.
    /// </summary>
    bool isInDrag;
    bool isInPinch;
    /// <summary>
    /// Set when a pinch ends or a focus starts and cleared by the next pinch update; it enables the
    /// spring back to minOrthographicSize in LateUpdate.
    /// </summary>
    bool pinchEnd;
    Vector2 lastPinchPosition = Vector3.zero;
    /// <summary>
    /// Finger distance from the previous multi-finger drag frame; 0 means no sample yet.
    /// </summary>
    float lastFingerDis;
    /// <summary>
    /// Map offset that LateUpdate eases toward; drags, inertia and position tweens all write here.
    /// </summary>
    Vector3 targetPosition;

    /// <summary>
    /// Drag smoothing takes a running mean over the first cacheDeltaCnt deltas, then an exponential
    /// average; resetCacheAfterSequenceCnt identical deltas in a row reset it to that delta.
    /// </summary>
    int cacheDeltaCnt = 10;
    int resetCacheAfterSequenceCnt = 5;
    int cacheDeltaIndex;
    Vector2 cacheSmoothDelta = Vector2.zero;
    Vector2 lastInputDelta = Vector2.zero;
    int sameDeltaSequence = 0;
    float dragMoveSpeedRate = 0.1f;
    /// <summary>
    /// Lerp rates per second used in LateUpdate; the camera size eases at three times
    /// endScaleSpringSpeed.
    /// </summary>
    public float endScaleSpringSpeed = 5;
    public float moveSpringSpeed = 8;

    float viewHeight;
    float viewWidth;
    float halfViewWidth;
    float halfViewHeight;
    /// <summary>
    /// Map units per screen pixel, used to turn finger deltas into map movement.
    /// </summary>
    float scaleY;
    float scaleX;

    bool isTweeningOrthographicSize;
    bool isTweeningPosition;

    #region Utility
    /// <summary>
    /// The smaller of 0.6 and minOrthographicSize, so with the default 0.75 a pinch can reach 0.6.
    /// </summary>
    public float ultimateMinOrthographicSize
    {
        get { return Mathf.Min(0.6f, minOrthographicSize); }
    }

    public static MapController Inst
    {
        get { return _inst; }
    }
    public static bool Exist
    {
		get { return _inst != null; }
    }
    public void IgnoreFinger(bool _ignore)
    {
        ignoreFinger = _ignore;
    }
    #endregion

    #region MonoBehaviour method
    void Awake()
    {
        _inst = this;

        // Cameras left unassigned are looked up by the layers named Map and GUI.
        if (mapCamera == null)
        {
            mapCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Map"));
        }
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI"));
        }
    }
    IEnumerator Start()
    {
        // Order matters: ValidMaxOrthographicSize reads the width set by CalcMapSize, and
        // FocusIfNeed clamps using the view size set by CalculateViewSize.
        CalcMapSize();
        CalculateViewSize();
        ValidMaxOrthographicSize();
        yield return StartCoroutine(FocusIfNeed());
    }
    void OnEnable()
    {
        FingerGestures.OnGestureEvent += FingerGestures_OnGestureEvent;
    }
    void OnDisable()
    {
        FingerGestures.OnGestureEvent -= FingerGestures_OnGestureEvent;
        // Clearing the flags matters because a stopped tween never reaches its own reset, which
        // would leave IsMovingToFocus true and drop all gestures.
        StopAllTweenCoroutine();
    }
    private void OnDestroy()
    {
        _inst = null;
    }

    void Update()
    {
    }
    void LateUpdate()
    {
        // Rubber-band zoom: after a pinch, a size below the minimum is eased back up, but not
        // while a focus tween owns the size.
        if (pinchEnd && !IsMovingToFocus)
        {
            if (orthographicSize < minOrthographicSize)
            {
                if (Mathf.Abs(orthographicSize - minOrthographicSize) > 0.001f)
                {
                    orthographicSize = Mathf.Lerp(orthographicSize, minOrthographicSize, endScaleSpringSpeed * Time.deltaTime);
                }
            }
        }

        // The view extents are recomputed whenever the camera size changes because the pan clamp
        // depends on them.
        if (mapCamera.orthographicSize != orthographicSize)
        {
            mapCamera.orthographicSize = Mathf.Lerp(mapCamera.orthographicSize, orthographicSize, endScaleSpringSpeed * Time.deltaTime * 3);
            CalculateViewSize();
        }

        // The target is clamped before the lerp and the result again after it, since the view may
        // have grown this frame and narrowed the allowed range.
        Vector3 tempLocalPosition = Vector3.Lerp(map.localPosition, ClampTargetPosition(targetPosition), moveSpringSpeed * Time.deltaTime);
        tempLocalPosition = ClampTargetPosition(tempLocalPosition);
        if ((map.localPosition - tempLocalPosition).sqrMagnitude > float.Epsilon)
        {
            map.localPosition = tempLocalPosition;
            // The camera takes the negated map offset and keeps its own z.
            mapCamera.transform.localPosition = new Vector3(-map.localPosition.x, -map.localPosition.y, mapCamera.transform.localPosition.z);
        }
    }

    IEnumerator FocusIfNeed()
    {
        string posId = SGData.Pop("FocusBuilding", SGData.DataScope.Game) as string;
        if (posId != null)
        {
            // Snaps straight to a close zoom on the building with no easing, then eases back out
            // after tempTweenSizeWaitTime.
            float focusOrthographicSize = 0.4f;
            this.orthographicSize = focusOrthographicSize;
            mapCamera.orthographicSize = this.orthographicSize;
            CalculateViewSize();

            Vector3 cpos = FindBuidingPosition(posId);
            cpos = ClampTargetPosition(cpos);
            SetMapCameraLocalPosition(cpos);

            yield return Yielders.GetWaitForSeconds(tempTweenSizeWaitTime);
            // A missing or non-float value gives 1, and the result is clamped to the zoom range,
            // e.g. a stored 2 with max 1.5 becomes 1.5.
            float finalOrthographicSize = SGData.Pop("orthographicSize", SGData.DataScope.Game) as float? ??  1;
            finalOrthographicSize = Mathf.Clamp(finalOrthographicSize, minOrthographicSize, maxOrthographicSize);
            // Stopping by name first keeps a single size tween running; a string StopCoroutine
            // only affects coroutines started with the same string.
            StopCoroutine("TweenOrthographicSize");
            StartCoroutine("TweenOrthographicSize", UIDataUtils.Hash("easeType", tempEaseType2, "from", focusOrthographicSize, "to", finalOrthographicSize, "time", tempTweenSizeTime2));

            if (SGData.Pop("CompleteMission", SGData.DataScope.Game) != null)
            {
                yield return Yielders.GetWaitForSeconds(0.3f);
                if (CollectResAnimMgr.Inst != null)
                    CollectResAnimMgr.Inst.MissionComplete(posId);
            }
        }
        yield return null;
    }

    void CalcMapSize()
    {
        mapWidth = mapSize.x;
        mapHeight = mapSize.y;
        halfMapWidth = mapWidth / 2;
        halfMapHeight = mapHeight / 2;
    }
    void CalculateViewSize()
    {
        // With size 1, manualHeight 720 and a 1920x1080 screen, the view is 720 high and
        // 720/1080*1920 = 1280 wide.
        viewHeight = mapCamera.orthographicSize * root.manualHeight;
        viewWidth = (viewHeight / Screen.height) * Screen.width;

        viewHeight = Mathf.Round(viewHeight);
        viewWidth = Mathf.Round(viewWidth);

        // Continuing that example, both scales are 1280/1920 = 720/1080 ≈ 0.667 map units per
        // pixel.
        scaleX = viewWidth / Screen.width;
        scaleY = viewHeight / Screen.height;

        halfViewHeight = viewHeight * 0.5f;
        halfViewWidth = viewWidth * 0.5f;
    }

    void ValidMaxOrthographicSize()
    {
        // The zoom at which the view width equals the map width; for a 4096 map on 1920x1080 with
        // manualHeight 720 it is 4096/1920*1080/720 = 3.2, below the height bound 4096/720 ≈ 5.69,
        // so the limit is 3.2.
        float maxMapViewHeight = mapWidth / Screen.width * Screen.height;
        float maxOrthographicSizeByWidth = maxMapViewHeight / root.manualHeight;
        float maxOrthographicSizeByHeight = mapHeight / root.manualHeight;
        float maxOrthographicSizeCanSupport = Mathf.Min(maxOrthographicSizeByWidth, maxOrthographicSizeByHeight);
        if (maxOrthographicSize > maxOrthographicSizeCanSupport)
        {
            // A configured maximum above the limit is logged and lowered to the limit.
            MyDebug.Debug.LogError("此屏幕不支持: " + maxOrthographicSize + "  最大支持:" + maxOrthographicSizeCanSupport);
            maxOrthographicSize = maxOrthographicSizeCanSupport;
        }
    }

    void SetMapCameraLocalPosition(Vector3 targetPos)
    {
        // Sets target and actual position together so LateUpdate has nothing left to ease; it does
        // not clamp, so FocusIfNeed clamps before calling.
        targetPosition = targetPos;
        map.localPosition = targetPos;
        mapCamera.transform.localPosition = new Vector3(-map.localPosition.x, -map.localPosition.y, mapCamera.transform.localPosition.z);
    }
    #endregion


    #region Gesture event fucntion
    void FingerGestures_OnGestureEvent(Gesture gesture)
    {
        if (ignoreFinger)
        {
            return;
        }

        // Gestures are dropped during a focus tween so they cannot fight it for orthographicSize
        // or targetPosition.
        if (IsMovingToFocus)
        {
            return;
        }

        if (gesture is DragGesture)
        {
            // A drag is ignored while a pinch is in progress, and a pinch while a drag is.
            if (isInPinch)
            {
                return;
            }

            var fgDragGesture = (DragGesture)gesture;
            if (fgDragGesture.Phase == ContinuousGesturePhase.Updated)
            {
                FingerGestures_OnDragMove(fgDragGesture);
            }
            else if (fgDragGesture.Phase == ContinuousGesturePhase.Ended)
            {
                FingerGestures_OnDragEnd(fgDragGesture);
            }
        }
        else if (gesture is PinchGesture)
        {
            if (isInDrag)
            {
                return;
            }
            var fgPinchGesture = (PinchGesture)gesture;
            if (fgPinchGesture.Phase == ContinuousGesturePhase.Updated)
            {
                FingerGestures_OnPinchMove(fgPinchGesture);
            }
            else if (((PinchGesture)gesture).Phase == ContinuousGesturePhase.Ended)
            {
                FingerGestures_OnPinchEnd(fgPinchGesture);
            }
        }
    }

    void FingerGestures_OnPinchMove(PinchGesture pinch)
    {
        isInPinch = true;
        FingerGestures_OnPinchMove(pinch.Fingers[0].Position, pinch.Fingers[1].Position, pinch.Delta);

        if (lastPinchPosition != Vector2.zero)
        {
            Vector3 deltaMove = pinch.Position - lastPinchPosition;
            FingerGestures_OnDragMove(pinch.Position, deltaMove);
            lastPinchPosition = pinch.Position;
        }
    }
    void FingerGestures_OnPinchEnd(PinchGesture pinch)
    {
        isInPinch = false;
        FingerGestures_OnPinchEnd(pinch.Fingers[0].Position, pinch.Fingers[1].Position, pinch.Delta);

        if (lastPinchPosition != Vector2.zero)
        {
            Vector3 deltaMove = pinch.Position - lastPinchPosition;
            FingerGestures_OnDragEnd(pinch.Position, deltaMove);
            lastPinchPosition = pinch.Position;
        }
    }
    void FingerGestures_OnDragMove(DragGesture drag)
    {
        isInDrag = true;
        FingerGestures_OnDragMove(drag.Position, drag.DeltaMove);

        // A drag with two or more fingers also zooms by the change in distance between the first
        // two; on its first such frame lastFingerDis is 0, so it is seeded and the delta is 0.
        if (drag.Fingers.Count > 1)
        {
            float dis = Vector2.Distance(drag.Fingers[0].Position, drag.Fingers[1].Position);
            if (lastFingerDis == 0)
            {
                lastFingerDis = dis;
            }
            float deltaDis = dis - lastFingerDis;
            FingerGestures_OnPinchMove(drag.Fingers[0].Position, drag.Fingers[1].Position, deltaDis);
            lastFingerDis = dis;
        }
    }
    void FingerGestures_OnDragEnd(DragGesture drag)
    {
        isInDrag = false;

        FingerGestures_OnDragEnd(drag.Position, drag.DeltaMove);
        if (drag.Fingers.Count > 1)
        {
            float dis = Vector2.Distance(drag.Fingers[0].Position, drag.Fingers[1].Position);
            float deltaDis = dis - lastFingerDis;
            FingerGestures_OnPinchEnd(drag.Fingers[0].Position, drag.Fingers[1].Position, deltaDis);
            lastFingerDis = 0;
        }
    }

    void FingerGestures_OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        // Only the first finger is tested against the UI.
        if (HitInUILayer(fingerPos1))
        {
            return;
        }

        pinchEnd = false;
        // Negated so fingers moving apart, a positive delta, lower orthographicSize and zoom in.
        ScaleMap(-delta);
    }

    void FingerGestures_OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        if (HitInUILayer(fingerPos1))
        {
            return;
        }

        pinchEnd = true;
        // The release applies three times its delta.
        ScaleMap(-delta * 3);
    }

    void ScaleMap(float delta)
    {
        // With delta -20, deltaTime 0.016 and scaleSpeed 0.1 the size changes by 0.016 * 0.1 * -20
        // = -0.032 before the clamp.
        orthographicSize += Time.deltaTime * scaleSpeed * delta;
        orthographicSize = Mathf.Clamp(orthographicSize, ultimateMinOrthographicSize, maxOrthographicSize);

        // Any zoom or pan asks open map dialogs to close.
        BroadcastCloseMapDialogMsg();
    }

    void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (HitInUILayer(fingerPos))
        {
            return;
        }

        #region cache deltas to calculate  point accelerate
        // Counts how many frames in a row delivered the same delta.
        if (Mathf.Abs(lastInputDelta.x - delta.x) < 0.0001f && Mathf.Abs(lastInputDelta.y - delta.y) < 0.0001f)
            ++sameDeltaSequence;
        else
            sameDeltaSequence = 0;
        lastInputDelta = delta;

        if (sameDeltaSequence >= resetCacheAfterSequenceCnt)
        {
            cacheDeltaIndex = 0;
            cacheSmoothDelta.x = lastInputDelta.x;
            cacheSmoothDelta.y = lastInputDelta.y;
        }
        else
        {
            // Running mean: first sample s = d, second s = (s + d) / 2; from the tenth on, s = (9s
            // + d) / 10.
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
            ++cacheDeltaIndex;
        }
        #endregion

        // The map moves by the raw delta, not the smoothed one, converted to map units and applied
        // at once; targetPosition gets the same value so LateUpdate does not pull the map back.
        delta.x *= scaleX;
        delta.y *= scaleY;
        Vector3 targetDelta = new Vector3(delta.x, delta.y, 0);
        targetPosition = map.localPosition + targetDelta;
        targetPosition = ClampTargetPosition(targetPosition);
        map.localPosition = targetPosition;
        mapCamera.transform.localPosition = new Vector3(-map.localPosition.x, -map.localPosition.y, mapCamera.transform.localPosition.z);

        BroadcastCloseMapDialogMsg();
    }

    void FingerGestures_OnDragEnd(Vector2 fingerPos, Vector2 fgDragDelta)
    {
        if (HitInUILayer(fingerPos))
        {
            return;
        }
        // Inertia: the smoothed delta sets direction and speed of a further push that LateUpdate
        // then eases toward.
        Vector2 smoothDragDelta = cacheSmoothDelta;

        // The next drag's mean starts over, since index 0 gives the old average zero weight.
        cacheDeltaIndex = 0;

        smoothDragDelta.x *= scaleX;
        smoothDragDelta.y *= scaleY;
        // A smoothed 10 px at scale 0.667 is 6.67 units; over a 0.016 s frame that is about 417
        // units/s, adding about 41.7 units to the target.
        float speed = Mathf.Sqrt(smoothDragDelta.sqrMagnitude) / Time.deltaTime;

        targetPosition = targetPosition + new Vector3(smoothDragDelta.normalized.x, smoothDragDelta.normalized.y, 0) * speed * dragMoveSpeedRate;
        targetPosition = ClampTargetPosition(targetPosition);
    }

    bool HitInUILayer(Vector2 fingerPos)
    {
        // Casts a 2D ray from the finger's point on the UI camera; any collider hit counts as
        // touching UI, and the gesture is ignored.
        Ray ray = uiCamera.ScreenPointToRay(fingerPos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
        if (hit.collider != null)
            return true;
        return false;
    }
    #endregion

    public bool IsMovingToFocus
    {
        get
        {
            return isTweeningOrthographicSize || isTweeningPosition;
        }
    }
    Vector3 FindBuidingPosition(string posId)
    {
        // The marker must exist as MapBuildingPosMgr/posId under this object, since Transform.Find
        // returns null otherwise; its position is converted to this object's local space and
        // negated to give the centring offset.
        var cfg = transform.Find("MapBuildingPosMgr/" + posId);
        Vector3 pos = transform.InverseTransformPoint(cfg.position);
        Vector3 pos2 = -pos;
        return pos2;
    }
    public void FocusMissionBuilding(string posId, float tgtOrthographicSize = -1)
    {
        // Stored for FocusIfNeed together with the zoom in use before focusing.
        SGData.Put("FocusBuilding", posId, SGData.DataScope.Game);
        SGData.Put("orthographicSize", orthographicSize, SGData.DataScope.Game);

        // The default target is the current size / 1.8, e.g. 1.0 gives 0.556, which the floor
        // below raises to 0.6.
        if (tgtOrthographicSize < 0)
            tgtOrthographicSize = orthographicSize / 1.8f;
        if (tgtOrthographicSize < ultimateMinOrthographicSize)
            tgtOrthographicSize = ultimateMinOrthographicSize;

        Vector3 cpos = FindBuidingPosition(posId);
        // Once the tweens end, LateUpdate springs a size below minOrthographicSize back up, e.g.
        // 0.6 returns to 0.75.
        pinchEnd = true;

        StopCoroutine("TweenOrthographicSize");
        StartCoroutine("TweenOrthographicSize", UIDataUtils.Hash("easeType", tempEaseType, "to", tgtOrthographicSize, "time", tempTweenSizeTime));
        StopCoroutine("TweenPosition");
        // The building offset is not clamped here; LateUpdate clamps it as the map eases toward
        // it.
        StartCoroutine("TweenPosition", UIDataUtils.Hash("to", cpos, "time", tempTweenPosTime));
    }

    IEnumerator TweenOrthographicSize(Hashtable table)
    {
        // Expects "to" and "time" as floats; "from" (a float, which also snaps the camera) and
        // "easeType" are optional.
        isTweeningOrthographicSize = true;
        float from = orthographicSize;
        if (table.ContainsKey("from"))
        {
            from = (float)table["from"];
            orthographicSize = from;
            if (mapCamera != null)
                mapCamera.orthographicSize = from;
        }
        EasingCurvesUtil.EaseType easeType = EasingCurvesUtil.EaseType.Linear;
        if (table.ContainsKey("easeType"))
        {
            easeType = (EasingCurvesUtil.EaseType)table["easeType"];
        }
        float to = (float)table["to"];
        float time = (float)table["time"];
        float durTime = 0;
        while (durTime < time)
        {
            // Only the target size is eased here; the camera follows it in LateUpdate.
            float deltaPercent = Mathf.Clamp(durTime / time, 0, 1f);
            orthographicSize = EasingCurvesUtil.Easing(from, to, deltaPercent, easeType);
			yield return null;
            durTime += Time.deltaTime;
        }
        isTweeningOrthographicSize = false;
    }


    IEnumerator TweenPosition(Hashtable table)
    {
        isTweeningPosition = true;
        // Linearly moves targetPosition from its current value, or "from" if given, to "to" over
        // "time" seconds.
        Vector3 from = targetPosition;
        if (table.ContainsKey("from"))
        {
            from = (Vector3)table["from"];
            targetPosition = from;
        }
        Vector3 to = (Vector3)table["to"];
        float time = (float)table["time"];

        float durTime = 0;
        while (durTime < time)
        {
            float deltaPercent = Mathf.Clamp(durTime / time, 0, 1);
            targetPosition = Vector3.Lerp(from, to, deltaPercent);
			yield return null;
            durTime += Time.deltaTime;
        }

        isTweeningPosition = false;
    }

    Vector3 ClampTargetPosition(Vector3 targetPosition)
    {
        // With a 4096 map and a 1280 wide view, x stays within [640 - 2048, 2048 - 640] = [-1408,
        // 1408], keeping the view inside the map.
        targetPosition.z = 0;
        targetPosition.x = Mathf.Clamp(targetPosition.x, halfViewWidth - halfMapWidth, -halfViewWidth + halfMapWidth);
        targetPosition.y = Mathf.Clamp(targetPosition.y, halfViewHeight - halfMapHeight, -halfViewHeight + halfMapHeight);

        return targetPosition;
    }

    public Vector3 ChangePosFromMapToUI(Vector3 pos)
    {
        // Converts a world point seen by the map camera into the UI camera's world space via
        // screen coordinates, keeping the depth from the map camera.
        Vector3 screenPos = mapCamera.WorldToScreenPoint(pos);
        Vector3 retPos = uiCamera.ScreenToWorldPoint(screenPos);

        return retPos;
    }

    public void OnTapBackground()
    {
        BroadcastCloseMapDialogMsg();
    }

    void BroadcastCloseMapDialogMsg()
    {
        // Tells listeners to close map dialogs with UIMapCloseDialogPlayAni.Need.
        Messenger<UIMapCloseDialogPlayAni>.Broadcast("CloseMapDialogMsg", UIMapCloseDialogPlayAni.Need);
    }

    void StopAllTweenCoroutine()
    {
        StopCoroutine("TweenOrthographicSize");
        StopCoroutine("TweenPosition");
        isTweeningPosition = false;
        isTweeningOrthographicSize = false;
    }

    // for debug tween
    public EasingCurvesUtil.EaseType tempEaseType;
    /// <summary>
    /// tempEaseType, tempTweenSizeTime and tempTweenPosTime drive FocusMissionBuilding;
    /// tempTweenSizeWaitTime, tempEaseType2 and tempTweenSizeTime2 drive the zoom-out in
    /// FocusIfNeed.
    /// </summary>
    public float tempTweenSizeTime = 0.75f;
    public float tempTweenPosTime = 0.5f;
    public float tempTweenSizeWaitTime = 1;
    public EasingCurvesUtil.EaseType tempEaseType2;
    public float tempTweenSizeTime2 = 1.2f;
}
