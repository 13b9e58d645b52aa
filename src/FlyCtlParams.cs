/*
 * Holds the tuning values FlyControl reads each frame for model angles, camera offset and gravity
 * rotation smoothing. The default SX keys have slope 1 at both ends, which makes the curve the
 * straight line from 0 to 1.
 */
using UnityEngine;

public class FlyCtlParams
{
	//谨慎修改，可从 SX 直接曲线调整model旋转
	public AnimationCurve SX = new AnimationCurve(
		new Keyframe(0f, 0f,0,1f), 
		new Keyframe(1f, 1f,1,0)
	);
	/// <summary>
	/// Largest model pitch in degrees, reached at full vertical input.
	/// </summary>
	public float maxAngleX = 14;
    /// <summary>
    /// 镜头移动在X上的最大移动范围
    /// </summary>
	public float zoomCameraX = 2.9f;
    /// <summary>
    /// Scales the target-change thresholds in the smoothing run logic, together with deltaTime
    /// times 30.
    /// </summary>
    public float zoomCamereXContinusAccPro = 0.1f;


	/// <summary>
	/// Sets model yaw size and the SmoothDamp time range for pitch and yaw; the same timing goes to
	/// the camera.
	/// </summary>
	public float modelMaxRotateY = 3f;
	public float modelRotYTimeMin = 0.1f;
	public float modelRotYTimeMax = 0.11f;
	public float modelRotYTimeMainPro = 0.1f;
	public EasingCurvesUtil.EaseType modelRotYTimeEaseType = EasingCurvesUtil.EaseType.easeOutQuart;

	/// <summary>
	/// VProS sets the direct-step threshold, and the two times bound the SmoothDamp smoothing time.
	/// </summary>
	public float gravityMoveVProS = 0.06f;
	public float gravityMoveAccTimeMin = 0.06f;
	public float gravityMoveAccTimeMax = 0.2f;
	public EasingCurvesUtil.EaseType gravityMoveAccTimeEaseType = EasingCurvesUtil.EaseType.easeOutQuart;

	/// <summary>
	/// Horizontal progress times this value is capped at 1 to give the roll share.
	/// </summary>
	public float modelRotZMul = 1.1f;
	public float modelRotZVProS = 1f/30;
	public float modelRotZAccTimeMin = 0.06f;
	public float modelRotZAccTimeMax = 0.2f;
	public EasingCurvesUtil.EaseType modelRotZAccTimeEaseType = EasingCurvesUtil.EaseType.easeOutQuart;

	public EasingCurvesUtil.EaseType modelRotateValueZEaseType = EasingCurvesUtil.EaseType.easeOutQuart;
	
	public EasingCurvesUtil.EaseType speedControlUpEaseType = EasingCurvesUtil.EaseType.linear;
	public EasingCurvesUtil.EaseType speedControlUpRetEaseType = EasingCurvesUtil.EaseType.easeInSineX;
	public EasingCurvesUtil.EaseType speedControlDownEaseType = EasingCurvesUtil.EaseType.easeOutQuart;
	public float speedControlExceedTimePro = 0.25f;

}
