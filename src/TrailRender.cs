/*
 * Draws a LineRenderer trail behind a wingtip point. It records the parent's world positions in a
 * 30-slot ring buffer and samples them at fractional offsets behind the newest sample each
 * LateUpdate. A component with a PlayerPlaneAction above it is the player's trail: it listens for
 * speed, autopilot and aerobatic messages, fades with speed and uses 18 vertices. For the player,
 * it also bends vertices sideways during rolls and pulls them toward the partner trail named TL or
 * TR. Any other trail draws 8 plain samples.
 */
using UnityEngine;

public class TrailRender : MonoBehaviour
{
    public TrailType trailType = TrailType.TL; //Trail type
    public TrailRender otherTRender; // right/left trail render
    public Transform PointTargets;
    public Material lineMaterial; //line material
    int realFramesCount; //real frames
    int nowFramesIndex; //current frame
    readonly int framesCount = 30; //store default frames positions
    readonly float trailLen = 67.08f; //the len of trail
    LineRenderer lineRenderer;

    float lineWidthStart = 0.25f;
    float lineWidthEnd = 0.75f;
    Vector3[] framePositions;
    /// <summary>
    /// Sample offsets behind the newest position, one per vertex, which getPos scales by speedPro.
    /// Both arrays end at 10, which calSpeedPro uses as the number of segments to measure.
    /// </summary>
    float[] playerFreshPoints = { 0.0f, 0.15f, 0.45f, 0.75f, 1.05f, 1.5f, 2.1f, 2.7f, 3.3f,
                                        3.9f, 4.5f, 5.1f, 5.7f, 6.3f, 6.9f, 7.5f, 8.1f, 10.0f };
    /// <summary>
    /// Offsets for non-player trails. LateUpdate draws these straight from getPos, with no bend and
    /// no pull toward the partner.
    /// </summary>
    float[] rebotFreshPoints = { 0.0f, 0.75f, 2.10f, 3.90f, 5.70f, 7.5f, 8.10f, 10.0f };
    public float curvePro = 0.35f; //pro(of zron-one) to the end point
    public float toCenterPro = 0.25f; // the position pro to nose
    float startTime;
    float curAlphaScale = 1.0f;
    public float maxTargetAlphaScale = 1.5f;
    public float toMaxSmoothTime = 0.1f;
    public float toMinSmoothTime = 0.75f;
    float alphaScaleVelocity = 0.0f;
    public float aeroAndGravityMul = 0.83f;
    public float speedUpMul = 2.0f; // speed up mul
    /// <summary>
    /// Multiplier on playerSpeed in calAlpha. ChangeSpeedStatus sets it to speedUpMul while
    /// speeding up and to 1 otherwise.
    /// </summary>
    float speedUpMulTemp = 1.0f;
    enum SpeedStatus
    {
        Normal,
        SpeedUp,
        SpeedDown,
    }
    SpeedStatus curSpeedStatus;
    bool isAutoPilot = false;

    private PlayerPlaneAction playerAction;
    private PlayerControl5     playControl;
    private Transform          mainCamera;

    public enum TrailType
    {
        TL, //left trail
        TR //right trail
    }
    //horizontal rolling
    public enum TrailStatus
    {
        InAerobatics,//still in aerobatic actions
        AerobaticsEnding, //the ending steps of aerobatic actions
        AerobaticsEnd,//complete ending
    }
    /// <summary>
    /// Roll state drives the sideways bend and is advanced inside getPosByIndex. aeroStatus tracks
    /// any aerobatic, for calAlpha.
    /// </summary>
    TrailStatus aeroHorizRollStauts = TrailStatus.AerobaticsEnd;
    float aerobaticEndingTime = 0.0f;
    float aerobaticEndingUsedTime = 0.0f;
    TrailStatus aeroStatus = TrailStatus.AerobaticsEnd;
    /// <summary>
    /// Scale on the sample offsets, recomputed by calSpeedPro each LateUpdate so the trail covers a
    /// similar world length at any speed.
    /// </summary>
    float speedPro = 1.0f;

