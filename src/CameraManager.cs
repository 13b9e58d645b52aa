/*
 * Owns the battle cameras. Awake builds the main and movie cameras under this rig and a free temp
 * camera, and Show keeps one of the three enabled. LateUpdate moves the rig onto the followed
 * transform, so the main camera rides with the player at its local offset. The movie camera
 * remembers the camera in use before it so that it can be restored.
 */
using UnityEngine;

// 战场相机: 主相机跟随玩家飞机的 CameraOffset, 缠斗(DFM)时用临时相机, 动画时用电影相机
public class CameraManager : MonoSingleton<CameraManager>
{
	/// <summary>
	/// These are read only when a camera is made, so changes after Awake reach no existing camera.
	/// </summary>
	public static float farClipPlane = 20000f;
	public static float nearClipPlane = 1f;
	public static float normalFieldView = 60f;

	public Camera mainCamera;
	public Camera tempCamera;
	public Camera movieCamera;
	public Camera HUDCamera;
	public Camera currentCamera;
	private Camera cameraBeforeMovie;
	private Transform followTarget;

	public Camera CurrentCamera
	{
		get { return currentCamera; }
	}

	private void Awake()
	{
		mainCamera = NewCamera("MainCamera", transform);
		mainCamera.tag = "MainCamera";
		mainCamera.transform.localPosition = new Vector3(0f, 4f, -22f);
		mainCamera.gameObject.AddComponent<ZoomCameraCombine>();
		tempCamera = NewCamera("TempCamera", null);
		movieCamera = NewCamera("MovieCamera", transform);
		Show(mainCamera);
	}

	private Camera NewCamera(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		Camera cam = go.AddComponent<Camera>();
		cam.cullingMask = ~(1 << LayerMask.NameToLayer("GUI"));
		cam.farClipPlane = farClipPlane;
		cam.nearClipPlane = nearClipPlane;
		cam.fieldOfView = normalFieldView;
		return cam;
	}

	// 同一时刻只有一个战场相机在画
	public void Show(Camera cam)
	{
		// Any other camera, null included, leaves all three disabled.
		mainCamera.enabled = cam == mainCamera;
		tempCamera.enabled = cam == tempCamera;
		movieCamera.enabled = cam == movieCamera;
		currentCamera = cam;
	}

	public void ShowMovieCamera(bool hideHUD)
	{
		cameraBeforeMovie = currentCamera;
		Show(movieCamera);
		if (hideHUD && HUDCamera != null)
		{
			HUDCamera.enabled = false;
		}
	}

	public void UnShowMovieCamera(bool showHUD)
	{
		Show(cameraBeforeMovie);
		if (showHUD && HUDCamera != null)
		{
			HUDCamera.enabled = true;
		}
	}

	public void FollowPlayer(Transform player)
	{
		// Find returns null when the path is missing, and the rig then stays where it is.
		followTarget = player.Find("CameraOffset/CameraAero");
	}

	private void LateUpdate()
	{
		if (followTarget != null)
		{
			transform.position = followTarget.position;
			transform.rotation = followTarget.rotation;
		}
	}

	public override void Release()
	{
	}
}
