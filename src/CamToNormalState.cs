/*
 * Eases the temp camera back onto the main camera. Enter records the temp camera's offset and
 * rotation relative to the main camera, and Execute shrinks both toward zero while following the
 * main camera.
 */
using UnityEngine;

// 退出缠斗: 临时相机相对主相机的偏差逐帧收拢, 收拢后切回主相机
public class CamToNormalState : CamState<CamToNormalState>
{
	private Vector3 offset;
	private Quaternion turn;

	public override void Enter()
	{
		CameraManager cameraManager = MonoSingleton<CameraManager>.inst;
		Transform cam = cameraManager.tempCamera.transform;
		Transform main = cameraManager.mainCamera.transform;
		offset = cam.position - main.position;
		turn = Quaternion.Inverse(main.rotation) * cam.rotation;
	}

	public override void Execute()
	{
		CameraManager cameraManager = MonoSingleton<CameraManager>.inst;
		Transform cam = cameraManager.tempCamera.transform;
		Transform main = cameraManager.mainCamera.transform;
		float rate = Mathf.Clamp01(5f * Time.deltaTime);
		offset = Vector3.Lerp(offset, Vector3.zero, rate);
		turn = Quaternion.Slerp(turn, Quaternion.identity, rate);
		cam.position = main.position + offset;
		cam.rotation = main.rotation * turn;
		// At 60 fps an offset of 40 falls under 1 in about 43 frames; the main camera is then
		// shown and the machine stops.
		if (offset.magnitude < 1f || MonoSingleton<GameInfo>.inst.Player == null)
		{
			cameraManager.Show(cameraManager.mainCamera);
			MonoSingleton<CamStateMachine>.inst.ChangeState(null);
		}
	}
}
