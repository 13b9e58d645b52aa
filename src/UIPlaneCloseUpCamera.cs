/*
 * Turns the focused aircraft about its Y axis in the hangar close-up view. In auto mode it spins
 * steadily; otherwise the player drags it and it coasts to a stop. Drag gestures arrive through
 * the event subscribed while enabled and set the drag flag and spin speed; Update applies the auto
 * spin or the decaying inertia each frame. Rotation only happens in close-up with a focus plane
 * set.
 */
using UnityEngine;

public class UIPlaneCloseUpCamera : MonoBehaviour
{
    public float speedFactor = 1f;
    public float inertiaT = 0.3f;
    public float inertiaSpeed = 10f;
    public float autoRotateSpeed = 30f;
    private GameObject focusPlane;
    private bool isDraging = false;
    private float rotateSpeed = 0f; // 飞机自身的转动速度

    public static UIPlaneCloseUpCamera _inst = null;
    public static UIPlaneCloseUpCamera Inst
    {
        get
        {
            return _inst;
        }
    }

    public void SetFocusPlane(GameObject planeObj)
    {
        this.focusPlane = planeObj;
    }

    private void Awake()
    {
        _inst = this;
    }

    private void OnDestroy()
    {
        _inst = null;
    }

    private void OnEnable()
    {
        ExtFingerGestures.OnDragEvt += this.OnFingerDrag;
        Messenger.AddListener("HangarSwitchRotateMode", this.OnHangarSwitchRotateMode);
    }

    private void OnDisable()
    {
        ExtFingerGestures.OnDragEvt -= this.OnFingerDrag;
        Messenger.RemoveListener("HangarSwitchRotateMode", this.OnHangarSwitchRotateMode);
    }

    private void Update()
    {
        if (Han.AutoRotate)
        {
            if (CameraCloseUp.inst.IsCloseUp)
            {
                if (this.focusPlane != null)
                {
                    focusPlane.transform.Rotate(0f, this.autoRotateSpeed * Time.deltaTime, 0f);
                }
            }
        }
        else
        {
            if (!this.isDraging)
            {
                if (Mathf.Abs(this.rotateSpeed) > 0.1f)
                {
                    if (CameraCloseUp.inst.IsCloseUp)
                    {
                        if (this.focusPlane != null)
                        {
                            // Lerp with factor 0.3 keeps 70% of the speed each frame (20 → 14 →
                            // 9.8) until it reaches 0.1 or less, so the decay is per frame rather
                            // than per second.
                            this.rotateSpeed = Mathf.Lerp(this.rotateSpeed, 0f, this.inertiaT);
                            this.focusPlane.transform.Rotate(0f, this.rotateSpeed * Time.deltaTime * this.inertiaSpeed, 0f);
                        }
                    }
                }
            }
        }
    }

    private void OnFingerDrag(DragGesture gesture)
    {
        if (Han.AutoRotate)
        {
            return;
        }

        Vector3 point = UICamera.mainCamera.ScreenToWorldPoint(gesture.StartPosition);
        Collider2D[] hitCollider = Physics2D.OverlapPointAll(point, 256);
        // 不响应UI上的拖拽事件
        if (hitCollider.Length > 0)
        {
            return;
        }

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

    // FingerGestures 拖动事件处理
    private void FingerGestures_OnFingerDragBegin(int fingerIndex,
                            Vector2 fingerPos, Vector2 startPos)
    {
        this.isDraging = true;
    }

    private void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (CameraCloseUp.inst.IsCloseUp)
        {
            if (this.focusPlane != null)
            {
                // One full screen width of horizontal drag maps to 360°, negated in sign. For
                // example, a 54 px drag on a 1080 px screen gives -18°. This is applied at once as
                // this frame's turn and kept as the speed Update coasts on after release.
                this.rotateSpeed = -delta.x / (float)Screen.width * 360f;
                this.rotateSpeed *= this.speedFactor;
                focusPlane.transform.Rotate(0f, this.rotateSpeed, 0f);
            }
        }
    }

    private void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        this.isDraging = false;
    }

    private void OnHangarSwitchRotateMode()
    {
        if (Han.AutoRotate)
        {
            // Dividing by inertiaSpeed makes Update's rotateSpeed × inertiaSpeed equal
            // autoRotateSpeed (30 / 10 = 3, giving 30°/s). When auto mode is later turned off, the
            // plane therefore carries on at the auto rate and then decays.
            this.rotateSpeed = this.autoRotateSpeed / this.inertiaSpeed;
        }
    }
}
