/*
 * A map message popup kept as a static single instance, so other code can update its text, close
 * it or ask whether it is showing through static members. While enabled, it listens for screen
 * taps and drags and for the CloseMapDialogMsg broadcast. isActive is set on bring-in and cleared
 * on dismiss, or cleared at once when a close asks for no animation; every static helper checks it
 * first.
 */
using UnityEngine;

public class PvpBonusMsgDialog : BasePage
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the most recently awakened instance is the one the
    /// static members reach.
    /// </summary>
    private static PvpBonusMsgDialog _inst = null;

    private PvpBonusMsgDialogModel model;
    private bool isActive;
    private float timeFlag;

    private void Awake()
    {
        this.model = new PvpBonusMsgDialogModel();
        View.SetContext(this.model);
        _inst = this;
    }

    void OnDestroy()
    {
        _inst = null;
    }

    private void OnEnable()
    {
        ExtFingerGestures.OnTapEvt += OnTapScreen;
        ExtFingerGestures.OnDragEvt += OnDragScreen;
        this.AddListener();
    }

    private void OnDisable()
    {
        ExtFingerGestures.OnTapEvt -= OnTapScreen;
        ExtFingerGestures.OnDragEvt -= OnDragScreen;
        this.RemoveListener();
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        // Records the open time and cancels any pending close, so taps or drags within 0.1 s after
        // bring-in do not close the dialog.
        DontCloseOnThisTap();
        isActive = true;
        // Title and msg are replaced only when present, so a missing key leaves the previous text
        // on screen.
        if (data.ContainsKey("title"))
        {
            model.Title = data["title"].ToString();
        }

        if (data.ContainsKey("msg"))
        {
            model.Msg = data["msg"].ToString();
        }
    }

    public override void OnDismiss(PageData data)
    {
        this.isActive = false;
    }

    private void AddListener()
    {
        Messenger<UIMapCloseDialogPlayAni>.AddListener("CloseMapDialogMsg", OnCloseMapDialogMsg);
    }

    private void RemoveListener()
    {
        Messenger<UIMapCloseDialogPlayAni>.RemoveListener("CloseMapDialogMsg", OnCloseMapDialogMsg);
    }

    private void OnCloseMapDialogMsg(UIMapCloseDialogPlayAni playAni)
    {
        if (isActive)
        {
            // Need hides with the scale tween and leaves clearing isActive to OnDismiss; DontNeed
            // hides without a tween and clears isActive right away.
            if (playAni == UIMapCloseDialogPlayAni.Need)
            {
                this.Hide(PageData.Hash(
                    "scaleFrom", new Vector3(0.2f, 0.2f, 0.2f),
                    "scaleTo", new Vector3(1f, 1f, 1f),
                    "dontTweenOnDismiss", false
                ));
            }
            else
            {
                this.Hide(PageData.Hash(
                    "scaleFrom", new Vector3(0.2f, 0.2f, 0.2f),
                    "scaleTo", new Vector3(1f, 1f, 1f),
                    "dontTweenOnDismiss", true
                ));
                this.isActive = false;
            }
        }
    }

    public static void RefreshMsg(string msg)
    {
        if (_inst != null && _inst.isActive)
        {
            _inst.model.Msg = msg;
        }
    }
    
    public static void DismissIfActive()
    {
        if (_inst != null && _inst.isActive)
        {
            // Closes through the same animated path that a tap uses.
            _inst.DelayClose();
        }
    }

    public static bool IsActive
    {
        get
        {
            return _inst == null ? false : _inst.isActive;
        }
    }

    public void OnTapBackgroud()
    {
       
    }
 
    void DontCloseOnThisTap()
    {
        timeFlag = Time.realtimeSinceStartup;
        CancelInvoke("DelayClose");
    }

    void OnDragScreen(DragGesture gesture)
    {
        // Any tap or drag more than 0.1 s after bring-in schedules the close 0.02 s later.
        if ((Time.realtimeSinceStartup - timeFlag) > 0.1f)
        {
            Invoke("DelayClose", 0.02f);
        }
    }

    void OnTapScreen(TapGesture gesture)
    {
        if ((Time.realtimeSinceStartup - timeFlag) > 0.1f)
        {
            Invoke("DelayClose", 0.02f);
        }
    }

    void DelayClose()
    {
        // Does nothing if the dialog was already closed before the delayed call ran.
        if (isActive)
        {
            OnCloseMapDialogMsg(UIMapCloseDialogPlayAni.Need);
        }
    }
}
