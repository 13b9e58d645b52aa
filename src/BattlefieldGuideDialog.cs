/*
 * Shows a guide dialog page with a message, an animated figure, a background-tap action and up to
 * two buttons, all driven through static calls on the single live instance. ShowDialog opens the
 * pop page when none is visible, fills in text and handlers, and then chains figure bring-in and
 * dialog pop-in through BattlefieldGuideDialogTweenCtl. If the page is already visible, it shrinks
 * the dialog, swaps the content and shows the dialog again. DismissDialog reverses the animations
 * before hiding the page. Background taps and taps on the left and right buttons each call
 * whatever handler the latest SetParam or ResetBtnHandle stored, or do nothing when that handler
 * is null.
 */
using UnityEngine;

public class BattlefieldGuideDialog : BasePage
{
    #region Field
    public UILabel label_msg;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public UILabel label_leftBtnTxt;
    public UILabel label_rightBtnTxt;
   
    public BattlefieldGuideDialogTweenCtl tweenCtl;

    /// <summary>
    /// Handlers invoked by the tap methods. SetParam and ResetBtnHandle replace all three together,
    /// and a null handler makes its tap do nothing.
    /// </summary>
    System.Action onTapBgHandle = null;
    System.Action onTapLeftBtnHandle = null;
    System.Action onTapRightBtnHandle = null;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the static methods act on the most recently
    /// awakened instance. After that instance is destroyed, ShowDialog opens a new page and the
    /// other static methods do nothing.
    /// </summary>
    private static BattlefieldGuideDialog pageObj = null;
    public static BattlefieldGuideDialog Page
    {
        get { return pageObj; }
    }
    #endregion

    #region MonoBehavior
    void Awake()
    {
        pageObj = this;
        PageEventComponent.Attach (this.gameObject);
    }

    void OnDestroy()
    {
        pageObj = null;
    }

    void OnEnable()
    {
        // Removing a freshly built delegate in OnDisable still works because delegates compare
        // equal by target and method. The page therefore listens to taps only while it is enabled.
        ExtFingerGestures.OnTapEvt += new OnTapDelegate(OnTapBackground);
    }

    void OnDisable()
    {
        ExtFingerGestures.OnTapEvt -= new OnTapDelegate(OnTapBackground);
    }
    #endregion

    #region BasePage

    public override void OnCreate(PageData data)
    {
    }
    #endregion
    #region Event Handler

