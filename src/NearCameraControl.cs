/*
 * On every LateUpdate, this camera copies the far camera's enabled state and field of view and
 * renders at one depth above it.
 */
using UnityEngine;

public class NearCameraControl : MonoBehaviour
{
    public Camera farCamera;

    void Start()
    {

    }

    void LateUpdate()
    {
        camera.enabled = farCamera.enabled;
        camera.fieldOfView = farCamera.fieldOfView;
        camera.depth = farCamera.depth + 1;
    }
}
