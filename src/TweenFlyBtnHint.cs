/*
 * Restarts a hint's alpha and scale tweens from their beginning whenever the object is enabled,
 * and stops and rewinds them on disable, so each showing plays from the start; an unassigned tween
 * is skipped.
 */
using UnityEngine;

public class TweenFlyBtnHint : MonoBehaviour
{
    public TweenAlpha tweenAlpha;

    public TweenScale tweenScale;

    private void OnEnable()
    {
        this.SetTween(true);
    }

    private void OnDisable()
    {
        this.SetTween(false);
    }

    private void SetTween(bool enabled)
    {
        if (this.tweenAlpha != null)
        {
            this.tweenAlpha.enabled = enabled;
            this.tweenAlpha.ResetToBeginning();
        }
        if (this.tweenScale != null)
        {
            this.tweenScale.enabled = enabled;
            this.tweenScale.ResetToBeginning();
        }
    }
}
