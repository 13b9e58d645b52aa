/*
 * Animates a ring of lock-on marker sprites converging on a point. StartMove takes a distance and
 * a duration and builds one master path ending at the first marker's original local position,
 * either as a curve or as a straight line depending on pathType. It copies that path rotated
 * evenly about Z for each other marker, snaps the markers to their path ends, then runs Move. Move
 * carries the markers along their paths while they shrink from double scale and fade in, then
 * flashes them red to white to red over 0.33 s. Larger distances give a smaller curve radius or a
 * shorter straight lead-in. Awake must run before StartMove, because it caches fixedPos and the
 * sprites.
 */
using UnityEngine;
using System.Collections;

public class LockRectMove : MonoBehaviour {
    public GameObject[] arrowObjs;
    public RadarPathType pathType;
    private UISprite[] sprites;

    private MovePath[] movePaths;
    private float moveTime;
    /// <summary>
    /// The implicit Vector2-to-Vector3 conversion leaves z at 0, so this is (1,1,0).
    /// </summary>
    private Vector3 orgScale = Vector2.one;
    /// <summary>
    /// Every path ends here, or at this point rotated for the markers after the first.
    /// </summary>
    private Vector3 fixedPos;
    /// <summary>
    /// Curve mode caps this at the 11 available angles and writes the cap back.
    /// </summary>
    public int pointCnt = 8;

    //球形参数
    private float distance = 0f;
    /// <summary>
    /// Distance maps linearly between these bounds onto the curve radius and the straight length,
    /// with larger distances giving smaller values.
    /// </summary>
    private static readonly float maxDis = 2500f;
    private static readonly float minDis = 100f;
    private static readonly float maxRadius = 70;
    private static readonly float minRadius = 20;
    private float curveRadius = 30;

    //线形参数
    private float straightLen = 100f;
    public float maxStraightLen = 300f;
    public float minStraightLen = 100f;


    void Awake() {
        if (arrowObjs.Length > 0) {
            // All paths derive from marker 0's position; the other markers' own starting positions
            // are not used.
            fixedPos = arrowObjs[0].transform.localPosition;
            sprites = new UISprite[arrowObjs.Length];
            for (int i = 0; i < sprites.Length; i++) {
                sprites[i] = arrowObjs[i].GetComponent<UISprite>();
            }
        }
    }

    //计算8个箭头点
    private void CalcPoints() {
        if (arrowObjs.Length < 1) {
            return;
        }

        movePaths = new MovePath[arrowObjs.Length];
        for (int i = 0; i < arrowObjs.Length; i++) {
            movePaths[i] = new MovePath();
        }

        GeneratePathPoints(fixedPos, out movePaths[0].pathPoints);
        // Rotation is about the local origin. For example, 4 markers are spaced 90° apart and
        // marker i is turned 90*i degrees.
        float startAngle = 360f / movePaths.Length;
        for (int i = 1; i < movePaths.Length; i++) {
            movePaths[i].pathPoints = CopyPath(movePaths[0].pathPoints, startAngle * i);
        }
    }

    //生成主箭头的运动轨迹
    private void GeneratePathPoints(Vector3 fixedPoint, out Vector3[] pathPoints) {
        if (pathType == RadarPathType.Curve) { //曲线运动
            GenerateCurvePathPoints(fixedPoint, out pathPoints);
        } else { //直线带曲线运动
            GenerateStraightCurvePathPoints(fixedPoint, out pathPoints);
        }
    }

    //生成曲线运动轨迹
    private void GenerateCurvePathPoints(Vector3 fixedPoint, out Vector3[] pathPoints) {
        // Samples the involute of a circle, x = r(cos t + t sin t) and y = r(sin t - t cos t), at
        // 30° steps; for example pointCnt 8 uses 30° to 240°.
        CalcCurveRadius();
        var angles = new float[] { 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330 };
        if (pointCnt > angles.Length) pointCnt = angles.Length;
        pathPoints = new Vector3[pointCnt];

        Vector3 addtive = Vector3.zero;
        bool inited = false;

        for (int i = 0; i < pointCnt; i++) {
            float rad = angles[i] * Mathf.Deg2Rad;
            float x = curveRadius * (Mathf.Cos(rad) + rad * Mathf.Sin(rad));
            float y = curveRadius * (Mathf.Sin(rad) - rad * Mathf.Cos(rad));
            Vector3 p = new Vector3(x, y, 0);
            if (!inited) {
                inited = true;
                // The first sample (30°) is subtracted from every point, so that sample lands
                // exactly on fixedPoint.
                addtive = p;
            }
            // Points are stored in reverse order, so the path runs outward-in and ends at
            // fixedPoint.
            pathPoints[pointCnt - i - 1] = fixedPoint + p - addtive;
        }
    }


    //生成直线运动轨迹
    private void GenerateStraightCurvePathPoints(Vector3 fixedPoint, out Vector3[] pathPoints) {
        CalcStraightLen();
        pathPoints = new Vector3[2];
        // Starts straightLen farther out along the direction from the local origin through
        // fixedPoint; if fixedPoint is zero, the normalised direction is zero and both points
        // coincide.
        pathPoints[0] = fixedPoint + fixedPoint.normalized * straightLen;
        pathPoints[1] = fixedPoint;
    }

