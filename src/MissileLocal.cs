/*
 * Each frame, Trace moves a missile created on this client, ramps its speed, steers it toward a
 * predicted intercept point and raises warnings. For the first missileDownTime seconds the missile
 * drops and does not accelerate, and steering waits until flyTime reaches beginRotateTime.
 * Steering reads and writes state shared on MissileBase (lastTargetPosition, initMissileForward,
 * direction). When a turn limit is exceeded it drops the target through
 * missileManager.SetTargetNull, after which traceTrans is null and the missile flies straight.
 */
using System;
using UnityEngine;
using CYBEVIO;

//追踪导弹
[Serializable]
public class MissileLocal : MissileBase
{
    /// <summary>
    /// Prediction factor kept from the previous frame. It is reset to 1 while flyTime is still zero
    /// and can only shrink after that, so a target that moves away again does not bring back
    /// stronger steering.
    /// </summary>
    private float lastDisMul = 1.0f;

    /// <summary>
    /// Length in seconds of the launch drop. It is also subtracted from flyTime when measuring
    /// acceleration progress, so the speed ramp starts after the drop.
    /// </summary>
    private float missileDownTime = 0.03f;
    ///Trace是导弹飞行每帧的实现
    public override void Trace()
    {
        // A set modelTF takes precedence over target; when both are null the missile does no
        // homing and only moves forward.
        var traceTrans = modelTF != null ? modelTF : target;

        if (move)
        {
            if (liveTimeTemp <= 0)
            {
                EndMoveForward();
            }

            var isMissileDown = false;
            
            var canBeginRotate = false;

            if (flyTime < beginRotateTime)
            {
                canBeginRotate = false;
                if (flyTime < missileDownTime)
                {
                    isMissileDown = true;
                    // Drop phase: the missile falls at 100 units per second in local space and
                    // takes the launcher's speed for player missiles, or startSpeed when that is
                    // nonzero.
                    myTransform.Translate(0, -100*Time.deltaTime, 0);
                    if (!isAI && playerControl != null)
                        nowSpeed = playerControl.speedControl.playerSpeed;
                    else if (startSpeed != 0)
                    {
                        nowSpeed = startSpeed;
                    }
                }
                else
                {
                    isMissileDown = false;
                }
                // Optional launch twist, applied each frame until steering starts.
                // initMissileForward is refreshed so the total-turn limit below is measured from
                // the heading left after the twist, not from the launch heading.
                if (missileInitRotate != Vector3.zero)
                {
                    myTransform.Rotate(missileInitRotate*Time.smoothDeltaTime,Space.Self);
                    //旋转过后调整自身朝向
                    initMissileForward = myTransform.forward;
                }
            }
            else
            {
                canBeginRotate = true;
                isMissileDown = false;
            }

            if (flyTime <= 0.0f)
            {
                lastDisMul = 1.0f;
            }

            flyTime += Time.deltaTime;

            //加速处理
            if (!isMissileDown)
            {
                // Cruise speed, clamped to at least speed and at most maxSpeed. Example:
                // startSpeed 100, speedup 200 and speeduptime 2 give 500; with speed 300 and
                // maxSpeed 400 it becomes 400, so the ramp lasts (400 - 100) / 200 = 1.5 seconds.
                var speedTemp = (startSpeed + speedup * speeduptime);

                if (speedTemp <= speed)
                {
                    speedTemp = speed;
                }
                else if (speedTemp > maxSpeed)
                {
                    speedTemp = maxSpeed;
                }

                //计算速度（限定速度在speedup和speed之间），每次均计算
                
                //防止又突然间速度变小
                float speedupTime = (speedTemp - startSpeed) / speedup;

                // Eases nowSpeed from startSpeed toward speedTemp over the ramp time; once the
                // ramp has elapsed, nowSpeed keeps its last eased value.
                if ((flyTime - missileDownTime) <= speedupTime)
                {
                    var acceTignt = (flyTime - missileDownTime) / speedupTime;
                    nowSpeed = EasingCurvesUtil.easeOutCubic(startSpeed, speedTemp, acceTignt);
                }
            }
            //追踪处理
            if (traceTrans)
            {
                //转向处理
                if (canBeginRotate)
                {
                    //计算目标实际感应到的方向信息，实际上是计算位移方向
                    Vector3 targetMoveDir = (traceTrans.position - lastTargetPosition) / Time.deltaTime;

                    //目标位置与本身距离
                    float distanceTemp = Vector3.Distance(traceTrans.position, myTransform.position);

                    //预估时间(飞机目标位置与本身达到的距离)
                    float forceTime = distanceTemp / speed;

                    //计算跟踪准确率，使得失去目标后仍能正确飞行
                    //先前的lastDisMuL的数值是一个不断减小的数字，
                    float lastDisMul = Mathf.Pow(distanceTemp / missileInitDis, tracePreBasic + traceAbility * tracePreDec);

                    //主要是的设置系数的不大可变性
                    lastDisMul = lastDisMul > this.lastDisMul ? this.lastDisMul : lastDisMul;
                    // Stores the clamped factor for the next frame. Example: missileInitDis 1000,
                    // distance 500 and exponent 2 give 0.25; a stored 0.3 becomes 0.25, and a
                    // later 0.36 is clamped back to 0.25. The turn rate is traceAbility ×
                    // ((initTraceMul − 1) × factor + 1), so traceAbility 30 and initTraceMul 2
                    // give 60 degrees per second at factor 1 and 37.5 at 0.25.
                    this.lastDisMul = lastDisMul;

                    //实际导弹转动速度
                    float actualTraceRate = traceAbility*((initTraceMul - 1)* lastDisMul + 1);

                    //计算未来预判的系数(得到的值应当在lastBasicMul和initBasicMul之间)
                    float initBasicMul = this.initBasicMul + traceAbility * initMul * (1 - this.missileInitDis * initDisMul);
                    float lastBasicMul = this.lastBasicMul + traceAbility * this.lastMul;
                    // basicMul blends linearly with the factor: it equals lastBasicMul at 0 and
                    // initBasicMul at 1, so prediction strength moves toward lastBasicMul as the
                    // missile closes in.
                    float basicMul = lastBasicMul + (initBasicMul - lastBasicMul) * lastDisMul;
                    
                    //允许预判才进行预判处理
                    if (canForecase())
                    {
                        //计算导弹追踪目标的距离（位置信息一致而速度信息不一致）
                        //目标移动方向与导弹航线的夹角
                        float angle = Vector3.Angle(targetMoveDir, (traceTrans.position - myTransform.position));
                        //变成弧度
                        float radian = (Mathf.PI) * angle / 180.0f;
                        //导弹和目标速度的夹角
                        float sin = Mathf.Sin(radian);
                        float cos = Mathf.Cos(radian);
                        //目标移动速度
                        float targetSpeed = Vector3.Distance(Vector3.zero, targetMoveDir);
                        //根号内的式子
                        float powZongHe = Mathf.Pow(speed, 2) - Mathf.Pow(sin, 2) * Mathf.Pow(targetSpeed, 2);
                        // Intercept time ratio, built from the target's speed and the angle
                        // between the target's motion and the line of sight. Example: with speed
                        // 300, a stationary target gives 1; a target moving straight away at 100
                        // (angle 0) gives 300 / (300 − 100) = 1.5, which pushes the aim point
                        // further along the target's path.
                        float timeTemp = speed / ((Mathf.Sqrt(powZongHe) - cos * targetSpeed));
                        //按照导弹飞行轨迹的移动方向预判的目标位置
                        var trackedPosition = traceTrans.position + targetMoveDir * basicMul * timeTemp * forceTime;

                        direction = Vector3.Normalize(trackedPosition - myTransform.position);
                        //按照角速度旋转,RotateTowards函数用作每帧更新,这个函数能够实现平滑旋转
                        if (direction != Vector3.zero)
                        {
                            // Turns by at most actualTraceRate × deltaTime degrees per frame and
                            // keeps the missile's current up vector; a zero direction is skipped
                            // because LookRotation cannot use it.
                            myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation,
                                Quaternion.LookRotation(direction, myTransform.up),
                                actualTraceRate*Time.deltaTime);
                        }
                    }
                    //超出转弯角度则取消追踪
                    maxRotateAngle = traceAbility + maxAngleAdd;
                    // Either of two limits ends homing: total turn since initMissileForward
                    // reaching traceAbility + maxAngleAdd, or the target lying more than that
                    // angle off the nose. Both call SetTargetNull, which clears target and
                    // modelTF.
                    totleRotateAngle = Vector3.Angle(myTransform.forward, initMissileForward);

                    if (totleRotateAngle >= maxRotateAngle)
                    {
                        missileManager.SetTargetNull();
                    }

                    //弹道导弹的运行轨迹转弯的角度
                    var myAngle = Vector3.Angle(myTransform.forward, (traceTrans.position - myTransform.position));
                    if (myAngle > maxRotateAngle)
                    {
                        missileManager.SetTargetNull();
                    }

              
                }
                // Updated on every frame that has a target, even before steering starts, so the
                // first steering frame estimates target velocity from a one-frame position change.
                lastTargetPosition = traceTrans.position;
            }
            //移动
            myTransform.Translate(0, 0, nowSpeed * Time.deltaTime);

            liveTimeTemp -= Time.deltaTime;

            if (traceTrans)
            {
                missileInfo.distanceSqrm = Vector3.SqrMagnitude((traceTrans.position - myTransform.position));
                // The incoming alert is broadcast only while homing on modelTF. The distance is
                // kept squared, which avoids a square root.
                if (traceTrans == modelTF)
                {
                    Messenger<MissileInfo>.Broadcast("MissileIncomingAlert", missileInfo);
                }
                // When this option is set, losing the launcher also drops the target.
                if (cancelTraceAfterAttackerDestroy && attackerTrans == null)
                {
                    missileManager.SetTargetNull();
                }
            }
            //敌方的导弹追踪玩家
            else if(GameInfo.inst.Player != null && Utils.IsEnemyTag(GameInfo.inst.PlayerTag, damagerTag))
            {
                // A missile with no target that belongs to an enemy of the player still reports
                // when it is within 3000 units (9,000,000 is compared with a squared distance) and
                // the player is within 60 degrees of its nose.
                missileInfo.distanceSqrm = Vector3.SqrMagnitude((GameInfo.inst.PlayerTrans.position - myTransform.position));
                if (missileInfo.distanceSqrm <= 9000000)
                {
                    if (Vector3.Angle(myTransform.forward, (GameInfo.inst.PlayerTrans.position - myTransform.position)) <= 60)
                    {
                        Messenger<MissileInfo>.Broadcast("SetBeFiringDistance", missileInfo);
                    }
                }

        
            }
        }
    }

}
