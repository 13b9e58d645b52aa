/*
 * Runs a single on-screen story message through a fade-in, hold and fade-out cycle, driven from
 * Update by a small state machine. ShowMsg sets the text, the skip flag and two callbacks, then
 * enters Fadein. Each Update advances the current state using real time, writing scale to
 * itemTrans and alpha to the bound Alpha property through ApplyStateValue. When fade-out ends, the
 * state returns to none and the finish callback runs, while OnTapBackground can cut the cycle
 * short and fire the skip callback. A static reference set in Awake and cleared in OnDestroy gives
 * other code access to the live instance.
 */
using MyDebug;
using System;
using UnityEngine;
using CYBEVIO;


/// <summary>
/// 剧情消息界面管理器.
/// </summary>
public class DramaPageMgr : EZData.MonoBehaviourContext
{
    /// <summary>
    /// 状态.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// 无状态：不显示
        /// </summary>
        none,

        /// <summary>
        /// 进入状态
        /// </summary>
        Fadein,

        /// <summary>
        /// 持续状态
        /// </summary>
        Sustain,

        /// <summary>
        /// 离开状态
        /// </summary>
        Fadeout,
    }

    /// <summary>
    /// 是否显示对话框
    /// </summary>
    private readonly EZData.Property<bool> _privateIsVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsVisibleProperty { get { return _privateIsVisibleProperty; } }
    public bool IsVisible
    {
        get { return IsVisibleProperty.GetValue(); }
        set { IsVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// alpha值
    /// </summary>
    private readonly EZData.Property<float> _privateAlphaProperty = new EZData.Property<float>();
    public EZData.Property<float> AlphaProperty { get { return _privateAlphaProperty; } }
    public float Alpha
    {
        get { return AlphaProperty.GetValue(); }
        set { AlphaProperty.SetValue(value); }
    }

    /// <summary>
    /// 消息
    /// </summary>
    private readonly EZData.Property<string> _privateMsgProperty = new EZData.Property<string>();
    public EZData.Property<string> MsgProperty { get { return _privateMsgProperty; } }
    public string Msg
    {
        get { return MsgProperty.GetValue(); }
        set { MsgProperty.SetValue(value); }
    }

    /// <summary>
    /// 允许跳过
    /// </summary>
    private readonly EZData.Property<bool> _privateAllowSkipProperty = new EZData.Property<bool>();
    public EZData.Property<bool> AllowSkipProperty { get { return _privateAllowSkipProperty; } }
    public bool AllowSkip
    {
        get { return AllowSkipProperty.GetValue(); }
        set { AllowSkipProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds whichever instance ran Awake last; it is null before any Awake and after that instance
    /// is destroyed.
    /// </summary>
    private static DramaPageMgr _inst;
    public static DramaPageMgr Inst { get { return _inst; } }

    public Transform itemTrans;

    /// <summary>
    /// 进入状态缓动类型
    /// </summary>
    public EasingCurvesUtil.EaseType easeTypeFadein = EasingCurvesUtil.EaseType.easeOutCubic;

    /// <summary>
    /// 离开状态缓动类型
    /// </summary>
    public EasingCurvesUtil.EaseType easeTypeFadeout = EasingCurvesUtil.EaseType.easeOutCubic;

    /// <summary>
    /// Fade-in grows the item from 70% to full size, and fade-out runs from 1 to SCALE_FADEOUT;
    /// with that value at 1, the size stays fixed during fade-out and only alpha drops.
    /// </summary>
    private float SCALE_FADEIN { get { return 0.7f; } }

    private float SCALE_FADEOUT { get { return 1f; } }

    public bool IsPlaying { get { return state != State.none; } }

    protected void Awake()
    {
        _inst = this;
    }

    protected void Start()
    {
        IsVisible = false;
    }

    protected void Update()
    {
        switch (state)
        {
            case State.Fadein:
                UpdateFadeinState();
                break;

            case State.Sustain:
                UpdateSustainState();
                break;

            case State.Fadeout:
                UpdateFadeoutState();
                break;
        }
    }

    protected void OnDestroy()
    {
        _inst = null;
    }

    private float fadeInTime { get { return 0.25f; } }

    private float fadeOutTime { get { return 0.25f; } }

    /// <summary>
    /// Left untouched, a message lasts about 0.25 + 3.5 + 0.25 = 4 seconds of real time, rounded up
    /// to whole frames.
    /// </summary>
    private float sustainsTime { get { return 3.5f; } }

    private State state;

    /// <summary>
    /// Real-time stamp taken on each state entry; every update measures elapsed time against it, so
    /// the timing ignores Time.timeScale.
    /// </summary>
    private float enterStateTime;

    /// <summary>
    /// 当前缩放
    /// </summary>
    private float currentScale;
    /// <summary>
    /// 当前alpha值
    /// </summary>
    private float currentAlpha;

    private System.Action onFinishFadeout;
    private System.Action onTapSkip;

    /// <summary>
    /// 应用状态值
    /// </summary>
    private void ApplyStateValue()
    {
        itemTrans.localScale = Vector3.one * currentScale;
        Alpha = currentAlpha;
    }

    /// <summary>
    /// 进入进入状态
    /// </summary>
    private void EnterFadeinState()
    {
        state = State.Fadein;
        enterStateTime = Time.realtimeSinceStartup;
        IsVisible = true;
        currentAlpha = 0;
        currentScale = SCALE_FADEIN;
        ApplyStateValue();
    }

    /// <summary>
    /// 更新进入状态
    /// </summary>
    private void UpdateFadeinState()
    {
        float deltaTime = Time.realtimeSinceStartup - enterStateTime;
        if (deltaTime < fadeInTime)
        {
            // t is the elapsed fraction of the fade; for example, 0.125 s into a 0.25 s fade gives
            // t = 0.5, which drives the easing for both alpha (0 to 1) and scale.
            float t = Mathf.Clamp01(deltaTime / fadeInTime);
            currentAlpha = EasingCurvesUtil.Easing(0, 1, t, easeTypeFadein);

            currentScale = EasingCurvesUtil.Easing(SCALE_FADEIN, 1, t, easeTypeFadein);
            ApplyStateValue();
        }
        else
        {
            // Snaps to the exact end values, because the last eased frame can stop short of 1.
            currentAlpha = 1;
            currentScale = 1;
            ApplyStateValue();
            EnterSustainState();
        }
    }

    /// <summary>
    /// 进入离开状态
    /// </summary>
    private void EnterFadeoutState()
    {
        state = State.Fadeout;
        enterStateTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 更新离开状态
    /// </summary>
    private void UpdateFadeoutState()
    {
        float deltaTime = Time.realtimeSinceStartup - enterStateTime;
        if (deltaTime < fadeOutTime)
        {
            float t = deltaTime / fadeOutTime;
            currentAlpha = EasingCurvesUtil.Easing(1, 0, t, easeTypeFadeout);
            currentScale = EasingCurvesUtil.Easing(1, SCALE_FADEOUT, t, easeTypeFadeout);
            ApplyStateValue();
        }
        else
        {
            currentAlpha = 0;
            IsVisible = false;
            ApplyStateValue();
            // The state is cleared and the callback is taken out of its field before it runs, so
            // the callback can call ShowMsg for a next message without that message's callback
            // being wiped.
            state = State.none;

            if (null != onFinishFadeout)
            {
                System.Action finish = onFinishFadeout;
                onFinishFadeout = null;
                finish();
            }
        }
    }

    /// <summary>
    /// 进入持续状态
    /// </summary>
    private void EnterSustainState()
    {
        state = State.Sustain;
        enterStateTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 更新持续状态
    /// </summary>
    private void UpdateSustainState()
    {
        float deltaTime = Time.realtimeSinceStartup - enterStateTime;
        if (deltaTime >= sustainsTime)
        {
            EnterFadeoutState();
        }
    }

    /// <summary>
    /// Restarts from Fadein even when a message is already playing; the callbacks from that message
    /// are replaced and are not invoked.
    /// </summary>
    public void ShowMsg(string msg, System.Action onFinishFadeout, System.Action onTapSkip, bool allowSkip = true)
    {
        Msg = msg;
        AllowSkip = allowSkip;
        this.onFinishFadeout = onFinishFadeout;
        this.onTapSkip = onTapSkip;
        EnterFadeinState();
    }

    private void HideMsg(System.Action onFinishFadeout)
    {
        this.onFinishFadeout = onFinishFadeout;
        EnterFadeoutState();
    }

    public void OnTapBackground()
    {
        MyDebug.Debug.Log("OnTapBackground : " + Time.time);
        // A skip only starts fade-out from Fadein or Sustain and keeps the stored finish callback;
        // a tap during Fadeout does not restart it. The skip callback runs on the first tap
        // whether or not skipping is allowed, and only once per ShowMsg, since it is cleared
        // before it runs.
        if (AllowSkip)
        {
            if (state == State.Fadein || state == State.Sustain)
                HideMsg(onFinishFadeout);
        }

        if (null != onTapSkip)
        {
            System.Action skipCB = onTapSkip;
            onTapSkip = null;
            skipCB();
        }
    }
}
