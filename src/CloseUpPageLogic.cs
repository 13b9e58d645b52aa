/*
 * Runs the close-up page. It keeps bindable EZData properties for the title, plane names, capture
 * logo, user alias and rotate-button sprite, and fills them on each bring-in. It slides a plane
 * detail panel in and out with a tween, and hides the page's UI objects until the next tap brings
 * them back. It also builds a screenshot from two cameras and hands it to a share page. The flags
 * detalShown, UIShown and tapEnable are shared by the tween callbacks, the ToggleUI coroutine and
 * the tap handler.
 */
using EZData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;

public class CloseUpPageLogic : BasePage
{
    /// <summary>
    /// Becomes true only when the forward detail tween finishes, and is cleared at once when the
    /// panel is dismissed.
    /// </summary>
    private bool detalShown;

    // Fields
    public TweenPosition tweener;
    public PlaneDetailPage planeDetailPage;
    public GameObject[] UIObjs;

    private bool UIShown = true;
    /// <summary>
    /// Lets OnTapEvt act. It is set after the detail panel finishes opening or the UI finishes
    /// hiding, and cleared when either is undone.
    /// </summary>
    private bool tapEnable;

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateCurrentPlaneNameProperty = new Property<string>();
    private readonly Property<string> _privateCurrentPlaneShortNameProperty = new Property<string>();
    private readonly Property<string> _privateCaptureLogoProperty = new Property<string>();
    private readonly Property<string> _privateUserAliasProperty = new Property<string>();
    private readonly Property<string> _privateSwitchRotateModeBtnSpriteProperty = new Property<string>();
    private readonly Property<bool> _privateCaptureVisibleProperty = new Property<bool>();
    /// <summary>
    /// ClickCapture picks cameras whose culling mask exactly equals one of these two masks.
    /// </summary>
    public LayerMask laymask2d;
    public LayerMask laymask3d;

    // Properties
    public Property<string> TitleProperty
    {
        get
        {
            return this._privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return this.TitleProperty.GetValue();
        }
        set
        {
            this.TitleProperty.SetValue(value);
        }
    }

    public Property<string> CurrentPlaneNameProperty
    {
        get
        {
            return this._privateCurrentPlaneNameProperty;
        }
    }

    public string CurrentPlaneName
    {
        get
        {
            return this.CurrentPlaneNameProperty.GetValue();
        }
        set
        {
            this.CurrentPlaneNameProperty.SetValue(value);
        }
    }

    public Property<string> CurrentPlaneShortNameProperty
    {
        get
        {
            return this._privateCurrentPlaneShortNameProperty;
        }
    }

    public string CurrentPlaneShortName
    {
        get
        {
            return this.CurrentPlaneShortNameProperty.GetValue();
        }
        set
        {
            this.CurrentPlaneShortNameProperty.SetValue(value);
        }
    }

    
    public Property<string> CaptureLogoProperty
    {
        get
        {
            return this._privateCaptureLogoProperty;
        }
    }

    public string CaptureLogo
    {
        get
        {
            return this.CaptureLogoProperty.GetValue();
        }
        set
        {
            this.CaptureLogoProperty.SetValue(value);
        }
    }


    public Property<string> UserAliasProperty
    {
        get
        {
            return this._privateUserAliasProperty;
        }
    }

    public string UserAlias
    {
        get
        {
            return this.UserAliasProperty.GetValue();
        }
        set
        {
            this.UserAliasProperty.SetValue(value);
        }
    }

    public Property<string> SwitchRotateModeBtnSpriteProperty
    {
        get
        {
            return this._privateSwitchRotateModeBtnSpriteProperty;
        }
    }

    public string SwitchRotateModeBtnSprite
    {
        get
        {
            return this.SwitchRotateModeBtnSpriteProperty.GetValue();
        }
        set
        {
            this.SwitchRotateModeBtnSpriteProperty.SetValue(value);
        }
    }

