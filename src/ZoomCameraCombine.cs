/*
 * Places the camera relative to its starting local position using right, up and forward offsets,
 * which are applied on every LateUpdate. Callers drive these offsets through the set methods,
 * mostly with Mathf.SmoothDamp. StartOfZoomCameraCombine must run first: it sets the forward
 * limits from plane size and acceleration and supplies the playerControl that setZoomCameraRight
 * reads. setZoomCameraRight follows the target's recent movement to choose a smoothing time.
 */
using UnityEngine;

public class ZoomCameraCombine : MonoBehaviour
{
    public float zoomForward;
    public float zoomForwardMin = -6.0f;
    public float zoomForwardMax = 1.8f;
    public float zoomUp;
    public float zoomUpMin = -40;
    public float zoomUpMax = 20;
    /// <summary>
    /// These are the SmoothDamp velocities, with y used for the up offset and z for the forward
    /// offset.
    /// </summary>
    public Vector3 cameraZoomVelocity = Vector3.zero;
    //初始化localposition
    public Vector3 defaultLocalPosition;

    public float currentZoomForward, currentZoomUp, currentZoomRight;
    
    private Transform thisTransform;
    private PlayerControl5 playerControl;

    /// <summary>
    /// lastRV is the right-offset SmoothDamp velocity, startR is the target where the current push
    /// began, lastR is the previous call's target, and accTime is how long the push has lasted.
    /// </summary>
    private float lastRV = 0;
    private float startR = 0;
    private float lastR = 0;
    private float accTime = 0;

    
    void Awake()
    {
        thisTransform = transform;
        defaultLocalPosition = thisTransform.localPosition;
        currentZoomUp = zoomUp;
        currentZoomForward = zoomForward;
        GetComponent<Camera>().farClipPlane = CameraManager.farClipPlane;
        GetComponent<Camera>().nearClipPlane = CameraManager.nearClipPlane;
    }

    void LateUpdate()
    {
        Vector3 result = defaultLocalPosition + new Vector3(currentZoomRight, currentZoomUp, currentZoomForward);
        // If any component is NaN, the previous position is kept.
        if (!float.IsNaN(result.x) && !float.IsNaN(result.y) && !float.IsNaN(result.z))
            thisTransform.localPosition = result;
    }
    
    /// <summary>
	/// 战斗准备阶段执行
	/// </summary>
	/// <param name="executeOrder"></param>
	public void StartOfZoomCameraCombine(ExecuteOrder executeOrder)
	{
        string planeName = executeOrder.playerPlaneAction.PlaneName;
        //NearClipPlaneFix
		Vector3 planeSize = DataMgrSingleton<PlaneSizeMgr>.Inst.GetSize(planeName);
        // Longer planes move the minimum further back. For example, a length of 26.2 gives -7.5 -
        // 1.0 = -8.5.
        zoomForwardMin = -7.5f - (planeSize.z - 16.2f) * 0.1f;

        float acceleration = executeOrder.playerPlaneAction.unitProperty.acceleration;
        float a = 1.4f;
        // An acceleration of 1 gives 1.4 and an acceleration of 1.67 gives 2.0. The result is then
        // clamped to the 1.4 to 2.0 range.
        zoomForwardMax = a + 0.6f * (acceleration - 1f) / 0.67f;
        zoomForwardMax = Mathf.Clamp(zoomForwardMax, 1.4f, 2.0f);
        
        playerControl = executeOrder.playerControl;
    }

