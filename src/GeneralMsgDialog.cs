/*
 * Shows a small pop-up tip with a title and message in one of three layouts. The static
 * ShowDialogWithLayout places it at a world position, sets its pointing direction and pushes its
 * background back toward the screen. Opening again at the active dialog's position closes that
 * dialog instead. Otherwise any open dialog is closed instantly before the new one appears. All
 * closing goes through a "CloseGeneralMsgDialog" Messenger broadcast with an int flag. While
 * enabled, the dialog also closes shortly after any screen tap or drag that comes more than 0.1 s
 * after it was opened or its background was tapped.
 */
using UnityEngine;


/// <summary>
/// 通用弹窗。目前只支持 3 种类型布局。
/// </summary>
public class GeneralMsgDialog : BasePage {		
    /// <summary>
    /// The three layout setups; ActiveLayoutData picks one by layout.
    /// </summary>
    public DirectionPopMsgDialogData layoutData1;
    public DirectionPopMsgDialogData layoutData2;
    public DirectionPopMsgDialogData layoutData3;

    GeneralMsgDialogModel model;

    public enum GeneralMsgDialogLayout
    {
        Layout1  ,   Layout2 ,   Layout3

    }
    /// <summary>
    /// Set in OnBringIn and cleared in OnDismiss or an instant close. Close requests are ignored
    /// while it is false.
    /// </summary>
    private bool isActive = false;
    /// <summary>
    /// Realtime of the last moment taps were to be ignored. Taps and drags within 0.1 s of it do
    /// not close the dialog.
    /// </summary>
    private float timeFlag;
    // 是否点击自身隐藏
    private bool hideWhenTapSelf = false;
    public GeneralMsgDialogLayout layout;

    /// <summary>
    /// Any enum value without a case falls back to layoutData1.
    /// </summary>
    public DirectionPopMsgDialogData ActiveLayoutData
    {
        get
        {
            switch (layout)
            {
                case GeneralMsgDialogLayout.Layout1:
                    return layoutData1;
                case GeneralMsgDialogLayout.Layout2:
                    return layoutData2;
                case GeneralMsgDialogLayout.Layout3:
                    return layoutData3;
                default:
                    return layoutData1;
            }
        }
    }

