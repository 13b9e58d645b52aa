/*
 * Picks where to show a tutorial bubble next to a building. Of four local anchor points, it takes
 * the one nearest the map camera and returns that point in UI coordinates, with its direction.
 */
using UnityEngine;

public class UIMapBuilding_Basic : MonoBehaviour
{
    /// <summary>
    /// 新手气泡引导 在Box四个边框的中点位置
    /// </summary>
    public Vector3 dialogLocalPos_top = Vector3.zero;
    public Vector3 dialogLocalPos_bottom = Vector3.zero;
    public Vector3 dialogLocalPos_left = Vector3.zero;
    public Vector3 dialogLocalPos_right = Vector3.zero;

    /// <summary>
    /// The comparison is strict, so on a tie the earlier entry in top, bottom, left, right order
    /// wins. If all four anchors stay at zero, they all map to the building origin and Top is
    /// returned.
    /// </summary>
    protected Vector3 FindPopDialogPos(out PopMsgDialogDirection popDirection)
    {
        //在四个位置中， 挑选一个离地图相机最近的
        Vector3[] arr = new Vector3[] { dialogLocalPos_top, dialogLocalPos_bottom, dialogLocalPos_left, dialogLocalPos_right };
        PopMsgDialogDirection[] dirArr = new PopMsgDialogDirection[] { PopMsgDialogDirection.Top, PopMsgDialogDirection.Bottom, PopMsgDialogDirection.Left, PopMsgDialogDirection.Right };
        PopMsgDialogDirection retPopDir = PopMsgDialogDirection.Top;

        Vector3 retPos = this.transform.position;
        float minSqrDis = float.MaxValue;
        Vector3 camPosition = MapController.Inst.mapCamera.transform.position;
        for (int i = 0; i < arr.Length; ++i)
        {
            // TransformPoint turns the local anchor into a world point that follows the building's
            // position, rotation and scale.
            Vector3 posTarget = this.transform.TransformPoint(arr[i]);

            // Squared distance ranks points the same as true distance without taking a square
            // root.
            float sqrdis = (camPosition - posTarget).sqrMagnitude;
            if (sqrdis < minSqrDis)
            {
                minSqrDis = sqrdis;
                retPopDir = dirArr[i];
                retPos = posTarget;
            }
        }
        Vector3 posLocal = MapController.Inst.ChangePosFromMapToUI(retPos);
        popDirection = retPopDir;
        return posLocal;
    }

}
