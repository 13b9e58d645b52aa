/*
 * Holds one player spawn entry filled by BirthPointMgr.LoadPlayer: a centre point, a radius range
 * and a fixed facing.
 */
using UnityEngine;

public class PlayerBirthPointInfo {

    public Vector3 point;
    public float minR;
    public float maxR;
    public Quaternion rotation = Quaternion.identity;

    public PlayerBirthPointInfo()
    {
    }

    public Vector3 GetRandomPoint()
    {
        // The point lands r away on the XZ plane at the centre's height; minR 10 and maxR 20 give
        // a spot 10 to 20 units out.
        float r = Random.Range(this.minR, this.maxR);
        Vector2 v2 = Random.insideUnitCircle;
        v2 = v2.normalized * r;
        return this.point + new Vector3(v2.x, 0, v2.y);
    }

    public Quaternion GetRotation()
    {
        return this.rotation;
    }

    public override string ToString()
    {
        return string.Format("[PlayerBirthPointInfo: minR={0}, maxR={1}, rotation={2}]", this.minR, this.maxR, this.rotation.eulerAngles);
    }
}