    void Awake()
    {
        // The model is created once and handed to View. OnBringIn later only updates its
        // properties.
        model = new GeneralMsgDialogModel();
        View.SetContext(model);
        // The close listener stays registered from Awake to OnDestroy, so it also hears broadcasts
        // while the page is disabled.
        AddListener();
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    void OnEnable()
    {
        ExtFingerGestures.OnTapEvt += OnTapScreen;
        ExtFingerGestures.OnDragEvt += OnDragScreen;
    }

    void OnDisable()
    {
        ExtFingerGestures.OnTapEvt -= OnTapScreen;
        ExtFingerGestures.OnDragEvt -= OnDragScreen;
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        // Resets timeFlag so the tap that opened the dialog does not immediately close it.
        DontCloseOnThisTap();
        isActive = true;
        // "title" and "msg" are cast without a key check. ShowDialogWithLayout always supplies
        // both.
        model.Title = (string)data["title"];
        model.Msg = (string)data["msg"];
        if (data.ContainsKey("layout"))
        {
            layout = (GeneralMsgDialogLayout)data["layout"];
        }
        else
        {
            layout = GeneralMsgDialogLayout.Layout1;
        }
        // A missing key means taps on the background never close the dialog.
        hideWhenTapSelf = data.ContainsKey("hideWhenTapSelf") ? (bool)data["hideWhenTapSelf"] : false;

        // Enum order gives the index: Layout1 is 0, Layout2 is 1, Layout3 is 2.
        model.LayoutIdx = (int)layout;
    }

    public override void OnDismiss(PageData data)
    {
        isActive = false;
    }

    void AddListener()
    {
        Messenger<int>.AddListener("CloseGeneralMsgDialog", OnCloseGeneralMsgDialog);
    }

    void RemoveListener()
    {
        Messenger<int>.RemoveListener("CloseGeneralMsgDialog", OnCloseGeneralMsgDialog);
    }

    /// <summary>
    /// Flag 0 hides without the dismiss tween and clears isActive at once, before a new dialog is
    /// shown. Any other flag hides with the tween, and isActive is cleared later by OnDismiss.
    /// </summary>
    private void OnCloseGeneralMsgDialog(int flag)
    {
        if (isActive)
        {
            // 立刻消失，一般用于update打开新弹窗之前
            if (flag == 0)
            {
                Hide(PageData.Hash("scaleFrom", new Vector3(0.2f, 0.2f, 0.2f), "scaleTo", new Vector3(1, 1, 1), "dontTweenOnDismiss", true));
                isActive = false;
            }
            else
            {
                Hide(PageData.Hash("scaleFrom", new Vector3(0.2f, 0.2f, 0.2f), "scaleTo", new Vector3(1, 1, 1), "dontTweenOnDismiss", false));
            }
        }
    }

    // 防止弹窗越界
    void RestrictBackgroundView()
    {
        // Bounds are measured in the background's own space, then shifted by its offset and this
        // page's local position to get the edges in the parent's space.
        var bounds = NGUIMath.CalculateRelativeWidgetBounds(ActiveLayoutData.backgoundTrans, ActiveLayoutData.backgoundTrans);
        var offsetPos = ActiveLayoutData.backgoundTrans.localPosition;
        var parentPos = transform.localPosition;

        // Arrows pointing up or down place the bubble beside the anchor horizontally, so only x is
        // clamped. Left or Right arrows clamp y instead.
        if (ActiveLayoutData.Direction == PopMsgDialogDirection.Bottom || ActiveLayoutData.Direction == PopMsgDialogDirection.Top)
        {	// 水平方向
            var width = MonoSingleton<UIRootManager>.inst.ActiveWidth;
            var maxX = width * 0.5f;
            var right = parentPos.x + offsetPos.x + bounds.center.x + bounds.extents.x;
            var left = parentPos.x + offsetPos.x + bounds.center.x - bounds.extents.x;

            if (right > maxX)
            {
                var diff = right - maxX;
                // The shift is capped at 80% of the half-width. With extents.x 30, an overflow of
                // 40 moves it only 24, leaving part of the bubble off screen.
                diff = Mathf.Min(bounds.extents.x * 0.8f, diff);
                offsetPos.x -= diff;
                ActiveLayoutData.backgoundTrans.localPosition = offsetPos;
            }
            else if (left < -maxX)
            {
                var diff = Mathf.Abs(left) - maxX;
                diff = Mathf.Min(bounds.extents.x * 0.8f, diff);
                offsetPos.x += diff;
                ActiveLayoutData.backgoundTrans.localPosition = offsetPos;
            }
        }
        else
        {
            var height = MonoSingleton<UIRootManager>.inst.ActiveHeight;
            var maxY = height * 0.5f;
            var top = parentPos.y + offsetPos.y + bounds.center.y + bounds.extents.y;
            var bottom = parentPos.y + offsetPos.y + bounds.center.y - bounds.extents.y;

            if (top > maxY)
            {
                var diff = top - maxY;
                diff = Mathf.Min(bounds.extents.y * 0.8f, diff);
                offsetPos.y -= diff;
                ActiveLayoutData.backgoundTrans.localPosition = offsetPos;
            }
            else if (bottom < -maxY)
            {
                var diff = Mathf.Abs(bottom) - maxY;
                diff = Mathf.Min(bounds.extents.y * 0.8f, diff);
                offsetPos.y += diff;
                ActiveLayoutData.backgoundTrans.localPosition = offsetPos;
            }
        }
    }

    public void SetHideWhenTapSelf(bool isHideWhenTapSelf)
    {
        hideWhenTapSelf = isHideWhenTapSelf;
    }

    public static GeneralMsgDialog ShowDialog(Vector3 pos, string title, string msg, PopMsgDialogDirection direct = PopMsgDialogDirection.Top)
    {
        return ShowDialogWithLayout(pos, title, msg, direct);
    }

    /// <summary>
    /// Only one dialog is tracked, through the page controller's active "GeneralMsgDialog" page.
    /// </summary>
    public static GeneralMsgDialog ShowDialogWithLayout(Vector3 pos, string title, string msg, PopMsgDialogDirection direct, GeneralMsgDialogLayout layout = GeneralMsgDialogLayout.Layout1)
    {
        var activeDialog = MonoSingleton<PageController>.inst.GetActivePage("GeneralMsgDialog");
        if (activeDialog != null)
        {
            var _pos = activeDialog.transform.position;
            // A squared distance below 0.0001 means the anchors are within 0.01 units. A repeat
            // request at the same spot closes the dialog with the tween and returns it.
            if (Vector3.SqrMagnitude(pos - _pos) < 0.0001f)
            {
                Messenger<int>.Broadcast("CloseGeneralMsgDialog", 1);
                return activeDialog.GetComponent<GeneralMsgDialog>();
            }
        }
        // Flag 0 removes any other open dialog instantly before the new one is shown.
        Messenger<int>.Broadcast("CloseGeneralMsgDialog", 0);
        var dialog = MonoSingleton<PageController>.inst.ShowPopPage("GeneralMsgDialog", PageData.Hash(
            "scaleFrom", new Vector3(0.2f, 0.2f, 0.2f), 
            "scaleTo", new Vector3(1, 1, 1), 
            "title", title, 
            "msg", msg, 
            "layout", layout, 
            "dontTweenOnDismiss", true));

        var dialogComp = dialog.GetComponent<GeneralMsgDialog>();
        // Direction and position must both be final before RestrictBackgroundView, which reads the
        // background's offset and this transform's position.
        dialogComp.ActiveLayoutData.SetDirection(direct);
        dialog.transform.position = pos;

        dialogComp.RestrictBackgroundView();

        return dialogComp;
    }

    /// <summary>
    /// The default flag 1 closes with the dismiss tween.
    /// </summary>
    public static void Hide(int hideFlag = 1)
    {
        Messenger<int>.Broadcast("CloseGeneralMsgDialog", hideFlag);
    }

    /// <summary>
    /// The screen tap from the same touch schedules DelayClose 0.02 s later. Resetting timeFlag
    /// here and cancelling that Invoke keeps the dialog open.
    /// </summary>
    public void OnTapBackgroud()
    {
        if (!hideWhenTapSelf) {
            DontCloseOnThisTap();
        }
    }

    void DontCloseOnThisTap()
    {
        timeFlag = Time.realtimeSinceStartup;
        CancelInvoke("DelayClose");
    }

    void OnDragScreen(DragGesture gesture)
    {
        if (Time.realtimeSinceStartup - timeFlag > 0.1f)
        {
            // The 0.02 s delay leaves time for OnTapBackgroud to cancel the close when the touch
            // hit the dialog itself.
            Invoke("DelayClose", .02f);
        }
    }

    void OnTapScreen(TapGesture gesture)
    {
        if (Time.realtimeSinceStartup - timeFlag > 0.1f)
        {
            Invoke("DelayClose", .02f);
        }
    }

    void DelayClose()
    {
        // Closing uses flag 1, so the dismiss tween plays.
        if (isActive)
        {
            OnCloseGeneralMsgDialog(1);
        }
    }

    /// <summary>
    /// Inspector menu entries for previewing each arrow direction on the active layout.
    /// </summary>
    [ContextMenu("指向 - 左")]
    protected void SetLeft()
    {
        ActiveLayoutData.SetDirection(PopMsgDialogDirection.Left);
    }

    [ContextMenu("指向 -  右")]
    protected void SetRight()
    {
        ActiveLayoutData.SetDirection(PopMsgDialogDirection.Right);
    }

    [ContextMenu("指向 - 下")]
    protected void SetBottom()
    {
        ActiveLayoutData.SetDirection(PopMsgDialogDirection.Bottom);
    }

    [ContextMenu("指向 - 上")]
    protected void SetTop()
    {
        ActiveLayoutData.SetDirection(PopMsgDialogDirection.Top);
    }

}
