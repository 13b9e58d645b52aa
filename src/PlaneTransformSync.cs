/*
 * Plays back a remote plane's network pose with buffered snapshot interpolation and a braking
 * scheme for when data runs out. Each frame for a remote view, a sync time is computed behind
 * Photon time: the interpolation back time plus PlaneDelayedNum frames of 0.0166 s. That time is
 * then compared with t_syn_last, the time last shown. A forward step goes through TimeBegin; no
 * forward step goes through TimeSharkBack. isStop carries the mode between frames: 0 is normal
 * playback, 1 is coasting on the last velocity with SpeedDown, and 2 or more is catching up in
 * steps that grow each frame.
 */
using UnityEngine;

public class PlaneTransformSync : TransformSync
{
	/// <summary>
	/// A coast fades velocity by (40 - n)/40 on frame n, so by frame 39 only 1/40 remains, and from
	/// frame 40 the plane no longer moves.
	/// </summary>
	private const int speedPercentMax = 40;

	private Transform myTransform;
	private Transform modelTransform;
	private PVPPlayerController pvpPlayer;
	/// <summary>
	/// Set each frame when the newest snapshot is older than remotePlayerDelayTime before Photon
	/// time.
	/// </summary>
	private bool remotePlaneDelaying = false;
	public bool RemotePlaneDelaying { get { return remotePlaneDelaying; } }

	public void getPVPPlayerController(PVPPlayerController control)
	{
		this.pvpPlayer = control;	
	}

	bool isAI = false;
	/// <summary>
	/// 0 means normal playback, 1 means coasting past the newest snapshot, and 2 to 15 means
	/// catch-up, with the value scaling the catch-up step.
	/// </summary>
	int isStop = 0;
	/// <summary>
	/// Counts the frames of the current coast; when playback resumes, it sets how large the first
	/// catch-up step is.
	/// </summary>
	int speedPercent = 0;
	protected override void SetPlayAhead()
	{
		this.playAhead = false;	
	}

	/// <summary>
	/// Awake calls Init before this, so isAI is already set from the object name: player planes use
	/// reliable delta-compressed sync and AI planes use unreliable sync.
	/// </summary>
	protected override void OnWake()
	{
		photonView.observed = this;
		if (!isAI)
		{
			photonView.synchronization = ViewSynchronization.ReliableDeltaCompressed;
		}
		else
		{
			photonView.synchronization = ViewSynchronization.Unreliable;
		}
		photonView.onSerializeTransformOption = OnSerializeTransform.PositionAndRotation;
		
		remotePlaneDelaying = false;
	}

	/// <summary>
	/// The model child is searched at two paths in turn, and the plane's own transform is used when
	/// neither exists.
	/// </summary>
	protected override void Init()
	{
		myTransform = transform;
		modelTransform = myTransform.FindChild("Fighter/FighterRotate/AeroRotate");
		if(modelTransform == null)
		{
			modelTransform = myTransform.FindChild("Fighter/Model");
		}

        //平面对象命名大部分逻辑通过命名查找
        if (transform.name.Contains("user"))
        {
            // Only objects whose name contains "user" count as players; everything else is treated
            // as AI.
            isAI = false;
        }
        else
        {
            isAI = true;
        }
		if (modelTransform == null)
		{
			modelTransform = transform;
		}
	}

	/// <summary>
	/// The pose is read from the model child but SetTransform writes the root, so outgoing data and
	/// interpolation starts come from the model's pose.
	/// </summary>
	protected override void GetTransform(ref Vector3 position, ref Quaternion rotation){
		position = modelTransform.position;
		rotation = modelTransform.rotation;
	}

	/// <summary>
	/// Position and rotation are checked separately, so a component containing NaN or infinity is
	/// dropped without blocking the other one.
	/// </summary>
	protected override void SetTransform(Vector3 position, Quaternion rotation){
		if(AvaliablePosition(position))
			myTransform.position = position;
		
		if(AvaliableRotation(rotation))
		myTransform.rotation = rotation;
	}

    protected override void OnUpdate()
    {
		OnUpdateNotAffectFlyControl ();
    }

    protected override TransformSyncType SetTransformSyncType()
    {
        return TransformSyncType.Plane;
    }

