/*
 * Turns this object every frame to face CameraManager's current camera, caching its own transform
 * in Awake and skipping frames without a camera.
 */
using UnityEngine;

public class LensFlareControl : MonoBehaviour 
{
    private Transform myTransform;
    private void Awake()
    {
        myTransform = transform;
    }

    private void Update()
    {
        if (MonoSingleton<CameraManager>.inst.CurrentCamera != null)
        {
            myTransform.LookAt(MonoSingleton<CameraManager>.inst.CurrentCamera.transform);
        }
    }
}
