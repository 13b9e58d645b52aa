/*
 * Plays a floating prompt for a resource amount: it sets an NGUI sprite and label, then runs a
 * DOTween sequence that raises the target, scales it up and fades it in and out. Only the latest
 * sequence is kept in mySequence, which IsPlaying checks.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class UIPromptResIconItem : MonoBehaviour
{
    public UIWidget target;
    public UISprite sprite_Icon;
    public UILabel label_Amount;
    private Sequence mySequence;

    public bool IsPlaying()
    {
        return mySequence != null && mySequence.IsPlaying();
    }

    public void Init()
    {
        target.alpha = 0;
    }

    public void Play(string resIcon, int amount, Vector3 position, Action onFinish)
    {
        sprite_Icon.spriteName = resIcon;
        sprite_Icon.MakePixelPerfect();
        label_Amount.text = amount.ToString();

        float aniDur = 0.2f;
        float stayTime = 1f;
        float fadeDur = 1f;

        target.transform.position = position;
        Vector3 initLocalPos = target.transform.localPosition;

        // Rises 100 local units over 1.2 s with OutCirc easing, while scale goes from 0.9 to 1.2
        // and alpha reaches 1 in the first 0.2 s; the fade-out is appended after the rise.
        Tween tween = DOTween.To(() => 0, (v) =>
        {
            var pos = initLocalPos;
            pos.y += v;
            target.transform.localPosition = pos;
        }, 100, 1.2f).SetEase(Ease.OutCirc);

        Tween scaleTween = DOTween.To(() => Vector3.one * 0.9f, (v) => target.transform.localScale = v, Vector3.one * 1.2f, aniDur);
        Tween fadeInTween = DOTween.To(() => 0, (v) => target.alpha = v, 1, aniDur);
        Tween delayTween = DOTween.To(() => target.alpha, (v) => target.alpha = v, 0, fadeDur).SetDelay(stayTime);

        if (mySequence == null) mySequence = DOTween.Sequence();
        // A still-playing sequence is killed without completing, so its OnComplete callback does
        // not run.
        if (mySequence.IsPlaying()) mySequence.Kill(false);
        mySequence = DOTween.Sequence();
        mySequence.Append(tween);
        mySequence.Join(scaleTween);
        mySequence.Join(fadeInTween);
        mySequence.Append(delayTween);
        mySequence.OnComplete(() =>
        {
            if (onFinish != null)
            {
                target.alpha = 0;

                onFinish();
            }
        });
    }
}