    Vector3 r_other_pos = Vector3.zero, l_r_gap = Vector3.zero;//position of comparing trail;
    void Awake()
    {
        isAutoPilot = false;
        aeroHorizRollStauts = TrailStatus.AerobaticsEnd;
        aerobaticEndingTime = 0.0f;
        aerobaticEndingUsedTime = 0.0f;
        framePositions = new Vector3[framesCount];
        realFramesCount = 0;
        nowFramesIndex = 0;
        speedUpMulTemp = 1.0f;
    }
    void Start()
    {
        startTime = Time.time;
        // PlayerPlaneAction marks the player's trail. Only then are the controls, camera and
        // listeners set up, and OnDestroy removes the listeners under the same test.
        playerAction = GetComponentInParent<PlayerPlaneAction>();
        if (playerAction != null)
        {
            playControl = GetComponentInParent<PlayerControl5>();
            mainCamera = MonoSingleton<CameraManager>.inst.mainCamera.transform;
            AddListener();
        }

        // A parent named exactly TL gives the left trail; any other name gives the right.
        PointTargets = transform.parent;
        if (PointTargets.name.Equals("TL"))
        {
            trailType = TrailType.TL;
        }
        else
        {
            trailType = TrailType.TR;
        }
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.material = lineMaterial;
        lineRenderer.SetWidth(lineWidthStart, lineWidthEnd);
        // One vertex per offset in the array that LateUpdate will iterate.
        if (playerAction != null)
        {
            lineRenderer.SetVertexCount(playerFreshPoints.Length);
        }
        else
        {
            lineRenderer.SetVertexCount(rebotFreshPoints.Length);
        }
        lineRenderer.useWorldSpace = true;
        lineRenderer.SetColors(new Color(200 * UIDataUtils.CX, 200 * UIDataUtils.CX, 200 * UIDataUtils.CX, 100 * UIDataUtils.CX),
                                            new Color(188 * UIDataUtils.CX, 188 * UIDataUtils.CX, 188 * UIDataUtils.CX, 150 * UIDataUtils.CX));

        curSpeedStatus = SpeedStatus.Normal;
        alphaScaleVelocity = 0.0f;
    }


    /// <summary>
    /// For the first 30 frames, this writes one slot per frame. After that it advances the ring
    /// only when the point has moved at least one unit from the newest sample, so a full buffer is
    /// spaced by distance, not time.
    /// </summary>
    void freshPoints()
    {
        if (realFramesCount < framesCount)
        {
            framePositions[nowFramesIndex] = PointTargets.position;
            realFramesCount++;
            nowFramesIndex++;
            // After the last fill write the index goes 30 → 29, so a full buffer's nowFramesIndex
            // points at the newest sample.
            nowFramesIndex = nowFramesIndex >= framesCount ? framesCount - 1 : nowFramesIndex;
        }
        else if (realFramesCount == framesCount)
        {
            int lastIndex = nowFramesIndex;
            float lastToNowDis = Vector3.Distance(framePositions[lastIndex], PointTargets.position);
            if (lastToNowDis >= 1.0f) //若与上一个位置差大于1
            {
                // Wraps from 29 to 0, overwriting the oldest sample.
                if (nowFramesIndex >= framesCount - 1)
                {
                    nowFramesIndex = 0;
                }
                else
                {
                    nowFramesIndex++;
                }
                framePositions[nowFramesIndex] = PointTargets.position;
            }
        }
    }