    public Property<bool> CaptureVisibleProperty
    {
        get
        {
            return this._privateCaptureVisibleProperty;
        }
    }

    public bool CaptureVisible
    {
        get
        {
            return this.CaptureVisibleProperty.GetValue();
        }
        set
        {
            this.CaptureVisibleProperty.SetValue(value);
        }
    }
    // Methods
    public override void OnCreate(PageData data)
    {
        Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("View");
        // Runs once per page, so the title is read in the language active at creation.
        CaptureVisible = true;
    }

    public override void OnBringIn(PageData data)
    {
        // The detail panel is refreshed with the current plane on every bring-in, so it matches
        // even before ShowPlaneDetail runs.
        planeDetailPage.RefreshPage(MonoSingleton<Han>.inst.currentPlaneName);

        CurrentPlaneName = LocalizeUtils.GetPlaneName(MonoSingleton<Han>.inst.currentPlaneName);
        CurrentPlaneShortName = LocalizeUtils.GetPlaneShortName(MonoSingleton<Han>.inst.currentPlaneName);

        // Traditional Chinese and Chinese each get their own logo sprite, and every other language
        // gets the English one.
        if (MonoBehaviourSingleton<LanguageManager>.inst.Language == SupportedLanguage.Chinese)
        {
            CaptureLogo = "LoadingIcon_ZH_CN";
        }
        else if (MonoBehaviourSingleton<LanguageManager>.inst.Language == SupportedLanguage.Traditional_Chinese)
        {
            CaptureLogo = "LoadingIcon_ZH_TW";
        }
        else
        {
            CaptureLogo = "LoadingIcon_EN";
        }

        UserAlias = UserProfile.inst.UserAlias;

        // Auto-rotate may have been switched while the page was away, so the button sprite is
        // synced to Han.AutoRotate here.
        RefreshSwitchRotateModeBtnSprite();
    }

    public void ShowPlaneDetail()
    {
        // Flags are set only when the forward tween completes, so taps made during the slide-in
        // are ignored.
        tweener.SetOnFinished(delegate () {
            detalShown = true;
            tapEnable = true;
        });
        tweener.PlayForward();
        planeDetailPage.RefreshPage(MonoSingleton<Han>.inst.currentPlaneName);
    }

    public void DismissPlaneDetail()
    {
        detalShown = false;
        tapEnable = false;
        // An empty callback replaces the one set in ShowPlaneDetail, so the reverse tween cannot
        // set detalShown and tapEnable back to true.
        tweener.SetOnFinished(()=> {
        });
        tweener.PlayReverse();
    }

    public void ClickHideUI()
    {
        if (UIShown)
        {
            StartCoroutine(ToggleUI(false));
            // Auto-rotate is turned off while the UI is hidden.
            if (Han.AutoRotate)
            {
                Han.SwitchAutoRotate();
            }
        }
    }

    /// <summary>
    /// The objects toggle at once, but UIShown and tapEnable change only after 0.5 s, so taps in
    /// that window see the old state.
    /// </summary>
    IEnumerator ToggleUI(bool shown)
    {
        for (int i = 0; i < UIObjs.Length; i++)
        {
            NGUITools.SetActive(UIObjs[i], shown);
        }
        yield return Yielders.GetWaitForSeconds(0.5f);
        UIShown = shown;
        // Hiding enables taps so the next tap can restore the UI, and showing disables them again.
        tapEnable = !shown;
    }

    public void OnTapSwitch()
    {
        Han.SwitchAutoRotate();
        RefreshSwitchRotateModeBtnSprite();
    }

    private void RefreshSwitchRotateModeBtnSprite()
    {
        SwitchRotateModeBtnSprite = Han.AutoRotate ? "Icon_Rotation_Auto" : "Icon_Rotation_Manual";
    }

    public void ClickBack()
    {
        // Back reuses CameraCloseUp.Action, which leaves close-up mode and shows MainPage.
        MonoSingleton<CameraCloseUp>.inst.Action();
    }

