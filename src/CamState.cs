/*
 * Base for the camera states that CamStateMachine runs. MoveToDfmView is the shared step that
 * eases the temp camera behind and above the player's plane, facing its locked target.
 */
using UnityEngine;

// 相机状态: 缠斗(DFM)时临时相机在玩家飞机后上方, 看向锁定的目标
public abstract class CamState
{
	/// <summary>
	/// Offset in the player's local space: 8 up and 40 behind.
	/// </summary>
	private static readonly Vector3 DfmOffset = new Vector3(0f, 8f, -40f);

	public virtual void Enter()
	{
	}

	public abstract void Execute();

	// 临时相机以 rate 的比例靠近缠斗机位; 玩家飞机没了就回到主相机
	protected static void MoveToDfmView(float rate)
	{
		GameObject player = MonoSingleton<GameInfo>.inst.Player;
		if (player == null)
		{
			// Losing the player hands control to CamToNormalState.
			MonoSingleton<CamStateMachine>.inst.ChangeState(CamToNormalState.GetInstacne());
			return;
		}
		Transform cam = MonoSingleton<CameraManager>.inst.tempCamera.transform;
		Transform playerTrans = player.transform;
		Transform target = player.GetComponent<PlayerPlaneAction>().LockedTarget;
		// With no locked target, the camera looks at a point 100 units ahead of the plane.
		Vector3 lookAt = target != null ? target.position : playerTrans.TransformPoint(0f, 0f, 100f);
		cam.position = Vector3.Lerp(cam.position, playerTrans.TransformPoint(DfmOffset), rate);
		cam.rotation = Quaternion.Slerp(cam.rotation, Quaternion.LookRotation(lookAt - cam.position, playerTrans.up), rate);
	}
}

// 每种相机状态只有一个实例
public abstract class CamState<T> : CamState where T : CamState<T>, new()
{
	private static T _instance;

	/// <summary>
	/// One shared instance per state type, made on the first request.
	/// </summary>
	public static T GetInstacne()
	{
		if (_instance == null)
		{
			_instance = new T();
		}
		return _instance;
	}
}
