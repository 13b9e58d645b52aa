/*
 * Plays a staggered reveal of a grid's children, one child's UISimplePlayTween after another, with
 * a sound for each. When the sequence ends, is skipped or is cancelled, it raises a one-shot
 * finish callback. All waits use real time, so they keep running when the game's time scale is
 * paused.
 */
using UnityEngine;
using System.Collections;
using Debug = MyDebug.Debug;

public class RewardPageAnim : MonoBehaviour
{
	public UIGrid grid;
	/// <summary>
	/// Raised at most once per assignment, because the trigger clears it after the call.
	/// </summary>
	public System.Action onPageAnimFinish;

	public float animDuration = 1.0f;

	void Awake()
	{
		// Replaces any grid set in the inspector with the UIGrid on the same object. If there is
		// none, Play only logs an error.
		grid = GetComponent<UIGrid>();
	}



	/// <summary>
	/// These methods are also exposed in the inspector context menu, so they can be tested in the
	/// editor.
	/// </summary>
	[ContextMenu("SetToInit")]
	public void SetToInit()
	{
		var list = grid.GetChildList();
		for (int i = 0; i < list.size; ++i)
		{
			UISimplePlayTween playTween = list[i].GetComponent<UISimplePlayTween>();
			playTween.SetCurrentValueToStart();
		}
	}

	[ContextMenu("SetToEnd")]
	public void SetToEnd()
	{
		var list = grid.GetChildList();
		for (int i = 0; i < list.size; ++i)
		{
			UISimplePlayTween playTween = list[i].GetComponent<UISimplePlayTween>();
			playTween.SetCurrentValueToEnd();
		}
		// Jumping to the end counts as finishing, so listeners still run.
		TriggerOnPageAnimFinsh();
	}
	
	[ContextMenu("Play")]
	public void Play()
	{
		StartCoroutine(Play_Coroutine());
	}

	[ContextMenu("Replay")]
	public void Replay()
	{
		SetToInit();
		Play();
	}


	IEnumerator Play_Coroutine()
	{
		if(grid == null)
		{
			Debug.LogError("需要配置 grid 字段");
			yield break;
		}

		var list = grid.GetChildList();
		// Child one starts after 0.2 s plus animDuration. With 3 children and animDuration 1, the
		// last one starts at 3.2 s of real time.
		yield return StartCoroutine(YieldTime(0.2f));
		bool isPlaying = false;
		for (int i = 0; i < list.size; ++i)
		{
			UISimplePlayTween playTween = list[i].GetComponent<UISimplePlayTween>();
			if (playTween != null)
			{
				playTween.SetCurrentValueToStart();
				playTween.ResetToBeginning();

				yield return StartCoroutine(YieldTime(animDuration));
				UnitsAudioHelper.PlayeUIClip("RewardAnim");
				playTween.Play();

				// Only the last child's tween marks completion. If that child has no tween,
				// isPlaying stays false and the callback fires right after the loop.
				if (i == (list.size - 1))
				{
					isPlaying = true;
					playTween.onFinished.Add(new EventDelegate(() => { isPlaying = false; playTween.onFinished.Clear(); }));
				}

			}
		}

		while(isPlaying)
		{
			yield return null;
		}

		TriggerOnPageAnimFinsh();
	}

	[ContextMenu("CancelPlay")]
	public void CancelPlay()
	{
		// Stops the reveal sequence and any pending waits before snapping every tween to its end
		// state.
		this.StopAllCoroutines();
		var list = grid.GetChildList();
		for (int i = 0; i < list.size; ++i)
		{
			UISimplePlayTween playTween = list[i].GetComponent<UISimplePlayTween>();
			playTween.SetCurrentValueToEnd();
		}
		TriggerOnPageAnimFinsh();
	}


	void TriggerOnPageAnimFinsh()
	{
		if(onPageAnimFinish != null)
		{
			onPageAnimFinish();
			onPageAnimFinish = null;
		}
	}

	/// <summary>
	/// Counts unscaled real time, so a time scale of zero does not stall the sequence.
	/// </summary>
	IEnumerator YieldTime(float needTime)
	{
		var beginTime = Time.realtimeSinceStartup;
		while ((Time.realtimeSinceStartup - beginTime) < needTime)
		{
			yield return null;
		}
	}

}
