/*
 * Base for NGUI pages that PageController drives. Show activates the page, applies its depth and
 * mask options and registers it in currentPages. It calls OnCreate once per instance and OnBringIn
 * on every Show, then finishes the bring-in after a scale tween or on the next frame. Hide
 * unregisters the page, calls OnDismiss, may tween back to scaleFrom, then deactivates it and
 * fires the one-shot dismiss callback. Sub-pages are indexed from the children on first use and
 * swapped so that one is active at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 界面基类: PageController 用 Show/Hide 驱动; PageData 的 "SubPage" 切换子界面, "scaleFrom"/"scaleTo" 带缩放动画
public abstract class BasePage : EZData.MonoBehaviourContext
{
    /// <summary>
    /// Duration of both the scale-in tween and the scale-out tween.
    /// </summary>
    const float TweenTime = 0.2f;

    public string pageName;
    public int depth;
    public string currentSubPageName = string.Empty;
    public Action onFinishDismissCallback;
    //! 入场结束时调用一次; 已入场时立刻调用
    public Action onFinishBringInCallback
    {
        // A second assignment before the bring-in finishes replaces the first, and assigning null
        // clears a pending callback.
        set { if (broughtIn && shown && value != null) value(); else bringInCallback = value; }
    }

    protected PageData data;
    protected bool inited;
    protected bool shown;
    private bool broughtIn;
    private Action bringInCallback;

    private NguiRootContext view;
    private Dictionary<string, SubPage> subPageMaps;

    public NguiRootContext View
    {
        get
        {
            if (view == null)
            {
                view = GetComponent<NguiRootContext>();
            }
            return view;
        }
    }

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    public abstract void OnCreate(PageData data);

    public virtual void OnBringIn(PageData data)
    {
        // Only a non-empty string under SubPageKey switches the sub-page.
        string subPageName = data[PageData.SubPageKey] as string;
        if (!String.IsNullOrEmpty(subPageName))
        {
            ShowSubPage(subPageName, data);
        }
    }

    public virtual void OnFinishBringIn(PageData data)
    {
    }

    public virtual void OnDismiss(PageData data)
    {
        SubPage subPage;
        if (subPageMaps != null && subPageMaps.TryGetValue(currentSubPageName, out subPage))
        {
            subPage.HideSub(data);
        }
    }

    public virtual void OnFinishDismiss(PageData data)
    {
    }

    public void Show(string pageName, int depth, PageData data)
    {
        // This is read before shown is set, so only a page that was hidden gets the scale-in
        // tween; a Show on a page already shown finishes on the next frame.
        bool bringIn = !shown;
        this.pageName = pageName;
        this.data = data;
        SetActive(gameObject, true);
        SetDepth(depth);
        SetUIOption(data);
        // The page is added on every Show, including a Show on a page already shown.
        PageController.inst.currentPages.Add(this);
        if (!inited)
        {
            OnCreate(data);
            inited = true;
        }
        shown = true;
        // Reset so that a callback set during this Show waits for this bring-in.
        broughtIn = false;
        OnBringIn(data);
        if (bringIn && data.ContainsKey("scaleFrom"))
        {
            transform.localScale = (Vector3)data["scaleFrom"];
            // scaleTo must be present as a Vector3 whenever scaleFrom is.
            ScaleTo((Vector3)data["scaleTo"], () => FinishBringIn(data));
        }
        else
        {
            StartCoroutine(FinishBringInNextFrame(data));
        }
    }

    // 和界面的进场动画一样, 进场在下一帧结束, 以便调用者先设好参数
    System.Collections.IEnumerator FinishBringInNextFrame(PageData data)
    {
        yield return null;
        FinishBringIn(data);
    }

    void FinishBringIn(PageData data)
    {
        broughtIn = true;
        OnFinishBringIn(data);
        // The callback is taken and cleared before the call, so each callback runs once.
        Action callback = bringInCallback;
        bringInCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    public void Hide(PageData data = null)
    {
        PageController.inst.HidePage(pageName, data);
    }

    public void Hide(string pageName, PageData data)
    {
        // A second Hide does nothing.
        if (!shown)
        {
            return;
        }
        if (data == null)
        {
            data = new PageData();
        }
        shown = false;
        PageController.inst.currentPages.Remove(this);
        OnDismiss(data);
        // Uses the hide data when it carries scaleFrom, otherwise the data the page was shown
        // with; a dontTweenOnDismiss of true skips the tween. A page shown from scale 0.5 shrinks
        // back to 0.5 over 0.2 s and then deactivates.
        PageData option = data.ContainsKey("scaleFrom") ? data : this.data;
        if (option.ContainsKey("scaleFrom") && !(option["dontTweenOnDismiss"] is bool && (bool)option["dontTweenOnDismiss"]))
        {
            ScaleTo((Vector3)option["scaleFrom"], () => FinishDismiss(data));
        }
        else
        {
            FinishDismiss(data);
        }
    }

    //! 回到来源界面(PageData 的 FromPage/FromSubPage), 没有来源时关闭
    public void GoBack(PageData data = null)
    {
        string fromPage = this.data["FromPage"] as string;
        // When the source is this same page, the page stays up and only its sub-page changes.
        if (fromPage != pageName)
        {
            Hide(data);
        }
        if (!String.IsNullOrEmpty(fromPage))
        {
            // 来源子界面再带上它当初被打开时的来源
            SubPage from;
            // Going back within the page reuses the FromPage and FromSubPage that the source
            // sub-page was opened with, so repeated GoBack calls walk back along the chain.
            PageData openedWith = fromPage == pageName && subPageMaps != null && subPageMaps.TryGetValue(this.data["FromSubPage"] as string ?? string.Empty, out from) ? from.data : new PageData();
            PageController.inst.ShowPopPage(fromPage, PageData.Hash(PageData.SubPageKey, this.data["FromSubPage"], "FromPage", openedWith["FromPage"], "FromSubPage", openedWith["FromSubPage"]).MergeStringKeysWithExclude(data));
        }
    }

    public void SetDepth(int depth)
    {
        this.depth = depth;
        UIPanel myPanel = panel;
        if (myPanel != null)
        {
            myPanel.depth = depth;
        }
        // Inactive children are included.
        foreach (PanelDepthController controller in GetComponentsInChildren<PanelDepthController>(true))
        {
            controller.SetDepth();
        }
    }

    public virtual void SetUIOption(PageData data)
    {
        UIMask mask = GetComponentInChildren<UIMask>(true);
        if (mask == null)
        {
            return;
        }
        // Values must be boxed exactly as float or bool; any other numeric type fails the unboxing
        // cast.
        if (data.ContainsKey("alpha"))
        {
            mask.Alpha = (float)data["alpha"];
        }
        if (data.ContainsKey("block"))
        {
            mask.Block = (bool)data["block"];
        }
        if (data.ContainsKey("activeCollider"))
        {
            mask.ActiveCollider = (bool)data["activeCollider"];
        }
    }

    protected void SetActive(GameObject go, bool active)
    {
        if (go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    void ShowSubPage(string subPageName, PageData data)
    {
        if (subPageMaps == null)
        {
            subPageMaps = new Dictionary<string, SubPage>();
            // The first call indexes every child SubPage, inactive ones too, and deactivates them
            // all; when a name repeats, the last one is kept.
            foreach (SubPage page in GetComponentsInChildren<SubPage>(true))
            {
                page.basePage = this;
                subPageMaps[page.subPageName] = page;
                SetActive(page.gameObject, false);
            }
        }
        SubPage subPage;
        if (!subPageMaps.TryGetValue(subPageName, out subPage))
        {
            // An unknown name is created through PageController and placed under this page with an
            // identity local transform.
            GameObject go = PageController.inst.CreateSubGameObject(subPageName);
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            subPage = go.GetComponent<SubPage>();
            subPage.basePage = this;
            subPage.subPageName = subPageName;
            subPageMaps[subPageName] = subPage;
        }
        SubPage lastPage;
        // Switching hides the old sub-page; showing the current one again calls ShowSub without
        // HideSub.
        if (currentSubPageName != subPageName && subPageMaps.TryGetValue(currentSubPageName, out lastPage))
        {
            SetActive(lastPage.gameObject, false);
            lastPage.HideSub(data);
        }
        currentSubPageName = subPageName;
        subPage.pageName = pageName;
        SetActive(subPage.gameObject, true);
        subPage.ShowSub(data);
    }

    void FinishDismiss(PageData data)
    {
        // The page is deactivated before OnFinishDismiss and the callback run.
        SetActive(gameObject, false);
        OnFinishDismiss(data);
        Action callback = onFinishDismissCallback;
        onFinishDismissCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    void ScaleTo(Vector3 scale, EventDelegate.Callback onFinished)
    {
        TweenScale tween = GetComponent<TweenScale>();
        if (tween == null)
        {
            tween = gameObject.AddComponent<TweenScale>();
        }
        // The tween starts from the current scale, so a tween begun partway continues from where
        // it is; SetOnFinished replaces any earlier finish callback.
        tween.from = transform.localScale;
        tween.to = scale;
        tween.duration = TweenTime;
        tween.SetOnFinished(onFinished);
        tween.ResetToBeginning();
        tween.PlayForward();
    }
}