    /// <summary>
    /// 根据所需要的frame位置获取点迹
    /// </summary>
    public Vector3 getPos(int _index)
    {
        // Reads a point offset × speedPro samples behind the newest and interpolates between
        // neighbours. Example: with nowFramesIndex 5 and offset 7.5, the index is −2.5, which
        // wraps to 27.5, so the result lies halfway between slots 27 and 28.
        float startIndex = 0.0f;
        if (playerAction != null)
        {
            startIndex = playerFreshPoints[_index] * speedPro;
        }
        else
        {
            startIndex = rebotFreshPoints[_index] * speedPro;
        }
        // Capping at 29 means the read reaches at most the oldest of the 30 samples.
        startIndex = startIndex > framesCount - 1 ? (float)(framesCount - 1) : startIndex; //不要超前

        // A value less than 0.0001 below zero is not wrapped; the int cast then gives slot 0.
        float frameIndex = nowFramesIndex - startIndex;
        if (frameIndex < -0.0001f)
        {
            frameIndex += framesCount;
        }

        int intFrameIndex = (int)frameIndex;
        int nextFrameIndex = intFrameIndex + 1; //后一帧
        // The next slot is the newer neighbour, wrapping from 29 to 0.
        nextFrameIndex = nextFrameIndex >= framesCount ? 0 : nextFrameIndex;

        float framePlusPro = frameIndex - intFrameIndex; //frame加量
        Vector3 lerpPos = Vector3.Lerp(framePositions[intFrameIndex], framePositions[nextFrameIndex], framePlusPro);

        return lerpPos;
    }

    /// <summary>
    /// Player variant of getPos. The roll shift is added to curPos, and the result is returned only
    /// through the partner branch, which also pulls the point toward the partner's matching sample.
    /// With no partner, the sampled point is returned as is.
    /// </summary>
    Vector3 getPosByIndex(int _index, float angle)
    {
        Vector3 endPos = getPos(_index); //find position by index
        Vector3 curPos = endPos - framePositions[nowFramesIndex];
        float varPro = 0.0f;
        if (playerAction != null)
        {
            // Weight is the vertex's share of the trail: 0 at the newest point and 1 at the end,
            // times curvePro and capped at toCenterPro. With defaults, offset 5.1 gives 0.51 ×
            // 0.35 ≈ 0.18, and the last vertex gives 0.35, capped to 0.25.
            varPro = playerFreshPoints[_index] / playerFreshPoints[playerFreshPoints.Length - 1];
        }
        else
        {
            varPro = rebotFreshPoints[_index] / rebotFreshPoints[rebotFreshPoints.Length - 1];
        }

        varPro *= curvePro;
        varPro = varPro >= toCenterPro ? toCenterPro : varPro;

        if (playerAction != null && mainCamera != null && aeroHorizRollStauts != TrailStatus.AerobaticsEnd)
        {
            float aeroHorizRollPro = 3.0f;


            switch (aeroHorizRollStauts)
            {
                case TrailStatus.InAerobatics:
                    aeroHorizRollPro = 3.0f;
                    break;
                case TrailStatus.AerobaticsEnding:
                    // Elapsed time is counted only for vertex 0, so it advances once per frame.
                    // The bend factor eases from 3 to 0 over aerobaticEndingTime, then the state
                    // returns to AerobaticsEnd.
                    if (_index == 0) aerobaticEndingUsedTime += Time.smoothDeltaTime;
                    if (aerobaticEndingUsedTime >= aerobaticEndingTime)
                    {
                        aeroHorizRollStauts = TrailStatus.AerobaticsEnd; //end status
                    }
                    float endingPro = aerobaticEndingUsedTime / aerobaticEndingTime;
                    endingPro = endingPro > 1.0f ? 1.0f : endingPro;
                    aeroHorizRollPro = EasingCurvesUtil.easeOutQuad(3.0f, 0.0f, endingPro);
                    break;
            }
            // The shift is along camera right, sized by the sine of the angle's distance from 90°.
            // It goes toward −right above 90° and +right below, pushing a sideways trail further
            // the way it points; at exactly 90° nothing moves.
            if (angle > 90.0f)
            {
                angle -= 90.0f;
                float xLen = Mathf.Sin(angle * Mathf.Deg2Rad) * trailLen * aeroHorizRollPro * varPro;
                curPos -= mainCamera.right * xLen;

            }
            else if (angle < 90.0f)
            {
                angle = 90.0f - angle;
                float xLen = Mathf.Sin(angle * Mathf.Deg2Rad) * trailLen * aeroHorizRollPro * varPro;
                curPos += mainCamera.right * xLen;
            }
        }

        // Each trail moves toward the other by weight × gap: the left adds the gap, and the right
        // subtracts the reversed gap. With weight 0.25, each closes a quarter of the distance.
        if (otherTRender != null)
        {
            // The partner samples its own buffer with its own speedPro.
            r_other_pos = otherTRender.getPos(_index);
            if (trailType == TrailType.TL)
            {
                l_r_gap = r_other_pos - endPos; //two trail
                Vector3 _poszzz = curPos + varPro * l_r_gap; //mid point
                endPos = _poszzz + framePositions[nowFramesIndex];
            }
            else
            {
                l_r_gap = endPos - r_other_pos; //two trail
                Vector3 _poszzz = curPos - varPro * l_r_gap; //mid point
                endPos = _poszzz + framePositions[nowFramesIndex];
            }
        }

        return endPos;
    }