    private void CalcStraightLen() {
        if (distance > maxDis) {
            straightLen = minStraightLen;
        } else if (distance < minDis) {
            straightLen = maxStraightLen;
        } else {
            // For example, a distance of 1300 gives 100 + 200 * 1200 / 2400 = 200.
            straightLen = minStraightLen + (maxStraightLen - minStraightLen) * (maxDis - distance) / (maxDis - minDis);
        }
    }

    //计算曲线运动半径
    private void CalcCurveRadius() {
        if (distance > maxDis) {
            curveRadius = minRadius;
        } else if (distance < minDis) {
            curveRadius = maxRadius;
        } else {
            // For example, a distance of 1300 gives 20 + 50 * 1200 / 2400 = 45.
            curveRadius = minRadius + (maxRadius - minRadius) * (maxDis - distance) / (maxDis - minDis);
        }
    }

    public void StartMove(float distance, float time) {
        this.distance = distance;
        // Paths must exist before ResetAllPosition reads movePaths.
        CalcPoints();
        SetColor(Color.red);
        SetScale(orgScale * 2);
        this.moveTime = time;
        // Cancels any animation already running so the new one starts clean.
        StopAllCoroutines();
        ResetAllPosition();
        // On an inactive object the markers stay at their end points, red and at double scale.
        if (gameObject.activeInHierarchy) {
            StartCoroutine("Move");
        }
    }

    IEnumerator Move() {
        float startTime = Time.time;
        var beginScale = orgScale * 2;
        Color col = Color.red;
        var alpha = 0f;
        var startPercent = 0f;
        float offset = (1f - startPercent);
        // percent is elapsed time divided by moveTime; with a moveTime of zero or less the loop is
        // skipped and the scale snaps straight to orgScale.
        while (Time.time - startTime < moveTime) {
            var percent = startPercent + offset * (Time.time - startTime) / moveTime;
            percent = Mathf.Clamp01(percent);
            SetScale(Vector2.Lerp(beginScale, orgScale, percent));
            for (int i = 0; i < arrowObjs.Length; i++) {
                SetPosByTime(arrowObjs[i], movePaths[i].pathPoints, percent);
            }
            // Alpha reaches full at the halfway point; Lerp clamps beyond that.
            alpha = Mathf.Lerp(0, 1, percent * 2);
            col.a = alpha;
            SetColor(col);
            yield return null;
        }

        // The last loop frame can end below 100%, so the final scale is set explicitly.
        SetScale(orgScale);

        startTime = Time.time;
        float colorTime = 0.33f;
        float passTime = 0f;
        float halfColorTime = colorTime * 0.5f;
        while (passTime < halfColorTime) {
            passTime += Time.deltaTime;
            // Clamping makes the final lerp exactly 1, so each half of the flash ends on its pure
            // colour; each half lasts 0.165 s.
            passTime = Mathf.Clamp(passTime, 0, halfColorTime);
            float lerp = passTime / halfColorTime;
            col = Color.Lerp(Color.red, Color.white, lerp);
            SetColor(col);
            yield return null;
        }
        passTime = 0;
        while (passTime < halfColorTime) {
            passTime += Time.deltaTime;
            passTime = Mathf.Clamp(passTime, 0, halfColorTime);
            col = Color.Lerp(Color.white, Color.red, passTime / halfColorTime);
            SetColor(col);
            yield return null;
        }
    }

    private void SetColor(Color col) {
        for (int i = 0; i < sprites.Length; i++) {
            sprites[i].color = col;
        }
    }

    private void SetScale(Vector3 scale) {
        for (int i = 0; i < arrowObjs.Length; i++) {
            arrowObjs[i].transform.localScale = scale;
        }
    }

    private Vector3 RotatePos(Vector3 orgPos, float angle) {
        Vector3 newPos = Vector3.zero;
        Quaternion q;
        q = Quaternion.Euler(new Vector3(0, 0, angle));
        newPos = q * orgPos;
        return newPos;
    }

    private Vector3[] CopyPath(Vector3[] standarPathPoints, float angle) {
        Vector3[] newPath = new Vector3[standarPathPoints.Length];
        for (int i = 0; i < standarPathPoints.Length; i++) {
            newPath[i] = RotatePos(standarPathPoints[i], angle);
        }
        return newPath;
    }

    private void SetPosByTime(GameObject obj, Vector3[] path, float percent) {
        // With two points this is a straight line; with more it follows the sampled curve.
        obj.transform.localPosition = iTween.PointOnPath(path, percent);
    }

    private void ResetPos(GameObject obj, Vector3[] path) {
        if (path != null && path.Length > 0) {
            // The last point is the destination, so markers start at rest there.
            obj.transform.localPosition = path[path.Length - 1];
        }
    }

    private void ResetAllPosition() {
        for (int i = 0; i < arrowObjs.Length; i++) {
            ResetPos(arrowObjs[i], movePaths[i].pathPoints);
        }
    }

    [System.Serializable]
    public class MovePath {
        public Vector3[] pathPoints;
    }

    public enum RadarPathType {
        Curve,//曲线
        Straight,//直线
    }
}
