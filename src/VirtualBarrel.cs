/*
 * Turns a barrel transform toward a world point at a capped angular speed. AimAtTargetPos returns
 * the IsInView result, not whether the barrel has finished turning.
 */
using UnityEngine;

public class VirtualBarrel : MonoBehaviour {

    private const bool LIMIT_VIEW = false;

    public Transform barrelTrans;
    public Transform muzzleTrans;

    public Vector2[] eulerX;
    public Vector2[] eulerY;
    public Vector2[] eulerZ;

    private Transform trans;
    private Transform parentTrans;
    private Transform tempTrans;

    private float rotateSpeed = 90f;

    private void Awake() {
        trans = transform;
        parentTrans = trans.parent;

        // Creates a sibling helper object at this transform's starting position and rotation. It
        // serves as the reference point for the zero-offset check in AimAtTargetPos.
        GameObject tempObj = new GameObject("tempObj");
        tempTrans = tempObj.transform;

        tempTrans.parent = parentTrans;
        tempTrans.position = trans.position;
        tempTrans.rotation = trans.rotation;
    }

    public bool IsInView(Vector3 targetPos) {
        return true;
    }

    public bool AimAtTargetPos(Vector3 targetPos) {
        bool inView = false;

        if (this.IsInView(targetPos)) {
            Vector3 tPos = targetPos - tempTrans.position;
            if (tPos != Vector3.zero) {
                Quaternion rot = Quaternion.LookRotation(targetPos - barrelTrans.position, Vector3.up);
                // RotateTowards caps the turn at rotateSpeed degrees per second. At 90 and a 0.02
                // s frame, the barrel turns at most 1.8 degrees, so a large swing takes many
                // frames.
                Quaternion targetRot = Quaternion.RotateTowards(barrelTrans.rotation, rot, Time.deltaTime * rotateSpeed);
                barrelTrans.rotation = targetRot;
            }
            inView = true;
        }
        else {
            inView = false;
        }

        return inView;
    }
}