    void LateUpdate()
    {
        freshPoints();
        // The partner is found under the grandparent by the opposite side's name, then kept.
        if (otherTRender == null)
        {
            if (trailType == TrailType.TL)
            {
                otherTRender = PointTargets.parent.FindChild("TR").GetComponentInChildren<TrailRender>();
            }
            else
            {
                otherTRender = PointTargets.parent.FindChild("TL").GetComponentInChildren<TrailRender>();
            }
        }

        // Only the player's trail is hidden here; other trails keep drawing. Once this stops
        // returning, calAlpha re-enables the renderer and restarts the fade.
        if (isAutoPilot || BattleManager.Inst.isInMovie)
        {
            if (playerAction != null)
            {
                lineRenderer.enabled = false;
                return;
            }
        }
        float alphaPro = calAlpha();
        lineRenderer.SetColors(new Color(200 * UIDataUtils.CX, 200 * UIDataUtils.CX, 200 * UIDataUtils.CX, 100 * UIDataUtils.CX * alphaPro),
                               new Color(188 * UIDataUtils.CX, 188 * UIDataUtils.CX, 188 * UIDataUtils.CX, 150 * UIDataUtils.CX * alphaPro));
        speedPro = calSpeedPro();

        if (playerAction != null && mainCamera != null) //player
        {
            float angle = 0.0f;
            // The bend angle comes from the farthest vertex once per frame, so every vertex bends
            // the same way.
            Vector3 endPos = getPos(playerFreshPoints.Length - 1);
            Vector3 curPos = endPos - framePositions[nowFramesIndex];
            angle = Vector3.Angle(mainCamera.right, curPos);
            for (int i = 0; i < playerFreshPoints.Length; ++i)
            {
                lineRenderer.SetPosition(i, getPosByIndex(i, angle));
            }
        }
        else
        {
            for (int i = 0; i < rebotFreshPoints.Length; ++i)
            {
                lineRenderer.SetPosition(i, getPos(i));
            }
        }
    }