    void OnEnable()
    {
        // Listeners are tied to enable and disable, so taps and quit requests reach the page only
        // while it is active.
        ExtFingerGestures.OnTapEvt += OnTapEvt;
        Messenger.AddListener("WannaQuitGame", OnWannaQuitGame);
    }

    void OnDisable()
    {
        ExtFingerGestures.OnTapEvt -= OnTapEvt;
        Messenger.RemoveListener("WannaQuitGame", OnWannaQuitGame);
    }

    void OnWannaQuitGame()
    {
        if (detalShown) DismissPlaneDetail();
    }

    void OnTapEvt(TapGesture gesture)
    {
        if (tapEnable && !IsTouchedGUI(gesture.Position))
        {
            // One tap can both close the detail panel and start restoring the UI.
            if (detalShown) DismissPlaneDetail();
            if (!UIShown) StartCoroutine(ToggleUI(true));
        }
    }

    bool IsTouchedGUI(Vector2 screenPos)
    {
        // The tap is mapped through the UI camera to world space at z 0, then tested against 2D
        // colliders.
        Vector3 vector = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0));
        Vector2 pos = new Vector3(vector.x, vector.y);
        // The mask 1 << 8 selects layer 8 only.
        if (Physics2D.OverlapPoint(pos, 1 << 8) != null)
            return true;
        return false;
    }

    public void ClickCapture()
    {
        // For a plane that is not owned, a red prompt shows for 3 seconds and no capture happens.
        if (!Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(MonoSingleton<Han>.inst.currentPlaneName))
        {
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(
                "text", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PurchasePlaneFirst"),
                "color", UIDataUtils.RED_TXT_COLOR,
                "keepDepthIfExist", false,
                "sustain", 3f
            ));
            return;
        }

        Camera cam = null;
        Camera cam2 = null;
        Camera[] cams = Camera.allCameras;
        // If several cameras share a mask, the last one in the list wins. Capture runs only when
        // both cameras are found.
        for (int i = 0; i < cams.Length; i++)
        {
            if (cams[i].cullingMask == laymask2d)
            {
                cam2 = cams[i];
            }
            else if (cams[i].cullingMask == laymask3d)
            {
                cam = cams[i];
            }
        }
        if (cam != null && cam2 != null)
        {
            // Both cameras are disabled so they do not draw to the screen during the manual
            // renders below.
            cam.enabled = false;
            cam2.enabled = false;
            int width = Screen.width;
            int height = Screen.height;
            // Screen-sized temporary target with a 16-bit depth buffer, shared by both renders.
            RenderTexture temporary = RenderTexture.GetTemporary(width, height, 16);
            cam.targetTexture = temporary;
            cam.Render();
            int cullingMask = cam2.cullingMask;
            // The 2D camera draws over the 3D image, limited to the "Capture" layer, and its own
            // mask is restored after the read.
            cam2.cullingMask = 1 << UnityEngine.LayerMask.NameToLayer("Capture");
            cam2.targetTexture = temporary;
            cam2.Render();
            RenderTexture active = RenderTexture.active;
            RenderTexture.active = temporary;
            Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);
            // ReadPixels reads from RenderTexture.active, which is why the temporary texture was
            // made active just before.
            texture2D.ReadPixels(new Rect(0f, 0, (float)width, (float)height), 0, 0);
            texture2D.Apply(false, false);
            // After the read the temporary texture is released, then masks, targets, enabled flags
            // and the previous active texture are put back.
            RenderTexture.ReleaseTemporary(temporary);
            cam2.cullingMask = cullingMask;
            cam.targetTexture = null;
            cam2.targetTexture = null;
            cam.enabled = true;
            cam2.enabled = true;
            RenderTexture.active = active;
            // The captured texture is passed to SharePage, and nothing in this method destroys it.
            MonoSingleton<PageController>.inst.ShowPopPage("SharePage", PageData.Hash("texture", texture2D));
        }
    }
}