	/// <summary>
	/// Nothing happens in slow motion, when disconnected, for the locally owned view, or before the
	/// first snapshot has arrived.
	/// </summary>
	private void OnUpdateNotAffectFlyControl(){

		if(Time.timeScale < 1f)
			return;
		if(  PhotonNetwork.connected == false ){
			return;
		}
		if( photonView.isMine ){
			return;
		}
		if (!CanUpdate)
		{
			return;
		}
		double t_now = PhotonNetwork.time;
		
		//playerDelay部分
		double t_syn_now =0;
		float gap = 0;
		if(pvpPlayer!=null){
			// Each delayed frame pushes the sync time 0.0166 s further back; for example,
			// PlaneDelayedNum 10 adds 0.166 s.
			gap = this.pvpPlayer.PlaneDelayedNum *0.0166f;
			t_syn_now = t_now - m_InterpolationBackTime-gap;
			// While the delay is above its floating floor and the newest snapshot is still ahead,
			// the delay drops by one frame, but only if the newest snapshot is also ahead of the
			// resulting later time.
			if(pvpPlayer.PlaneDelayedNum>pvpPlayer.PlaneDelayedNumFloating&& m_BufferedState[0].timestamp > t_syn_now ){
				int newNum =pvpPlayer.PlaneDelayedNum- 1;
				double t_syn_next_c = t_now - m_InterpolationBackTime-newNum*0.0166f;
				if(m_BufferedState[0].timestamp > t_syn_next_c){
					t_syn_now = t_syn_next_c;
					pvpPlayer.PlaneDelayedNum = newNum;
				}
			}
		} else{
			t_syn_now =t_now - m_InterpolationBackTime;
		}

		// The plane is flagged as delayed when no snapshot has arrived newer than
		// remotePlayerDelayTime before now.
		if(t_now- remotePlayerDelayTime <= m_BufferedState[0].timestamp){
			remotePlaneDelaying= false;
		}else{
			remotePlaneDelaying= true;
		}

		//普通逻辑与刹车逻辑部分
		if (firstupdate)
		{
			// The first frame jumps straight to the interpolated pose, which gives t_syn_last its
			// starting value.
			playOtherSideAction(t_syn_now);
			t_syn_last = t_syn_now;
			ResetStop();
			firstupdate = false;
			return;
		}
		// If the sync time did not move forward, for example because the delay grew this frame,
		// the plane steps toward newer buffered data instead.
		if(t_syn_now <=  t_syn_last){
			TimeSharkBack();
		}else{
			TimeBegin(t_syn_now);

		}
		
	}