    /// <summary>
    /// For the player, the scale follows effective speed: 0 at or below normalSpeed, rising
    /// linearly to maxTargetAlphaScale at twice normalSpeed. For example, normalSpeed 100 and speed
    /// 150 give 1.5 × 50 / 100 = 0.75. Other trails get only the flicker term.
    /// </summary>
    float calAlpha()
    {
        float curAlpha = 0.0f;
        if (playerAction != null)
        {
            // A disabled renderer was hidden by LateUpdate. Restarting the scale from 0 makes the
            // trail fade back in.
            if (!lineRenderer.enabled)
            {
                lineRenderer.enabled = true;
                curAlphaScale = 0.0f;
                alphaScaleVelocity = 0.0f;
            }
            //speed up cal
            float normalSpeed = playerAction.unitProperty.normalSpeed;
            // Effective speed adds the speed-up multiplier, gravity speed and the gravity move
            // term. During any aerobatic it also adds normalSpeed × aeroAndGravityMul.
            float curSpeed = playControl.speedControl.playerSpeed * speedUpMulTemp +
                                playControl.speedControl.currentGravitySpeed;
            curSpeed += playControl.flyControl.GravityMovePro * normalSpeed * aeroAndGravityMul;
            if (aeroStatus == TrailStatus.InAerobatics)
            {
                curSpeed += normalSpeed * aeroAndGravityMul;
            }
            float targetAlphaScale = 0.0f;
            float curToTargetSmoothTime = 0.0f;
            if (curSpeed <= normalSpeed)
            {
                targetAlphaScale = 0.0f;
            }
            else
            {
                targetAlphaScale = maxTargetAlphaScale * (curSpeed - normalSpeed) / normalSpeed;
                targetAlphaScale = targetAlphaScale > maxTargetAlphaScale ? maxTargetAlphaScale : targetAlphaScale;
            }
            // Rising uses toMaxSmoothTime, or 0 during an aerobatic so the scale jumps to the
            // target. Falling uses toMinSmoothTime.
            if (targetAlphaScale >= curAlphaScale)
            {
                if (aeroStatus == TrailStatus.InAerobatics)
                {
                    curToTargetSmoothTime = 0.0f;
                }
                else
                {
                    curToTargetSmoothTime = toMaxSmoothTime;
                }
            }
            else
            {
                curToTargetSmoothTime = toMinSmoothTime;
            }
            curAlphaScale = Mathf.SmoothDamp(curAlphaScale, targetAlphaScale, ref alphaScaleVelocity, curToTargetSmoothTime);

            float curTime = startTime + Time.smoothDeltaTime;
            // Flicker stays between 0.8 and 1.0. Times a scale of up to 1.5, the result can exceed
            // 1.
            curAlpha = 0.9f + 0.1f * Mathf.Sin(curTime * 1000);
            curAlpha = curAlpha * curAlphaScale;
        }
        else
        {
            float curTime = startTime + Time.smoothDeltaTime;
            curAlpha = 0.9f + 0.1f * Mathf.Sin(curTime * 1000);
        }
        return curAlpha;
    }

    /// <summary>
    /// Walks back 10 segments (the last offset cast to int) through the ring, summing their world
    /// length, and returns trailLen divided by that sum. For example, 10 segments totalling 33.54
    /// give 67.08 / 33.54 = 2.0, so the final vertex reads 20 samples back.
    /// </summary>
    float calSpeedPro()
    {
        int startZhenIndex = 0;
        if (playerAction != null)
        {
            startZhenIndex = (int)playerFreshPoints[playerFreshPoints.Length - 1];
        }
        else
        {
            startZhenIndex = (int)rebotFreshPoints[rebotFreshPoints.Length - 1];
        }
        float frameLen = 0.0f;
        for (int i = 1, lastIndex = nowFramesIndex; i <= startZhenIndex; ++i)
        {
            int zhenIndex = nowFramesIndex - i;
            if (zhenIndex < 0)
            {
                zhenIndex = zhenIndex + framesCount;
            }
            frameLen += Vector3.Distance(framePositions[lastIndex], framePositions[zhenIndex]);
            lastIndex = zhenIndex;
        }

        float zhenPro = trailLen / frameLen;
        // The cap is 30 / 10 − 0.1 = 2.9, so the final offset of 10 scales to at most 29, the
        // oldest slot.
        float maxSpeedPro = framesCount * 1.0f / rebotFreshPoints[rebotFreshPoints.Length - 1] - 0.1f;
        zhenPro = zhenPro > maxSpeedPro ? maxSpeedPro : zhenPro;

        return zhenPro;
    }
    void OnDestroy()
    {
        if (playerAction != null)
        {
            RemoveListener();
        }
    }