    /// <param name="mainPro">主控权重</param>
    /// <param name="changePro">改变临界</param>
    public void setZoomCameraRight(float targetZoomRight, float zoomRightMax, float timeMin, float timeMax, float mainPro, float changePro, EasingCurvesUtil.EaseType timeEaseType)
    {
        //执行
        float currentZoomRight = this.currentZoomRight;
        if (currentZoomRight != targetZoomRight)
        {
            float diffZoomRight = targetZoomRight - currentZoomRight; //差值
            // When the remaining gap points against the current velocity, or the velocity is zero,
            // the push tracking restarts from the last target.
            if (diffZoomRight * lastRV <= 0)
            {
                //clear
                lastRV = 0;
                startR = lastR;
                accTime = 0;
            }
            float fixedDeltaTime = Time.smoothDeltaTime;
            float changeR = targetZoomRight - lastR;
            // The threshold scales with frame time × 30. At 30 fps it equals the distance pushed
            // so far × changePro.
            if (Mathf.Abs(changeR) >= Mathf.Abs((lastR - startR))*changePro*(fixedDeltaTime)*30)
            {
                //主动改变时
                if (changeR * (lastR-startR) > 0 && Mathf.Abs(changeR) >= zoomRightMax * changePro * (fixedDeltaTime) * 30)
                {
                    //且接近极大值
                    accTime += fixedDeltaTime;
                }
                else
                {
                    startR = lastR;
                    accTime = 0;
                }
            }
            else
            {
                //被带着跑时
                accTime += fixedDeltaTime;
            }
            
            // lastRateR is the gap as a fraction of zoomRightMax, and startRate is the push
            // duration as a fraction of timeMax. Both are capped at 1.
            float lastRateR = Mathf.Abs(diffZoomRight) / zoomRightMax;
            lastRateR = lastRateR > 1 ? 1 : lastRateR;
            float startRate = accTime / timeMax;
            startRate = startRate > 1 ? 1 : startRate;
            // Each rate is turned into a time with the same easing between timeMax and timeMin.
            float lastTime = EasingCurvesUtil.Easing(timeMax, timeMin, lastRateR, timeEaseType);
            float startTime = EasingCurvesUtil.Easing(timeMax, timeMin, startRate, timeEaseType);
            float smoothTime = 0;
            // The time from the larger rate gets weight mainPro. For example, with mainPro 0.7,
            // lastTime 0.2 and startTime 0.5, where lastRateR is the larger rate, the result is
            // 0.7·0.2 + 0.3·0.5 = 0.29.
            if (lastRateR >= startRate)
            {
                smoothTime = mainPro * lastTime + (1 - mainPro) * startTime;
            }
            else
            {
                smoothTime = mainPro * startTime + (1 - mainPro) * lastTime;
            }
            //此时有侧滚即将恢复，需要保证摄像机正常恢复到原始位置
            if (playerControl.AerobaticType == AerobaticType.FlipFlop && playerControl.AerobaticLastStep)
            {
                // On the last step of a FlipFlop aerobatic move, the slowest time is forced.
                smoothTime = timeMax;
            }
            currentZoomRight = Mathf.SmoothDamp(currentZoomRight, targetZoomRight, ref lastRV, smoothTime);
        }
        this.currentZoomRight = currentZoomRight;
        // lastR stores the target, not the smoothed position, for use in the next call's
        // comparisons.
        lastR = targetZoomRight;
    }

    public void setZoomCameraUp(float targetZoomUp, float needTime)
    {
        // Only the up offset is clamped, to the range zoomUpMin to zoomUpMax.
        targetZoomUp = Mathf.Clamp(targetZoomUp, zoomUpMin, zoomUpMax);
        currentZoomUp = Mathf.SmoothDamp(currentZoomUp, targetZoomUp, ref cameraZoomVelocity.y, needTime);
    }

    public void setZoomCameraUpQuick(float targetZoomUp)
    {
        currentZoomUp = targetZoomUp;
    }

    public void SetZoomCameraForward(float targetZoomForward, float needTime)
    {

        currentZoomForward = Mathf.SmoothDamp(currentZoomForward, targetZoomForward, ref cameraZoomVelocity.z, needTime);

    }

    public void setCameraFowwardPosition(float needTime)
    {
        // Smoothing stops once the offset is within 0.1 of zero, and the z velocity keeps its last
        // value.
        if (Mathf.Abs(currentZoomForward) > 0.1f)
        {
            currentZoomForward = Mathf.SmoothDamp(currentZoomForward, 0, ref cameraZoomVelocity.z, needTime);
        }
    }

    public void resetZoomCameraRight()
    {
        // Snaps the right offset back to zero at once.
        currentZoomRight = 0;
        cameraZoomVelocity.x = 0;
    }
}
