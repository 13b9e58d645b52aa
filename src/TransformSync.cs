/*
 * Abstract base for Photon-synchronised transforms. The owner writes its pose and Photon time at a
 * ping-dependent interval. Receivers push each snapshot into m_BufferedState, newest at index 0,
 * and recompute the interpolation delay from both pings. Subclasses supply pose access and
 * per-frame playback, while playOtherSideAction interpolates between the buffered snapshots around
 * a given time. Update runs OnUpdate and then checks the link, calling SetConnectionState when
 * data stops for more than 3 seconds and again when it returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyDebug;

public abstract class TransformSync: Photon.MonoBehaviour
{
    protected CloudServerRegion photonRegion;
    protected double m_InterpolationBackTime;//插值深度
	/// <summary>
	/// Age limit on the newest snapshot; past it, a subclass treats the remote as lagging.
	/// </summary>
	protected double remotePlayerDelayTime;
    protected enum TransformSyncType : int
    {
        None,
        Missile,
        Plane
    }
    protected const int BufferedStateLen = 10;

    protected internal struct State
    {
        internal double timestamp;
        internal Vector3 pos;
        internal Quaternion rot;
    };

    protected bool isLocal = true;
    protected State[] m_BufferedState = new State[BufferedStateLen]; //state buffer for snapshot interpolation
    /// <summary>
    /// Holds the State evicted from the last buffer slot, so the next incoming snapshot reuses it.
    /// </summary>
    private Queue<State> stateQueue = new Queue<State>();
    /// <summary>
    /// Number of valid buffer entries, capped at BufferedStateLen.
    /// </summary>
    protected int m_TimestampCount;
    protected bool playAhead;
    protected bool CanUpdate = false;
    /// <summary>
    /// Remote side's ping; it is added to the local ping when the playback delays are computed.
    /// </summary>
    internal int othersideping = 100;
    protected double t_syn_last = 0;

    private TransformSyncType syncType;
    private float nowTime;
    private float lastSerializeview = 0;
    /// <summary>
    /// -1 until the first read, so no disconnect is reported before any data has arrived.
    /// </summary>
    private float lastReadingPhotonSerializeViewTime = -1;
    protected bool isConnectionSteady = true;
    private static float checkConnectionThreshold = 3;
    private bool firstwrite = true;
    private float serializeviewGap = 0.1f;
    protected bool firstupdate = true;
    protected Vector3 speed = Vector3.zero;

    void InitConnectionState(){
        lastReadingPhotonSerializeViewTime = -1;
        isConnectionSteady = true;
    }
    /// <summary>
    /// Only changes of state are reported, so SetConnectionState runs once per drop and once per
    /// recovery.
    /// </summary>
    void CheckConnectionState(){
        if(lastReadingPhotonSerializeViewTime>0){
            if (Time.time - lastReadingPhotonSerializeViewTime > checkConnectionThreshold)
            {
                if (isConnectionSteady)
                {
                    isConnectionSteady = false;
                    SetConnectionState(false);
                }
            }
            else
            {
                if (!isConnectionSteady)
                {
                    isConnectionSteady = true;
                    SetConnectionState(true);
                }
            }

        }
    }
    protected virtual void SetConnectionState (bool isConnectionSteady)
    {
        MyDebug.Debug.LogWarning("@@@@@@@@  检测到掉线连接状态更新:" + isConnectionSteady);
    }
    /// <summary>
    /// Init runs before OnWake, so subclasses can use state set in Init, such as
    /// PlaneTransformSync's isAI.
    /// </summary>
    void Awake()
    {
        Init();
        OnWake();
		photonRegion = ServerSettings.FindRegionOfServerAddress (PhotonDataMgr.inst.ServerAddress);
        stateQueue.Clear();
        CanUpdate = false;
        this.firstwrite = true;
        t_syn_last = 0;
        firstupdate = true;
        SetPlayAhead();
        syncType = SetTransformSyncType ();
        InitConnectionState();
    }

    protected abstract void Init();
    protected abstract void SetTransform(Vector3 position, Quaternion rotation);
    protected virtual void SetPlayAhead()
    {
        playAhead = false;
    }
    protected abstract void GetTransform(ref Vector3 position, ref Quaternion rotation);
    protected abstract void OnUpdate();
    protected abstract void OnWake ();
    protected abstract TransformSyncType SetTransformSyncType();

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if(Time.timeScale < 1f)
            return;
        nowTime = Time.realtimeSinceStartup;
		int ping = MyPingManager.getPing (photonRegion);
        serializeviewGap = PhotonParamMgrExt.getSerializeviewGapByPing(DataMgrSingleton<PhotonParamMgr>.Inst,ping);
        // After the first write, lastSerializeview advances by exactly one gap per write rather
        // than jumping to now, so a late writer sends on consecutive calls until it is back on
        // cadence.
        if (nowTime - lastSerializeview >= serializeviewGap )
        {
            if (stream.isWriting)
            {
                Vector3 targetPos = Vector3.zero;
                Quaternion targetRot = Quaternion.identity;
                GetTransform(ref targetPos, ref targetRot);
                stream.SendNext(targetPos);
                stream.SendNext(targetRot);
                stream.SendNext(PhotonNetwork.time);
                if (firstwrite)
                {
                    lastSerializeview = nowTime;
                    firstwrite = false;
                }
                else
                {
                    lastSerializeview += serializeviewGap;
                }
            }
         
        }
        // Reading is not gated by the send interval; each received snapshot is processed.
        if (stream.isReading)
        {
			lastReadingPhotonSerializeViewTime = Time.time;

            Vector3 position = (Vector3)stream.ReceiveNext();
            Quaternion rotation = (Quaternion)stream.ReceiveNext();
            double timestamp = (double)stream.ReceiveNext();
			// Snapshots older than the newest buffered one are dropped; equal timestamps are
			// accepted.
			if (this.m_TimestampCount == 0 || this.m_BufferedState[0].timestamp <= timestamp)
			{
				State beginTransform;
				if (stateQueue.Count > 0)
				{
					beginTransform = stateQueue.Dequeue();
				}
				else
				{
					beginTransform = new State();
				}
				
				beginTransform.pos = position;
				beginTransform.rot = rotation;
				beginTransform.timestamp = timestamp;
				// Entries shift one slot older, and the oldest is pooled before it is overwritten.
				for (int i = this.m_BufferedState.Length - 1; i >= 1; i--)
				{
					if (i == (BufferedStateLen - 1))
					{
						stateQueue.Enqueue(m_BufferedState[i]);
					}
					this.m_BufferedState[i] = this.m_BufferedState[i - 1];
				}
				this.m_BufferedState[0] = beginTransform;
				this.m_TimestampCount = Mathf.Min(this.m_TimestampCount + 1, this.m_BufferedState.Length);
				float gap =0;

				// The delay is a multiple of the summed pings plus the remote's send gap; for
				// example, PlayLagMul 1, ping 80 and othersideping 100 give 180 plus the gap.
				m_InterpolationBackTime = DataMgrSingleton<PhotonParamMgr>.Inst.PlayLagMul * (ping + this.othersideping);
                gap = PhotonParamMgrExt.getSerializeviewGapByPing(DataMgrSingleton<PhotonParamMgr>.Inst, this.othersideping);
                m_InterpolationBackTime += gap;
				remotePlayerDelayTime = DataMgrSingleton<PhotonParamMgr>.Inst.RemotePlayDelayMul * (ping + this.othersideping) + gap;
				
				CanUpdate = true;
			}
        }

    }

    void Update()
    {
        OnUpdate();
        CheckConnectionState();
    }
    /// <summary>
    /// The first snapshot at or before the time is rhs and the next newer one is lhs; for example,
    /// rhs at 1.0, lhs at 1.1 and a time of 1.05 give t = 0.5. Unity's Lerp clamps t, so a time
    /// before all data shows the oldest pose and a time after the newest shows the newest pose with
    /// zero speed.
    /// </summary>
    protected void playOtherSideAction(double _t_syn_now){
        for (int i = 0; i < m_TimestampCount; i++)
        {
            if (m_BufferedState[i].timestamp <= _t_syn_now || i == m_TimestampCount - 1)
            {
                State lhs = m_BufferedState[Mathf.Max(i - 1, 0)];
				State rhs = m_BufferedState[i];

				double difTimespan = lhs.timestamp - rhs.timestamp;
				float t = 0.0f;
				if(difTimespan>0.0001){
					t =(float)((_t_syn_now - rhs.timestamp) / difTimespan);		
				}

                Vector3 newPos = Vector3.Lerp(rhs.pos, lhs.pos, t);
                Quaternion newRot = Quaternion.Slerp(rhs.rot, lhs.rot, t);
                SetTransform(newPos, newRot);

				if(difTimespan>0.0001){
                    speed = (newPos - rhs.pos)/(float)(_t_syn_now  -rhs.timestamp);
				}else{
                    speed =Vector3.zero;
				}
                
                break;
            }
        }
    }
    /// <summary>
    /// Extrapolates past the newest snapshot using the velocity between the two newest snapshots,
    /// keeping the newest rotation; with fewer than two snapshots it does nothing and returns
    /// false.
    /// </summary>
    protected virtual bool playOtherSideActionAhead(double _t_syn_now)
    {
        bool hasAhead = false;
        double t_ahead = _t_syn_now - m_BufferedState[0].timestamp;
        if(m_TimestampCount>= 2){
            Vector3 newPos = m_BufferedState[0].pos + (m_BufferedState[0].pos - m_BufferedState[1].pos) /(float)(m_BufferedState[0].timestamp - m_BufferedState[1].timestamp) * (float)t_ahead;
            Quaternion newRot = m_BufferedState[0].rot;
            SetTransform(newPos,newRot);
            hasAhead = true;

        }else{

            hasAhead = false;
        }
        return hasAhead;
    }




	/// <summary>
	/// Any NaN or infinite component makes the value unusable.
	/// </summary>
	protected bool AvaliablePosition(Vector3 vec)
	{
		if (float.IsNaN (vec.x) == false &&
		    float.IsNaN (vec.y) == false &&
		    float.IsNaN (vec.z) == false &&
		    float.IsInfinity (vec.x) == false &&
		    float.IsInfinity (vec.y) == false &&
		    float.IsInfinity (vec.z) == false
		    )
		{
			return true;
		}
		return false;
	}
	protected bool AvaliableRotation(Quaternion rotation)
	{
		if (float.IsNaN (rotation.x) == false &&
		    float.IsNaN (rotation.y) == false &&
		    float.IsNaN (rotation.z) == false &&
		    float.IsNaN (rotation.w) == false &&
		    float.IsInfinity (rotation.x) == false &&
		    float.IsInfinity (rotation.y) == false &&
		    float.IsInfinity (rotation.z) == false &&
		    float.IsInfinity (rotation.w) == false 
		    )
		{
			return true;
		}
		return false;
	}

}
