/*
 * Rolls this object about its local x axis against the root PlayerControl5's sideways
 * acceleration, smoothed over time, mirrored between left and right instances.
 */
using UnityEngine;

public class CeyiRotate : MonoBehaviour
{
    public bool isLeft = true;

    private Transform myTransform;

    private float roateX;

    private PlayerControl5 playerControl;

    private Vector3 angleVelocity = Vector3.zero;

    void Start()
    {
        myTransform = transform;
        Transform root = myTransform.root;
        playerControl = root.GetComponent<PlayerControl5>();
    }

    private void Update()
    {
        // Only updates at exact normal speed, so a paused or slowed game freezes the angle.
        if (Time.timeScale == 1)
        {
            setCeiyiRotate();
        }
    }

    public void setCeiyiRotate()
    {
        Vector3 currentAcceleration = playerControl.currentAcceleration;
        float temp = 0;
        // Example: an acceleration x of 0.5 gives a target of -30 degrees, so the left object
        // turns to -30 and the right one to +30.
        temp = (-currentAcceleration.x) * 60;
        // angleVelocity.x holds SmoothDampAngle's running velocity between frames, and 0.5 is the
        // smoothing time in seconds.
        roateX = Mathf.SmoothDampAngle(roateX, temp, ref angleVelocity.x, 0.5f);
        if (isLeft)
        {
            myTransform.localRotation = Quaternion.Euler(roateX, 0, 0);
        }
        else
        {
            myTransform.localRotation = Quaternion.Euler(-roateX, 0, 0);
        }
    }
}