	//刹车部分
	private void TimeBegin(double t_syn_now){
		// timeSpan is how far the sync clock moved since the last frame shown.
		double timeSpan = t_syn_now - t_syn_last;
		// These thresholds scale with frame time; at deltaTime 0.02 they are 0.022, 0.09 and 0.3
		// seconds.
		double minLatency = Time.deltaTime*1.1f;
		double maxLatency = Time.deltaTime *4.5f;
		double minTransportLatency = Time.deltaTime*15f;
		
		if(isStop >= 1){
			
			if(isStop == 1){
				if(m_BufferedState[0].timestamp > t_syn_now){// *if StopBrake
					double speedUp = 0.1f * Time.deltaTime;
					
					
					// A longer coast gives a smaller first catch-up step; for example,
					// speedPercent 10 gives 0.75, so isStop is 7 and the step is 0.7 times
					// deltaTime, with a minimum of 1.
					float tempPercent = (speedPercentMax -speedPercent )/(float)speedPercentMax;

					isStop = (int)(tempPercent *10);
					isStop = isStop < 1 ? 1: isStop;
					
					
					speedUp = isStop *0.1f*Time.deltaTime;
					
					// A gap within 15 frames that is larger than one step enters catch-up;
					// otherwise the plane snaps straight to the sync time and the braking state is
					// cleared.
					if( timeSpan<= minTransportLatency && timeSpan>speedUp){
						double t_syn_assist = t_syn_last + (speedUp);
						SpeedUp(t_syn_assist, t_syn_last);
						t_syn_last = t_syn_assist;
						isStop++;
						
					}else{
						playOtherSideAction(t_syn_now);
						t_syn_last = t_syn_now;
						ResetStop();
					}
					
				}else{//*else LastData =: StopBrake
					// The newest snapshot sits exactly at the sync time, so the plane is placed on
					// it and the coast ends.
					if(System.Math.Abs(m_BufferedState[0].timestamp - t_syn_now) <= double.Epsilon)
					{
						t_syn_last = m_BufferedState[0].timestamp;
						SetTransform(m_BufferedState[0].pos, m_BufferedState[0].rot);
						ResetStop();
					}
					else
					{
						// No newer data has arrived, so the plane keeps coasting.
						isStop = 1;
						SpeedDown();
					}
				}
			}else{// *proc DelayBrake
				
				// *x =: 加速帧数 , 当帧数大于 15 时
				if(isStop >=15){
					// Each catch-up frame grows the step by 0.1 times deltaTime, up to a cap of
					// 1.5 times deltaTime.
					isStop = 15;
				}
				double speedUp = isStop *0.1f * Time.deltaTime;
				
				
				
				if(m_BufferedState[0].timestamp > t_syn_now){  
					if(timeSpan>speedUp){
						double t_syn_assist = t_syn_last + speedUp;
						SpeedUp(t_syn_assist,t_syn_last);
						t_syn_last = t_syn_assist;
						isStop++;
						
					}else{
						// The remaining gap is smaller than one step, so this finishes at the sync
						// time and returns to normal mode.
						SpeedUp(t_syn_now,t_syn_last);
						t_syn_last = t_syn_now;
						ResetStop();
					}

				}else if(m_BufferedState[0].timestamp >t_syn_last){
					// The newest snapshot lies between the last time shown and the sync time, so
					// the plane steps toward it and stops on it.
					if(m_BufferedState[0].timestamp > (t_syn_last +speedUp)){
						
						double t_syn_assist = t_syn_last+speedUp;
						SpeedUp(t_syn_assist,t_syn_last);
						t_syn_last = t_syn_assist;
						isStop++;
					}else{
						SpeedUp(m_BufferedState[0].timestamp,t_syn_last);
						t_syn_last = m_BufferedState[0].timestamp;
						ResetStop();
					}
				}else{
					// Nothing is newer than the last time shown, so the plane falls back to
					// coasting.
					isStop =1;
					SpeedDown();

				}
			}
		}else
		{//* else NormalBrake
			// When the frame step is within range, playback advances by exactly minLatency to even
			// out jitter; otherwise it jumps to the sync time.
			if(m_BufferedState[0].timestamp > t_syn_now){ //有新消息来
				if(timeSpan >= minLatency && timeSpan <= maxLatency){// 时间跨度在最小与最大延迟之间
					
					{//正常播放
						double t_syn_assist = t_syn_last + minLatency;
						playOtherSideAction(t_syn_assist);//播
						t_syn_last = t_syn_assist;
					}
				
				}
				else
				{
					playOtherSideAction(t_syn_now);
					t_syn_last = t_syn_now;
					
				}
			}else{//掉线，开始掉线刹车
				// An exact match places the plane on the newest snapshot without starting a coast.
				if(System.Math.Abs(m_BufferedState[0].timestamp - t_syn_now) <= double.Epsilon)
				{//情况特殊（不知道出于什么考虑），可以正常刹车，且不算作掉线刹车
					t_syn_last = m_BufferedState[0].timestamp;
					SetTransform(m_BufferedState[0].pos, m_BufferedState[0].rot);
				}
				else
				{//情况开始满足，可以正常掉线刹车
					isStop = 1;
					SpeedDown();
				}

			}
		}
	
	}

	private void TimeSharkBack(){
		// The search runs from the oldest slot to find the oldest snapshot newer than t_syn_last;
		// -1 means none exists.
		int lastBeforeIndex = -1;
		for (int i=m_TimestampCount-1;i>=0;i--) 
		{
			if (m_BufferedState[i].timestamp > t_syn_last)
			{
				lastBeforeIndex = i;
				break;
			}
		}
		if(lastBeforeIndex !=-1){
			
			// Progress is capped at one frame of time; for example, a snapshot 0.05 s ahead with
			// deltaTime 0.02 gives a 0.4 blend, and t_syn_last advances by 0.02.
			double maxlatency =Time.deltaTime;
			if(  m_BufferedState[lastBeforeIndex].timestamp- t_syn_last>maxlatency){
				Vector3 targetPos =Vector3.zero;
				Quaternion targetRot = Quaternion.identity;
				
				GetTransform(ref targetPos,ref targetRot);
				float percent =(float)(maxlatency/(m_BufferedState[lastBeforeIndex].timestamp- t_syn_last));
				Vector3 posTemp = Vector3.Lerp(targetPos , m_BufferedState[lastBeforeIndex].pos, percent);
				Quaternion rotTemp = Quaternion.Slerp (targetRot, m_BufferedState[lastBeforeIndex].rot, percent);
				
				SetTransform(posTemp, rotTemp);
				
				t_syn_last += maxlatency;
				
			}else{
				t_syn_last = m_BufferedState[lastBeforeIndex].timestamp;
				SetTransform(m_BufferedState[lastBeforeIndex].pos, m_BufferedState[lastBeforeIndex].rot);
			}
			ResetStop();
			
		}else{
			// No buffered snapshot is newer than the last time shown, so the plane coasts.
			isStop =1;
			SpeedDown();

		}
	}