    void OnEnable()
    {
        if (lineRenderer)
        {
            lineRenderer.enabled = true;
        }
    }

    /// <summary>
    /// Besides hiding the line, this sets the material's _Alpha to 0.5. OnEnable only re-enables
    /// the renderer.
    /// </summary>
    void OnDisable()
    {
        if (lineRenderer)
        {
            lineRenderer.enabled = false;
        }

        if (lineMaterial)
        {
            lineMaterial.SetFloat("_Alpha", 0.5f);
        }
    }
    void AddListener()
    {
        Messenger.AddListener("InAdjustSpeed", InAdjustSpeed);
        Messenger.AddListener("InUpSpeed", InUpSpeed);
        Messenger.AddListener("InDownSpeed", InDownSpeed);
        Messenger<bool>.AddListener("ShowAutopilot", OnAutopilot);
        Messenger<AerobaticType>.AddListener("StartAerobatic", OnAerobatic);
        Messenger<AerobaticType, float>.AddListener("EndingAeroHorizRoll", EndingAeroHorizRoll);
        Messenger.AddListener("EndAero", EndAero);
    }
    void RemoveListener()
    {
        Messenger.RemoveListener("InAdjustSpeed", InAdjustSpeed);
        Messenger.RemoveListener("InUpSpeed", InUpSpeed);
        Messenger.RemoveListener("InDownSpeed", InDownSpeed);
        Messenger<bool>.RemoveListener("ShowAutopilot", OnAutopilot);
        Messenger<AerobaticType>.RemoveListener("StartAerobatic", OnAerobatic);
        Messenger<AerobaticType, float>.RemoveListener("EndingAeroHorizRoll", EndingAeroHorizRoll);
        Messenger.RemoveListener("EndAero", EndAero);
    }

    /// <summary>
    /// Only rolls start the sideways bend. Any aerobatic raises alpha through aeroStatus until
    /// EndAero.
    /// </summary>
    void OnAerobatic(AerobaticType type)
    {
        if (type == AerobaticType.RollLeft || type == AerobaticType.RollRight)
        {
            aeroHorizRollStauts = TrailStatus.InAerobatics;
        }
        aeroStatus = TrailStatus.InAerobatics;
    }

    void EndAero()
    {
        aeroStatus = TrailStatus.AerobaticsEnd;
    }
    /// <summary>
    /// Begins the ending phase, which getPosByIndex eases out over endingTime seconds.
    /// </summary>
    void EndingAeroHorizRoll(AerobaticType type, float endingTime)
    {
        aeroHorizRollStauts = TrailStatus.AerobaticsEnding;
        aerobaticEndingTime = endingTime;
        aerobaticEndingUsedTime = 0.0f;
    }

    void InUpSpeed()
    {
        ChangeSpeedStatus(SpeedStatus.SpeedUp);
    }

    void InDownSpeed()
    {
        ChangeSpeedStatus(SpeedStatus.SpeedDown);
    }
    void InAdjustSpeed()
    {
        ChangeSpeedStatus(SpeedStatus.Normal);
    }

    void OnAutopilot(bool autopilot)
    {
        isAutoPilot = autopilot;
    }

    /// <summary>
    /// Repeating the current status does nothing. SpeedDown and Normal both use multiplier 1. Any
    /// change resets the SmoothDamp velocity, so alpha restarts its approach from rest.
    /// </summary>
    void ChangeSpeedStatus(SpeedStatus newStatus)
    {
        if (newStatus != curSpeedStatus)
        {
            if (newStatus == SpeedStatus.SpeedUp)
            {
                speedUpMulTemp = speedUpMul;
            }
            else if (newStatus == SpeedStatus.SpeedDown)
            {
                speedUpMulTemp = 1.0f;
            }
            else if (newStatus == SpeedStatus.Normal)
            {
                speedUpMulTemp = 1.0f;
            }
            alphaScaleVelocity = 0.0f;
            curSpeedStatus = newStatus;
        }
    }
}
