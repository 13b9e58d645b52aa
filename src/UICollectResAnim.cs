/*
 * Holds an icon string and an amount string as bindable properties, starts a tween when Play is
 * called, and runs the callback handed to Play when OnPlayFinish is invoked.
 */
using EZData;
using System;

public class UICollectResAnim : MonoBehaviourContext
{

    /// <summary>
    /// Readonly so the Property object the view binds to stays the same; only its value changes.
    /// </summary>
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly Property<string> _privateAmountProperty = new Property<string>();
    public UIPlayTween playTween = null;

    private Action onFinishCallback = null;


    public Property<string> IconProperty
    {
        get
        {
            return _privateIconProperty;
        }
    }
    public string Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value);
        }
    }

    public Property<string> AmountProperty
    {
        get
        {
            return _privateAmountProperty;
        }
    }
    public string Amount
    {
        get
        {
            return AmountProperty.GetValue();
        }
        set
        {
            AmountProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Sets the bound icon and amount, restarts the tween from its start because resetOnPlay is
    /// set, then keeps the callback, replacing any callback from an earlier Play.
    /// </summary>
    public void Play(string icon, string amount, Action onFinishCallback)
    {
        Icon = icon;
        Amount = amount;
        playTween.resetOnPlay = true;
        playTween.Play(true);
        this.onFinishCallback = onFinishCallback;
    }

    /// <summary>
    /// Does nothing if no callback was given; the callback is not cleared, so each call runs it
    /// again.
    /// </summary>
    public void OnPlayFinish()
    {
        if (onFinishCallback != null)
        {
            onFinishCallback();
        }
    }
}