	/// <summary>
	/// The target is the snapshot just after the new time. The plane blends from its current pose
	/// by (new - last) / (target - last), so it covers the share of remaining time used, and speed
	/// is recorded for later coasting.
	/// </summary>
	private void SpeedUp(double _t_syn_now ,  double _t_syn_last){
		for (int i=0;i<m_TimestampCount;i++) 
		{
			if (m_BufferedState[i].timestamp <= _t_syn_now || i == m_TimestampCount - 1)
			{
				// A new time past the newest snapshot stops at index 0, so the target is the
				// newest snapshot.
				State lhs = m_BufferedState[Mathf.Max(i-1, 0)];	
				double difTimespan = lhs.timestamp - _t_syn_last;
				float t = 0.0f;
				if(difTimespan>0.0001){
					  t =(float)((_t_syn_now - _t_syn_last) / difTimespan);
				}

				Vector3 posTemp = Vector3.zero;
				Quaternion rotTemp = Quaternion.identity;
				GetTransform(ref posTemp,ref rotTemp);
				Vector3 lerpPosTemp = Vector3.Lerp (posTemp, lhs.pos, t);
				Quaternion lerpRotTemp = Quaternion.Slerp (rotTemp, lhs.rot, t);
				SetTransform(lerpPosTemp, lerpRotTemp);
				if(difTimespan>0.0001){
					// speed is the displacement per second of this step; SpeedDown reuses it.
					speed = (lerpPosTemp - posTemp)/(float)(_t_syn_now  -_t_syn_last);
				}else{
					speed =Vector3.zero;
				}

				break;
			}
		}
	}
	
	private void ResetStop(){
		isStop =0;
		speedPercent = 0;
	}
	
	/// <summary>
	/// Each call extends the coast by one frame and, below the maximum, moves the plane along the
	/// faded velocity without turning it. It also pushes playback one frame later, capped at 80,
	/// and raises the floating floor only on the first coast frame.
	/// </summary>
	private void SpeedDown()
	{
		speedPercent++;
		if(speedPercent<speedPercentMax)
		{
			//同步增加飘得距离
			if(pvpPlayer){
				pvpPlayer.PlaneDelayedNum ++ ;
				pvpPlayer.PlaneDelayedNum  = pvpPlayer.PlaneDelayedNum >80?80:pvpPlayer.PlaneDelayedNum  ;

				if(pvpPlayer.PlaneDelayedNum>pvpPlayer.PlaneDelayedNumFloating && speedPercent == 1){
					pvpPlayer.PlaneDelayedNumFloating ++;
					pvpPlayer.PlaneDelayedNumFloating = pvpPlayer.PlaneDelayedNumFloating >80?80:pvpPlayer.PlaneDelayedNumFloating;
				}
			}

			Vector3 newSpeed = ((speedPercentMax - speedPercent) / (float)speedPercentMax) * speed;
			Vector3 posTemp = Vector3.zero;
			Quaternion rotTemp = Quaternion.identity;
			GetTransform (ref posTemp,ref rotTemp);
			posTemp +=(newSpeed*  Time.deltaTime);
			SetTransform(posTemp,rotTemp);
		}
	}

	/// <summary>
	/// The base class logs first; the change is then forwarded to SynPlaneAction only for planes
	/// linked to a PVPPlayerController.
	/// </summary>
	protected override void SetConnectionState (bool isConnectionSteady)
	{
		base.SetConnectionState (isConnectionSteady);
		if(Time.timeScale < 1f)
			return;
		if(  PhotonNetwork.connected == false ){
			return;
		}
		if (pvpPlayer != null) 
		{
			var syn = transform.GetComponent<SynPlaneAction>();
			if (syn != null) 
			{
				syn.SetConnectionSteady(isConnectionSteady);
			}
		}
	}


}
