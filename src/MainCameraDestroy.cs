using UnityEngine;

public class MainCameraDestroy : MonoBehaviour
{
    private bool gameQuit = false;
    void Awake()
    {
        camera.farClipPlane = CameraManager.farClipPlane;
    }

    void OnDestroy()
    {
        if (gameQuit || Application.isLoadingLevel)
        {
            return;
        }
#if UNITY_EDITOR
		if(MainGameFlow.Instance != null)
		{
			Debug.LogError("Destroy main camera!!!");
		}
#endif
        return;
    }
    void OnApplicationQuit()
    {
        gameQuit = true;
    }
}
