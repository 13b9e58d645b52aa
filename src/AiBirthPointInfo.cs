/*
 * Decides where an AI plane spawns. It asks BirthPointMgr for a configured birth point beyond a
 * distance from a base position, then pushes that point out by a random radius between minR and
 * maxR.
 */
using UnityEngine;

public class AiBirthPointInfo {

    public float minDis;
    public float minR;
    public float maxR;
    public bool useSec;
    public bool randomY;

    public AiBirthPointInfo()
    {
    }

    public Vector3 GetPoint(Vector3 basePoint, float distance, int idxInWave)
    {
        return this.__GetPoint(basePoint, distance, idxInWave);
    }

    /// <summary>
    /// Uses minDis as the distance when the caller gives none.
    /// </summary>
    public Vector3 GetPoint(Vector3 basePoint, int idxInWave)
    {
        return this.__GetPoint(basePoint, this.minDis, idxInWave);
    }

    Vector3 __GetPoint(Vector3 basePoint, float distance, int idxInWave)
    {
        Vector3 point = Vector3.zero;
        // With useSec on, every third plane after the first (indices 3, 6, 9) takes the
        // second-nearest point past the distance, which spreads a wave over two points; index 0
        // always takes the nearest.
        if (useSec && idxInWave % 3 == 0 && idxInWave > 0)
        {
            point = DataMgrSingleton<BirthPointMgr>.Inst.GetSecondClosetPostion(basePoint, distance);
        }
        else
        {
            point = DataMgrSingleton<BirthPointMgr>.Inst.GetClosetPostion(basePoint, distance);
        }

        float r = Random.Range(this.minR, this.maxR);
        if(this.randomY)
        {
            Vector3 v3 = Random.insideUnitSphere;
            // Normalizing drops the sample's length, so the offset is exactly r long in a random
            // 3D direction, height included.
            v3 = v3.normalized * r;
            point += new Vector3(v3.x, v3.y, v3.z);
        }
        else
        {
            Vector2 v2 = Random.insideUnitCircle;
            v2 = v2.normalized * r;
            point += new Vector3(v2.x, 0, v2.y);
        }
        return point;
    }

    public override string ToString()
    {
        return string.Format("[AiBirthPointInfo: minDis={0}, minR={1}, maxR={2}, useSec={3}, randomY={4}]", this.minDis, this.minR, this.maxR, this.useSec, this.randomY);
    }
}
