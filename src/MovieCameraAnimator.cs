/*
 * Plays queued camera animation clips loaded from Resources and moves the movie camera along with
 * them. Callers fill the queue with PrepareAnimQueue, then call PlayNext once per clip. PlayNext
 * places this object at the optional bind transform, parents the movie camera under the Actor
 * child and starts the clip. A coroutine then fires fade and message events at times taken from
 * the clip's DramaAnimClipAttr. When a clip ends, or Skip finishes fading out,
 * MovieCameraAnimFinishClip is broadcast; the movie camera is hidden and BattleManager.isInMovie
 * is cleared only if the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovieCameraAnimator : MonoBehaviour
{

	protected Queue<string> clipQueue = new Queue<string>();

	static MovieCameraAnimator _inst;
	/// <summary>
	/// Creates a GameObject carrying this component on first access, so it never returns null;
	/// Awake runs during AddComponent and sets _inst as well.
	/// </summary>
	public static MovieCameraAnimator Inst
	{
		get
		{
			if(_inst == null)
			{
				GameObject gObj = new GameObject("MovieCameraAnimator");
				_inst = gObj.AddComponent<MovieCameraAnimator>();
			}
			return _inst;
		}
	}

	private Animation _animation;
	/// <summary>
	/// Reuses an existing Animation on this object, or adds one the first time it is needed.
	/// </summary>
	private Animation MyAnimation
	{
		get
		{
			if(_animation == null)
			{
				_animation = gameObject.GetComponent<Animation>();
				if(_animation == null)
				{
					_animation=gameObject.AddComponent<Animation>();
				}
			}
			return _animation;
		}
	}

	private Transform _actor;
	/// <summary>
	/// Looks up a child named Actor and creates it at zero local offset when absent; the clips
	/// animate it, and the movie camera is parented to it.
	/// </summary>
	private Transform Actor
	{
		get
		{
			if(_actor == null)
			{
				_actor = transform.Find("Actor");
				if(_actor == null)
				{
					GameObject gObj = new GameObject("Actor");
					_actor = gObj.transform;
					_actor.parent = transform;
					_actor.localPosition = Vector3.zero;
					_actor.localRotation = Quaternion.identity;
				}
			}
			return _actor;
		}
	}

	public bool IsPlaying
	{
		get
		{
			return MyAnimation.isPlaying;
		}
	}

	Transform bindTrans;
	Transform trans;

	void Awake()
	{
		if(_inst == null){
			_inst = this;
		}
		else{
			// A second instance destroys its own GameObject, leaving the first as the singleton.
			Destroy(gameObject);
		}
		trans = transform;
	}
	
	void OnDestroy()
	{
		if(_inst == this)
		{
			_inst = null;
		}
	}

	public void PrepareAnimQueue(Queue<string> clipQueue)
	{
		// Each overload discards any clips still queued, then adds the new ones in order.
		this.clipQueue.Clear();
		foreach(string clipName in clipQueue)
		{
            this.clipQueue.Enqueue(clipName);
		}
	}

	public void PrepareAnimQueue(List<string> clipList)
	{
		clipQueue.Clear();
		foreach (string clipName in clipList)
		{
			clipQueue.Enqueue(clipName);
		}
	}

	public void PrepareAnimQueue(string clipName)
	{
		clipQueue.Clear();
		clipQueue.Enqueue(clipName);
	}

	public void PlayNext(Transform bindTrans)
	{
		// Calls on an empty queue do nothing.
		if(clipQueue.Count > 0)
		{
			this.bindTrans = bindTrans;
			// Without a bind transform the clip plays from the world origin. With one, this object
			// takes its position and rotation now, and Update keeps copying only the position
			// afterwards.
			if(this.bindTrans == null)
			{
				trans.position = Vector3.zero;
				trans.rotation = Quaternion.identity;
			}
			else
			{
				trans.position = bindTrans.position;
				trans.rotation = bindTrans.rotation;
			}

			// The name is dequeued before loading, so a clip missing from Resources is dropped and
			// the next call moves on to the following name.
			string clipName = clipQueue.Dequeue();
			AnimationClip clip = GetAnimationClip(clipName);
			if(clip != null)
			{
				//停止当前其他动画
				if(MyAnimation.isPlaying)
				{
					// Stopping the coroutines also ends the previous WaitAnimFinish, so no finish
					// broadcast is sent for the interrupted clip.
					MyAnimation.Stop();
					StopAllCoroutines();
				}

				//摄像机节点至于ANimator上
				Transform cameraNode = MonoSingleton<CameraManager>.inst.movieCamera.transform;
				cameraNode.parent = Actor;
				cameraNode.localPosition = Vector3.zero;
				cameraNode.localRotation = Quaternion.identity;

				BattleManager.Inst.isInMovie = true;
				MonoSingleton<CameraManager>.inst.ShowMovieCamera(true);

				//播放动画
				MyAnimation.AddClip(clip, clipName);
				MyAnimation.clip = clip;
				MyAnimation.Play();

				//  等待动画结束
				StartCoroutine(WaitAnimFinish(clip.name));
			}
			else
			{
                MyDebug.Debug.LogWarning(clipName + " is not config ");
			}
		}
	}

	public void PlayNext()
	{
		PlayNext(null);
	}

    public bool HasNext() {
        bool hasNext = false;
        if (clipQueue.Count > 0) {
            // Peeks without dequeuing, and reports false when the front name has no loadable clip,
            // even if more names follow.
            string clipName = clipQueue.Peek();
            AnimationClip clip = GetAnimationClip(clipName);
            if (clip != null) {
                hasNext = true;
            }
        }
        return hasNext;
    }
	
	void Update()
	{
		if(MyAnimation.isPlaying)
		{
			FollowBindTrans();
		}
	}

    /// <summary>
    /// Cancels WaitAnimFinish and replaces it with a fade-out, after which the clip is stopped.
    /// </summary>
    public void Skip() {
        StopAllCoroutines();
        StartCoroutine(WaitSkipFinish());
    }
    private IEnumerator WaitSkipFinish()
    {
        string clipName = MyAnimation.clip.name;

        DramaAnimClipAttr clipAttr = DramaAnimationClipMgr.Inst.GetDramaAnimClipAttr(clipName);
        // Only the fade-out events are replayed: StartFadeout fires at once, and FinishFadeout
        // fires after fadoutSustain seconds of real time, for example 0.5 s with a sustain of 0.5.
        DramaAnimEvtType[] evts = { DramaAnimEvtType.StartFadeout, DramaAnimEvtType.FinishFadeout};
        float[] evtTime = new float[evts.Length];
        evtTime[0] = 0f;
        evtTime[1] = clipAttr.fadoutSustain;
        float startTime = Time.time;

        int idx = 0;
        while (idx < evtTime.Length)
        {
            // At most one event fires per frame, because the index advances by one before
            // yielding.
            if (Time.time - startTime >= evtTime[idx])
            {
                if (evts[idx] == DramaAnimEvtType.StartFadein)
                {
                    MonoSingleton<FadeControl>.inst.Fadein(clipAttr.fadeinSustain);
                }
                else if (evts[idx] == DramaAnimEvtType.StartFadeout)
                {
                    MonoSingleton<FadeControl>.inst.Fadeout(clipAttr.fadoutSustain);
                }
                Messenger<DramaAnimEvtType>.Broadcast("DramaAnimEvt", evts[idx]);
                idx++;
            }
            yield return null;
        }
        MyAnimation.Stop();
        // While names remain queued, the movie camera stays shown for the next PlayNext.
        if (clipQueue.Count <= 0) {
            MonoSingleton<CameraManager>.inst.UnShowMovieCamera(true);
            BattleManager.Inst.isInMovie = false;
            MonoSingleton<FadeControl>.inst.Fadein(1.0f);
        }

        Messenger.Broadcast("MovieCameraAnimFinishClip");//通知结束
    }

    IEnumerator WaitAnimFinish(string clipName)
    {
        // Events are timed in clip time read from this state, not in wall time.
        AnimationState animState = MyAnimation[clipName];

        DramaAnimClipAttr clipAttr = DramaAnimationClipMgr.Inst.GetDramaAnimClipAttr(clipName);
        DramaAnimEvtType[] evts = { DramaAnimEvtType.StartFadein, DramaAnimEvtType.FinishFadein, 
									DramaAnimEvtType.StartDisplayMsg,
									DramaAnimEvtType.StartFadeout, DramaAnimEvtType.FinishFadeout};
        bool[] evtFlag = new bool[evts.Length];
        float[] evtTime = new float[evts.Length];
        // Example: startFadein 1 and fadeinSustain 0.5 give StartFadein at 1 s and FinishFadein at
        // 1.5 s into the clip.
        evtTime[0] = clipAttr.startFadein;
        evtTime[1] = clipAttr.startFadein + clipAttr.fadeinSustain;
		evtTime[2] = clipAttr.startDisplayMsg;
		evtTime[3] = clipAttr.startFadeout;
        evtTime[4] = clipAttr.startFadeout + clipAttr.fadoutSustain;

        while (MyAnimation.isPlaying)
        {
            // normalizedTime times length gives seconds into the clip, so an event whose time
            // exceeds the clip length never fires.
            float curTimeInClip = animState.normalizedTime * animState.length;
            for (int i = 0; i < evts.Length; ++i)
            {
                // evtFlag makes each event fire at most once, and several events can fire in the
                // same frame.
                if (!evtFlag[i] && curTimeInClip >= evtTime[i])
                {
                    evtFlag[i] = true;
                    MyDebug.Debug.LogWarning("curTimeInClip:"+curTimeInClip+"   " + evts[i] + "   finish");
                    if (evts[i] == DramaAnimEvtType.StartFadein)
                    {
                        MonoSingleton<FadeControl>.inst.Fadein(clipAttr.fadeinSustain);
                    }
                    else if (evts[i] == DramaAnimEvtType.StartFadeout)
                    {
                        MonoSingleton<FadeControl>.inst.Fadeout(clipAttr.fadoutSustain);
                    }
                    Messenger<DramaAnimEvtType>.Broadcast("DramaAnimEvt", evts[i]);
                }
            }
            yield return null;
        }

        // Runs once the Animation stops; the 1 s fade-in and the camera restore happen only after
        // the last queued clip.
        if (clipQueue.Count <= 0) {
            MonoSingleton<CameraManager>.inst.UnShowMovieCamera(true);
            BattleManager.Inst.isInMovie = false;
            MonoSingleton<FadeControl>.inst.Fadein(1.0f);
        }

        Messenger.Broadcast("MovieCameraAnimFinishClip");//通知结束
    }

	/********* Sub *********/
	AnimationClip GetAnimationClip(string clipName)
	{
		// Returns null when no asset exists under Animation/Drama/ or when the asset is not an
		// AnimationClip.
		AnimationClip clip = Resources.Load("Animation/Drama/" + clipName) as AnimationClip;
		return clip;
	}

	void FollowBindTrans()
	{
		// Only the position follows the bound transform; the rotation stays as PlayNext set it.
		if(bindTrans != null)
		{
			trans.position = bindTrans.position;
		}
	}
}
