/*
 * Switches configured groups of objects on and off around an equip animation in three phases.
 * OnEnable puts everything back into the pre-play state. The StartWaitAni coroutine applies the
 * play-phase toggles, runs the normal tween, and waits until CancelWaitState has been called and
 * at least one second has passed. It then starts the dismiss and attribute fade-in tweens and
 * applies the end-phase toggles 0.7 s later. isAniPlayFinished is cleared when the coroutine
 * starts and is set back to true only through AniFinishDel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EquipAnimation : MonoBehaviour 
{
    [Header("播放动画前，需要隐藏的物体")]
    public GameObject[] startNeedUnactiveObjs;

    [Header("播放动画前，需要显示的物体")] 
	public GameObject[] startNeedActiveObjs;

    [Header("播放动画时，需要隐藏的物体")]
    public GameObject[] playNeedUnactiveObjs;

    [Header("播放动画时，需要显示的物体")]
    public GameObject[] playNeedActiveObjs;

    [Header("动画结束时，需要隐藏的物体")]
    public GameObject[] endNeedUnactiveObjs;

    [Header("动画结束时，需要显示的物体")]
    public GameObject[] endNeedActiveObjs;
    [Header("动画结束后，需要显示的装备属性的淡入效果组件")]
    public UISimplePlayTween attrPlayTween;

    [Header("动画开始前，需要显示的静态图片")]
    public GameObject normalTap;
    [Header("常规动画组件")]
    public UISimplePlayTween normalPlayTween;
    [Header("常规动画消失组件")]
    public UISimplePlayTween normalDismissPlayTween;

    /// <summary>
    /// Read through IsAnimationPlayFinished. StartWaitAni sets it to false; only AniFinishDel sets
    /// it back to true.
    /// </summary>
    bool isAniPlayFinished = true;
    /// <summary>
    /// Keeps StartWaitAni in its waiting loop until CancelWaitState clears it.
    /// </summary>
    bool waitState = true;

	void Start () 
	{
	
	}

    /// <summary>
    /// Runs on every enable, so a reused object starts again from the pre-play state with all three
    /// tweens rewound.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < startNeedUnactiveObjs.Length; i++)
        {
			startNeedUnactiveObjs[i].SetActive(false);
        }
        for (int i = 0; i < startNeedActiveObjs.Length; i++)
		{
            startNeedActiveObjs[i].SetActive(true);
		}

        normalTap.SetActive(true);
        normalPlayTween.ResetToBeginning();
        attrPlayTween.ResetToBeginning();
        normalDismissPlayTween.ResetToBeginning();
    }

	void Update () 
	{
	
	}


    public IEnumerator StartWaitAni()
    {
        waitState = true;
        isAniPlayFinished = false;
        float marketPurchaseTime = Time.time;
        for (int i = 0; i < playNeedUnactiveObjs.Length; i++)
        {
            playNeedUnactiveObjs[i].SetActive(false);
        }
        for (int i = 0; i < playNeedActiveObjs.Length; i++)
        {
            playNeedActiveObjs[i].SetActive(true);
        }

        normalPlayTween.gameObject.SetActive(true);
         
        normalPlayTween.Play();
        normalTap.SetActive(false);

        // Both conditions must clear. If cancel arrives at 0.3 s, the loop still runs until 1.0 s;
        // if it arrives at 2.5 s, the loop exits at 2.5 s.
        while(waitState || Time.time - marketPurchaseTime < 1)
        {
            yield return null;
        }

        normalDismissPlayTween.Play();
        attrPlayTween.Play();

        // The end-phase toggles come 0.7 s after the dismiss and attribute tweens start.
        yield return Yielders.GetWaitForSeconds(0.7f);

        for (int i = 0; i < endNeedUnactiveObjs.Length; i++)
        {
            endNeedUnactiveObjs[i].SetActive(false);
        }

        for (int i = 0; i < endNeedActiveObjs.Length; i++)
        {
            endNeedActiveObjs[i].SetActive(true);
        }
    }

    public void CancelWaitState()
    {
        waitState = false;
    }

    public bool IsAnimationPlayFinished() { return isAniPlayFinished; }

    public void AniFinishDel()
    {
        isAniPlayFinished = true;
    }
    public void DismissAniFinishDel()
    {
        // Hides the normal tween's object once it has been dismissed. OnEnable does not show it
        // again; StartWaitAni does.
        normalPlayTween.gameObject.SetActive(false);
    }
}
