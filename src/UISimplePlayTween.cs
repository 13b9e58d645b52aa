/*
 * Every helper acts on the same set of tweens: the UITweener components on tweenTarget, or on this
 * object when tweenTarget is unset, with children included if includeChildren is set, filtered to
 * this component's tweenGroup.
 */
using UnityEngine;

// UIPlayTween 的简化用法: 正向播放, 并可把目标的动画直接置于开头或结尾
public class UISimplePlayTween : UIPlayTween
{
    public void Play()
    {
        Play(true);
    }

    public void ResetToBeginning()
    {
        foreach (UITweener tween in Tweens())
        {
            tween.ResetToBeginning();
        }
    }

    public void EnableTweens(bool enable)
    {
        foreach (UITweener tween in Tweens())
        {
            tween.enabled = enable;
        }
    }

    public void SetCurrentValueToStart()
    {
        SetCurrentValue(true);
    }

    public void SetCurrentValueToEnd()
    {
        SetCurrentValue(false);
    }

    // 按方向回到开头: 正向的开头即起始值, 反向的开头即结束值
    void SetCurrentValue(bool start)
    {
        foreach (UITweener tween in Tweens())
        {
            tween.Play(start);
            tween.ResetToBeginning();
            // A disabled tweener stops advancing, so it holds the value that was just set.
            tween.enabled = false;
        }
    }

    UITweener[] Tweens()
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        // Passing true to GetComponentsInChildren also includes tweeners on inactive children.
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        return System.Array.FindAll(tweens, tween => tween.tweenGroup == tweenGroup);
    }
}
