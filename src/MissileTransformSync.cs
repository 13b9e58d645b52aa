/*
 * Synchronizes a missile's position and rotation over Photon. When a target is set, both are sent
 * relative to that target and rebuilt as world values on the receiving side. On remote copies,
 * OnUpdate replays states buffered by the TransformSync base, running m_InterpolationBackTime
 * behind network time. It eases toward the next newer state, slows playback when it runs ahead,
 * and extrapolates past the newest state when playAhead allows. GetTransform and SetTransform are
 * inverse pairs, so both ends need the same target for positions to agree. ClearBuffer resets
 * playback, and OnUpdate then does nothing until CanUpdate is set again.
 */
using UnityEngine;
using System;
using MyDebug;

public class MissileTransformSync : TransformSync {
    Transform myTransform;

    Transform target;
    public Transform Target {
        set {
            target = value;
            // modelTransform is assigned only when the target is the local player, because
            // SetTransform reads it only in that case.
            if (target != null && target.gameObject == MonoSingleton<GameInfo>.inst.Player)
            {
                modelTransform = target.transform.FindChild("Fighter/FighterRotate");
            }
        }
    }

    Transform modelTransform;

    protected override void OnWake() {
        photonView.observed = this;
        // Views whose object name contains "user" get reliable delta-compressed sync; all others
        // are unreliable.
        if(transform.name.Contains("user")) {
            photonView.synchronization = ViewSynchronization.ReliableDeltaCompressed;
        } else {
            photonView.synchronization = ViewSynchronization.Unreliable;
        }
        photonView.onSerializeTransformOption = OnSerializeTransform.PositionAndRotation;
    }

    protected override void Init() {
        myTransform = transform;
    }

    protected override void SetPlayAhead() {
        playAhead = true;
    }

    protected override void GetTransform(ref Vector3 position, ref Quaternion rotation) {
        // With a target, this sends the offset from the missile to the target and the rotation
        // that turns the target's forward into the missile's; SetTransform reverses both.
        if(target != null) {
            position = target.position - myTransform.position;
            rotation = Quaternion.FromToRotation(target.forward, myTransform.forward);
        } else {
            position = myTransform.position;
            rotation = myTransform.rotation;
        }
    }

    protected override void SetTransform(Vector3 position, Quaternion rotation) {
        if(AvaliablePosition(position)) {
            if(target) {
                Vector3 temp = Vector3.zero;
                if(target.gameObject == MonoSingleton<GameInfo>.inst.Player)
                {
                    // For the local player the offset is taken from the visible model: a model at
                    // (0,0,100) and an offset of (0,0,30) put the missile at (0,0,70).
                    temp = modelTransform.position - position;
                }
                else
                {
                    temp = target.position - position;
                }
                myTransform.position = temp;
            } else {
                myTransform.position = position;
            }
        }
        if(AvaliableRotation(rotation)) {
            if(target) {
                // Recombines the relative rotation with the target's current rotation.
                myTransform.rotation = rotation * target.rotation;
            } else {
                myTransform.rotation = rotation;
            }
        }
    }

    protected override TransformSyncType SetTransformSyncType() {
        return TransformSyncType.Missile;
    }

