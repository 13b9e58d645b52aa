/*
 * Runs the in-game pause page: Awake builds a PausePanelContext, binds it to the view, gives it
 * the three tweens and loads settings, and subscribes to Recalibrate and GameOver until OnDestroy.
 * OnBringIn mutes in-game audio, shows the pause sub-page and pauses time. OnDismiss undoes each
 * of those steps.
 */
using MyDebug;
using UnityEngine;

public class PausePanel : BasePage
{
    public PausePanelContext Context;

    public UIPlayTween pauseTween;

    public UIPlayTween helpTween;

    public UIPlayTween settingTween;

    /// <summary>
    /// True between OnBringIn and OnDismiss, so GameOver asks to hide the pause page only while it
    /// is showing.
    /// </summary>
    private bool isBringIn;

    private bool preAutorotateToLandscapeLeft;

    private bool preAautorotateToLandscapeRight;

    /// <summary>
    /// Set by StoreScreenAutorotate and cleared by RetrieveScreenAutorotate, so the saved landscape
    /// flags are written back once, and only after they were captured.
    /// </summary>
    private bool storedAutorotate;

    private void Awake()
    {
        Messenger.AddListener("Recalibrate", RecalibateOver);
        Messenger.AddListener("GameOver", GameOver);
        Context = new PausePanelContext();
        View.SetContext(Context);
        // The tweens must be assigned before any sub-page is brought in, because BringinSubpage
        // toggles their game objects.
        Context.helpTween = helpTween;
        Context.pauseTween = pauseTween;
        Context.settingTween = settingTween;
        Context.RefreshSetting();
        Context.IsSettingBtnVisible = true;
        Context.IsPvpMode = MonoSingleton<BeforeGameInfo>.inst.PvpMode;
        PageEventComponent.Attach(base.gameObject);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("Recalibrate", RecalibateOver);
        Messenger.RemoveListener("GameOver", GameOver);
    }

    private void RecalibateOver()
    {
        MonoSingleton<PageController>.inst.ShowCalibratePage(false);
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        Messenger<bool>.Broadcast("TurnInGameAudio", false);
        Context.SetSubPage(PausePanelContext.SubPage.Pause);
        isBringIn = true;
        Context.BringinSubpage(PausePanelContext.SubPage.Pause);
        // With IgnorePauseMode set, the panel still shows but time keeps running; OnDismiss checks
        // the same flag, so pause and resume stay paired.
        if (!MonoSingleton<BeforeGameInfo>.inst.IgnorePauseMode)
        {
            TimeEx.PauseTime();
        }
    }

    public override void OnDismiss(PageData data)
    {
        Context.SetSubPage(PausePanelContext.SubPage.None);
        Messenger<bool>.Broadcast("TurnInGameAudio", true);
        isBringIn = false;
        if (!MonoSingleton<BeforeGameInfo>.inst.IgnorePauseMode)
        {
            TimeEx.ResumeTime();
        }
    }

    private void GameOver()
    {
        if (isBringIn)
        {
            MonoSingleton<PageController>.inst.ShowPausePage(false);
        }
    }

    private void StoreScreenAutorotate()
    {
        storedAutorotate = true;
        preAutorotateToLandscapeLeft = Screen.autorotateToLandscapeLeft;
        preAautorotateToLandscapeRight = Screen.autorotateToLandscapeRight;
        // Both landscape orientations are enabled only after the previous values are saved for
        // RetrieveScreenAutorotate.
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
    }

    private void RetrieveScreenAutorotate()
    {
        if (storedAutorotate)
        {
            Screen.autorotateToLandscapeLeft = preAutorotateToLandscapeLeft;
            Screen.autorotateToLandscapeRight = preAautorotateToLandscapeRight;
            storedAutorotate = false;
        }
    }
}