    void OnTapBackground(TapGesture gesture)
    {
        // Without the camera manager or its HUD camera the tap cannot be mapped into UI space, so
        // it is ignored.
        if (!MonoSingleton<CameraManager>.Exist() || MonoSingleton<CameraManager>.inst.HUDCamera == null)
        {
            return;
        }

        var screenPos = gesture.Position;
        // Converts the tap into HUD world space so the 2D collider test lines up with the UI.
        var worldPos = MonoSingleton<CameraManager>.inst.HUDCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0));
        var pos = new Vector2(worldPos.x, worldPos.y);
        // 1 << 8 is 256, a mask for layer 8 only. A tap over any collider in that layer does not
        // count as a background tap.
        var mask = Physics2D.OverlapPoint(pos, 1 << 8);
        if (mask == null)
        {
            OnTapContinue();
        }
    }

    public void OnTapContinue()
    {
        if (onTapBgHandle != null)
        {
            onTapBgHandle();
        }
    }

    public void OnTapLeftBtn()
    {
        if (onTapLeftBtnHandle != null)
        {
            onTapLeftBtnHandle();
        }
    }

    public void OnTapRightBtn()
    {
        if (onTapRightBtnHandle != null)
        {
            onTapRightBtnHandle();
        }
    }
    #endregion

    #region Internal Function
    void SetParam(string msgTxt, System.Action tapBgHandle)
    {
        // This short form clears both button handlers and labels, keeping only the message and the
        // background handler.
        SetParam(msgTxt, tapBgHandle, null, string.Empty, null, string.Empty);
    }

    void SetParam(string msgTxt,
        System.Action tapHandle, System.Action tapLeftBtnHandle, 
        string leftBtnTxt, System.Action tapRightBtnHandle, string rightBtnTxt)
    {
        label_msg.text = msgTxt;
        _ResetBtnHandle(tapHandle, tapLeftBtnHandle, leftBtnTxt, tapRightBtnHandle, rightBtnTxt);
    }

    void _ResetBtnHandle(System.Action tapHandle, System.Action tapLeftBtnHandle,
        string leftBtnTxt, System.Action tapRightBtnHandle, string rightBtnTxt)
    {
        onTapBgHandle = tapHandle;
        onTapLeftBtnHandle = tapLeftBtnHandle;
        onTapRightBtnHandle = tapRightBtnHandle;
        label_leftBtnTxt.text = leftBtnTxt;
        label_rightBtnTxt.text = rightBtnTxt;

        // Only the right button's visibility follows its handler. The left button keeps its
        // current state even when its handler is null.
        rightBtn.SetActive(onTapRightBtnHandle != null);

        // Every handler reset restores these default sprites. Custom sprites from ResetBtnSprite
        // therefore stick only if applied afterwards, and for an already visible page only after
        // the hide animation has run.
        _SetBtnSprite("H_BTN_Orange_S", "H_BTN_Green_S");
    }
    void _SetBtnSprite(string leftBtnSprite, string rightBtnSprite)
    {
        // A null name leaves that button's current sprite unchanged.
        if (leftBtnSprite != null)
            leftBtn.GetComponent<UISprite>().spriteName = leftBtnSprite;
        if (rightBtnSprite != null)
            rightBtn.GetComponent<UISprite>().spriteName = rightBtnSprite;
    }
    #endregion

    #region External Static Function

    public static void TestShowDialog()
    {
        ShowDialog("Hello", null);
    }

    public static void ShowDialog(string msgTxt, System.Action tapHandle)
    {
        ShowDialog(msgTxt, tapHandle, null, string.Empty, null, string.Empty);
    }

    public static void ShowDialog(string msgTxt,
        System.Action tapLeftBtnHandle, string leftBtnTxt,
        System.Action tapRightBtnHandle, string rightBtnTxt)
    {
        ShowDialog(msgTxt, null, tapLeftBtnHandle, leftBtnTxt, tapRightBtnHandle, rightBtnTxt);
    }

    public static void ShowDialog(string msgTxt, 
        System.Action tapBgHandle, System.Action tapLeftBtnHandle, string leftBtnTxt,
        System.Action tapRightBtnHandle, string rightBtnTxt)
    {
        // A page that exists but is inactive is treated like a missing one, and a new pop page is
        // requested.
        if (pageObj == null || !pageObj.gameObject.activeSelf)
        {
            PageData data = PageData.Hash("block", true, "alpha", 0f, "activeCollider", false);
            BattlefieldGuideDialog page= MonoSingleton<PageController>.inst.ShowPopPage("BattlefieldGuideDialog", data).GetComponent<BattlefieldGuideDialog>();
            page.SetParam(msgTxt, tapBgHandle, tapLeftBtnHandle, leftBtnTxt, tapRightBtnHandle, rightBtnTxt);

             // The tween controller stays hidden until bring-in finishes, so the figure and dialog
             // appear only after the page transition.
             page.tweenCtl.Hide(true);

            // After bring-in, the controller is unhidden, a clip plays, the figure slides in, and
            // then the dialog pops up.
            page.onFinishBringInCallback=new System.Action(() => 
            {
                page.tweenCtl.Hide(false);
                UnitsAudioHelper.PlayeUIClip("Dialog_BringInFigure");
                page.tweenCtl.BringInFigure(() =>
               {
                   page.tweenCtl.ShowDialog();
               });
            });
          
            
        }
        else
        {
            // Content is swapped only once the dialog has shrunk to zero, so the text never
            // visibly changes. The figure stays where it is.
            pageObj.tweenCtl.HideDialog(() =>
            {
                pageObj.SetParam(msgTxt, tapBgHandle, tapLeftBtnHandle, leftBtnTxt, tapRightBtnHandle, rightBtnTxt);
                pageObj.tweenCtl.ShowDialog();
            });
        }
    }

    public static void DismissDialog()
    {
        if ((pageObj != null) && (pageObj.gameObject.activeSelf) )
        {
            // If the tween controller was never unhidden, for example because bring-in has not
            // finished, the page hides at once without animations.
            if (pageObj.tweenCtl.IsActive)
            {
                // The dialog shrinks first, then the figure slides out, and then the page hides.
                pageObj.tweenCtl.HideDialog(() =>
                {
                    pageObj.tweenCtl.BringOutFigure(() =>
                    {
                        pageObj.Hide();
                    });
                });
            }
            else
            {
                pageObj.Hide();
            }
        }
    }

    public static void ResetBtnHandle(System.Action tapBgHandle, System.Action tapLeftBtnHandle,
        string leftBtnTxt, System.Action tapRightBtnHandle, string rightBtnTxt)
    {
        // Calls made while the page is missing, inactive or disabled are dropped without effect.
        if (pageObj != null && pageObj.isActiveAndEnabled)
        {
            BattlefieldGuideDialog page = pageObj.GetComponent<BattlefieldGuideDialog>();
            page._ResetBtnHandle(tapBgHandle, tapLeftBtnHandle, leftBtnTxt, tapRightBtnHandle, rightBtnTxt);
        }
    }

    public static void ResetBtnSprite(string leftBtnSprite, string rightBtnSprite)
    {
        if (pageObj != null && pageObj.isActiveAndEnabled)
        {
            BattlefieldGuideDialog page = pageObj.GetComponent<BattlefieldGuideDialog>();
            page._SetBtnSprite(leftBtnSprite, rightBtnSprite);
        }
    }
    #endregion

    #region On BringIn/OnFinishBringIn/OnDismiss/OnFinishDismiss

    public override void OnBringIn(PageData data)
    {
    }

    public override void OnFinishDismiss(PageData data)
    {
    }

    public override void OnFinishBringIn(PageData data)
    {
        base.OnFinishBringIn(data);
    }

    #endregion
}