    protected override void OnUpdate() {
        // Playback stops while time is slowed, while disconnected, on the owning client, and until
        // CanUpdate is set.
        if(Time.timeScale < 1) {
            return;
        }
        if(!PhotonNetwork.connected) {
            return;
        }
        //如果是自己的view则直接退出
        if(photonView.isMine) {
            return;
        }
        if(!CanUpdate) {
            return;
        }
        double nowTime = PhotonNetwork.time;
        // Playback time trails network time by the interpolation delay.
        double _t_syn_now = nowTime - m_InterpolationBackTime;

        if(firstupdate) {
            playOtherSideAction(_t_syn_now);
            t_syn_last = _t_syn_now;
            firstupdate = false;
        } else {
            // Playback has not moved past the last shown time, so the missile moves toward the
            // oldest buffered state that is newer than it.
            if(_t_syn_now <= t_syn_last) {
                //找到比本地时间快的位置
                int index = -1;
                for(int i = m_TimestampCount - 1; i >= 0; i--) {
                    if(m_BufferedState[i].timestamp > t_syn_last) {
                        index = i;
                        break;
                    }
                }

                if(index != -1) {
                    //从当前位置以最大可能的速度接近
                    //模拟刷帧所使用的时间
                    double deltaTimeTemp = Time.deltaTime;

                    //计算从现在到那个位置被需要的直接
                    if(m_BufferedState[index].timestamp - t_syn_last > deltaTimeTemp) {
                        Vector3 position = Vector3.zero;
                        Quaternion rotation = Quaternion.identity;
                        GetTransform(ref position, ref rotation);

                        // Covers one frame's share of the remaining gap: with deltaTime 0.02 and a
                        // gap of 0.08 seconds, lerpValue is 0.25.
                        float lerpValue = (float)(deltaTimeTemp / (m_BufferedState[index].timestamp - t_syn_last));

                        Vector3 pos = Vector3.Lerp(position, m_BufferedState[index].pos, lerpValue);
                        Quaternion rot = Quaternion.Slerp(rotation, m_BufferedState[index].rot, lerpValue);
                        SetTransform(pos, rot);
                        t_syn_last += deltaTimeTemp;
                    } else {
                        // The state is less than one frame away, so the missile snaps to it.
                        t_syn_last = m_BufferedState[index].timestamp;
                        SetTransform(m_BufferedState[index].pos, m_BufferedState[index].rot);
                    }
                }
            } else {
                //当本地时间比网络快
                double deltaMinus = _t_syn_now - t_syn_last;
                double localDeltaTime = Time.deltaTime * 1.5f;
                // When playback runs more than 1.5 frames past the last shown time, half of the
                // surplus over one frame is removed: a gap of 0.05 with deltaTime 0.02 loses 0.015
                // and becomes 0.035.
                if(deltaMinus >= localDeltaTime) {
                    _t_syn_now -= (deltaMinus - Time.deltaTime) * 0.5;
                }

                // Index 0 is treated as the newest state; while it is still ahead of playback,
                // normal interpolation is used.
                if(m_BufferedState[0].timestamp > _t_syn_now) {
                    playOtherSideAction(_t_syn_now);
                    t_syn_last = _t_syn_now;
                } else {
                    // Exactly at the newest state, that state is shown directly. Past it, the
                    // missile only moves if playAhead is set and extrapolation succeeds.
                    if(Math.Abs(m_BufferedState[0].timestamp - _t_syn_now) <= double.Epsilon)
                    {
                        t_syn_last = m_BufferedState[0].timestamp;
                        SetTransform(m_BufferedState[0].pos, m_BufferedState[0].rot);
                    } else {
                        if(playAhead && playOtherSideActionAhead(_t_syn_now) == true) {
                            t_syn_last = _t_syn_now;
                        }
                    }
                }
            }
        }
    }

    protected override bool playOtherSideActionAhead(double _t_syn_now) {
        bool ret = false;

        double time = _t_syn_now - m_BufferedState[0].timestamp;
        // Extrapolates linearly from the two newest states, and only up to m_InterpolationBackTime
        // past the newest. Example: positions (10,0,0) and (8,0,0) taken 0.1 s apart give 20 units
        // per second, so 0.05 s later the missile is at (11,0,0). Rotation stays at the newest
        // state.
        if(m_TimestampCount >= 2 && time <= m_InterpolationBackTime) {
            Vector3 pos = m_BufferedState[0].pos + (m_BufferedState[0].pos - m_BufferedState[1].pos) / (float)(m_BufferedState[0].timestamp - m_BufferedState[1].timestamp) * (float)time;
            Quaternion rot = m_BufferedState[0].rot;
            SetTransform(pos, rot);
            ret = true;
        } else {
            ret = false;
        }

        return ret;
    }

    public void ClearBuffer() {
        // Replaces the buffer with ten empty slots and makes the next update start fresh; updates
        // stay off until CanUpdate is set.
        m_BufferedState = new State[10];
        m_TimestampCount = 0;
        firstupdate = true;
        CanUpdate = false;

        t_syn_last = 0;
    }
}
