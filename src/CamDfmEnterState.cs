/*
 * Enter puts the temp camera on the main camera's pose and shows it; Execute then closes 5 ×
 * deltaTime of the gap to the DFM view on each frame.
 */
using UnityEngine;

// 进入缠斗: 临时相机从主相机机位移向缠斗机位
public class CamDfmEnterState : CamState<CamDfmEnterState>
{
	public override void Enter()
	{
		CameraManager cameraManager = MonoSingleton<CameraManager>.inst;
		Transform main = cameraManager.mainCamera.transform;
		cameraManager.tempCamera.transform.position = main.position;
		cameraManager.tempCamera.transform.rotation = main.rotation;
		cameraManager.Show(cameraManager.tempCamera);
	}

	public override void Execute()
	{
		MoveToDfmView(5f * Time.deltaTime);
	}
}
