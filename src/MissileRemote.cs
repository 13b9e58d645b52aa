/*
 * Runs the same per-frame homing as the local missile for copies of missiles created on other
 * clients. This version has no drop phase, no launch twist and no beginRotateTime wait, so
 * steering starts on the first frame. Acceleration progress is scaled by
 * PhotonParamMgr.Inst.MisRemoteSpeedUpMul, and speed is held at the cruise value once the ramp
 * ends. It does not check whether the attacker still exists.
 */
using System;
using UnityEngine;
using CYBEVIO;
//同理，但是只能用于远程对象的控制
public class MissileRemote : MissileBase
{
    /// <summary>
    /// The same non-increasing prediction factor as in the local missile, reset to 1 while flyTime
    /// is zero.
    /// </summary>
    private float lastDisMul = 1.0f;
    ///Trace是导弹飞行每帧的实现
    public override void Trace()
    {
        var traceTrans = modelTF != null ? modelTF : target;

        if (move)
        {
            //超过存活时间就自爆
            if (liveTimeTemp <= 0)
            {
                EndMoveForward();
            }
            // On the first frame, or when nowSpeed is below startSpeed, nowSpeed snaps back to
            // startSpeed.
            if (flyTime == 0.0f || nowSpeed < startSpeed)
            {
                nowSpeed = startSpeed;
            }
			if (flyTime <= 0.0f)
			{
				lastDisMul = 1.0f;
			}
			flyTime += Time.deltaTime;
            //加速处理，按照最高导弹速度来设计
            {
                var speedTemp = (startSpeed + speedup * speeduptime);

                if (speedTemp <= speed)
                {
                    speedTemp = speed;
                }
                else if (speedTemp > maxSpeed)
                {
                    speedTemp = maxSpeed;
                }

                float speedupTime = (speedTemp - startSpeed) / speedup;
                // Ramp progress uses flyTime scaled by MisRemoteSpeedUpMul. Example: multiplier 2
                // and flyTime 0.5 give 1.0, which on a 1.5-second ramp is an easing fraction of
                // about 0.67; past the ramp, nowSpeed is held at speedTemp.
                float mul = PhotonParamMgr.Inst.MisRemoteSpeedUpMul * flyTime;
                if (mul <= speedupTime)
                {
                    float acceTignt = mul / speedupTime;
                    nowSpeed = EasingCurvesUtil.easeOutCubic(startSpeed, speedTemp, acceTignt);
                }
                else
                {
                    nowSpeed = speedTemp;
                }
			}

            //追踪处理  调整弹头指向

            if (traceTrans)
            {
                //转向处理
                Vector3 targetMoveDir = (traceTrans.position - lastTargetPosition) / Time.deltaTime;

                // Steering starts here on every frame that has a target, using the same
                // distance-based prediction as the local missile.
                float distanceTemp = Vector3.Distance(traceTrans.position, myTransform.position);

                float forceTime = distanceTemp / speed;

                //计算跟踪准确率，使得失去目标后仍能正确飞行
                float lastDisMul = Mathf.Pow(distanceTemp / missileInitDis, tracePreBasic + traceAbility * tracePreDec);

				lastDisMul = lastDisMul > this.lastDisMul ? this.lastDisMul : lastDisMul;
				this.lastDisMul = lastDisMul;

				//实际导弹转动速度
				float actualTraceRate = traceAbility * ((initTraceMul - 1) * lastDisMul + 1);

                //计算未来预判的值
                float initBasicMul = this.initBasicMul + traceAbility * initMul * (1 - this.missileInitDis * initDisMul);
                float lastBasicMul = this.lastBasicMul + traceAbility * this.lastMul;
                // Equals lastBasicMul when the factor is 0 and initBasicMul when it is 1.
                float basicMul = lastBasicMul + (initBasicMul - lastBasicMul) * lastDisMul;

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
                    float timeTemp = speed / ((Mathf.Sqrt(powZongHe) - cos * targetSpeed));
                    //按照导弹飞行轨迹的移动方向预判的目标位置
                    var trackedPosition = traceTrans.position + targetMoveDir * basicMul * timeTemp * forceTime;
                    direction = Vector3.Normalize(trackedPosition - myTransform.position);

                    if (direction != Vector3.zero)
                    {
                         myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation,
                            Quaternion.LookRotation(direction, myTransform.up),
                            actualTraceRate* Time.deltaTime);
                    }
                }
                //超出转弯角度则取消追踪
				maxRotateAngle = traceAbility + maxAngleAdd;
				// Exceeding either the total turn or the off-nose angle drops the target through
				// SetTargetNull.
				totleRotateAngle = Vector3.Angle(myTransform.forward, initMissileForward);

				if (totleRotateAngle >= maxRotateAngle)
				{
					missileManager.SetTargetNull();
				}

				var myAngle = Vector3.Angle(myTransform.forward, (traceTrans.position - myTransform.position));
				if (myAngle > maxRotateAngle)
				{
					missileManager.SetTargetNull();
				}

				// Kept every frame so the next frame's velocity estimate covers exactly one frame.
				lastTargetPosition = traceTrans.position;
            }
            //移动
            myTransform.Translate(0, 0, nowSpeed * Time.deltaTime);

            liveTimeTemp -= Time.deltaTime;

            //来袭导弹告警
            if (traceTrans)
            {
                // Alerts only for missiles homing on modelTF; missiles with no target that belong
                // to an enemy report when within 3000 units and 60 degrees.
                missileInfo.distanceSqrm = Vector3.SqrMagnitude((traceTrans.position - myTransform.position));
                if (traceTrans == modelTF)
                {
                    Messenger<MissileInfo>.Broadcast("MissileIncomingAlert", missileInfo);
                }
            }
            else if (GameInfo.inst.Player != null && Utils.IsEnemyTag(GameInfo.inst.PlayerTag, damagerTag))
            {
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
