/*
 * Player info extended with spawn health, pose and which of the three planes is active.
 */
using UnityEngine;

[System.Serializable]
public class RpcCreatePlayerPlanePack : RpcPlayerInfoPack {

    public float OriginalHP;
    public float HP;
    public Vector3 position;
    public Quaternion rotation;
    public int activePlaneIdx;
    public RpcCreatePlayerPlanePack() : base() { }
    public RpcCreatePlayerPlanePack(string str) : base(str) { }
    /// <summary>
    /// Indices 0, 1 and 2 select plane1, plane2 and plane3; any other value logs an error and falls
    /// back to plane1.
    /// </summary>
    public string GetActivePlane()
    {
        if (activePlaneIdx == 0) {
            return this.plane1;
        } else if (activePlaneIdx == 1) {
            return this.plane2;
        } else if (activePlaneIdx == 2) {
            return this.plane3;
        } else {
            MyDebug.Debug.LogError("invalid activePlaneIdx >>>" + activePlaneIdx);
            return this.plane1;
        }
    }
}
