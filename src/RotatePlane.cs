/*
 * Spins its object about its local Y axis at rotateSpeed degrees per second, but only while the
 * camera reports a close-up.
 */
using UnityEngine;

public class RotatePlane : MonoBehaviour
{
    static Vector3 angles;
    public float rotateSpeed = -30;

    Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }

    void OnEnable()
    {

    }
    void OnDisable()
    {

    }

    public void Update()
    {
        if (MonoSingleton<CameraCloseUp>.inst.IsCloseUp)
            myTransform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
    }
}
