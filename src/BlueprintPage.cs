/*
 * Builds the blueprint screen: it splits open planes into owned ones and unowned ones that already
 * have blueprints, binds each into a reusable item in one of the model's two collections, then
 * scrolls to the highlighted item. AnalyzeDisplayPlanes fills ownedPlanes and notOwnedPlanes,
 * which ShowOwnedItems and ShowNotOwnedItems read afterwards, so it must run first. Both Show
 * methods write focusItemPath, which the AutoFocus coroutine reads later. Messenger events rebuild
 * or rebind items only while the component is enabled.
 */
using UnityEngine;
using System.Collections;

public class BlueprintPage : BasePage {

    /// <summary>
    /// Created in Awake and handed to View as its binding context, so it exists before OnCreate
    /// writes Title.
    /// </summary>
    private BlueprintPageModel model;
    public UITable table;
    public GameObject splitLine;

    /// <summary>
    /// Filled and sorted by AnalyzeDisplayPlanes; the Show methods read the lists by index, so
    /// their order is the on-screen order.
    /// </summary>
    private System.Collections.Generic.List<string> ownedPlanes = new System.Collections.Generic.List<string>();
    private System.Collections.Generic.List<string> notOwnedPlanes = new System.Collections.Generic.List<string>();

    public UIScrollView scrollView;

    /// <summary>
    /// Cleared after the first AutoFocus run, so the scroll reset happens only once for the
    /// component's lifetime.
    /// </summary>
    private bool firstBringin = true;

    /// <summary>
    /// Path below the scroll view's Table child to the highlighted item, such as "Grid_NotOwned/2";
    /// empty means there is nothing to focus.
    /// </summary>
    private string focusItemPath = string.Empty;

    void Awake()
    {
        model = new BlueprintPageModel();

        View.SetContext(model);
    }

    void OnDestroy()
    {
    }

    void OnEnable()
    {
        // Listeners are tied to the enabled state, so a disabled page ignores record, upgrade and
        // purchase events.
        AddListener();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    public override void OnCreate(PageData data)
    {
        model.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Blueprint");
    }

    public override void OnBringIn(PageData data)
    {
        base.OnBringIn(data);
        // Reset before rebuilding, so a path from an earlier visit is not reused when nothing is
        // highlighted now.
        focusItemPath = string.Empty;
        AnalyzeDisplayPlanes();
        ShowOwnedItems(ownedPlanes);
        ShowNotOwnedItems(notOwnedPlanes);
        if(table != null)
        {
            table.Reposition();
        }
    }

    public override void OnFinishBringIn(PageData param)
    {
        base.OnFinishBringIn(param);
        // Started by name, so the string must match the coroutine method.
        StartCoroutine("AutoFocus");
        MonoSingleton<Han>.inst.SetVisibility(false);
    }

    public override void OnDismiss(PageData param)
    {
        base.OnDismiss(param);

        MonoSingleton<Han>.inst.SetVisibility(true);

        MonoSingleton<Server>.inst.Flush();
    }

    IEnumerator AutoFocus() {

        // Waits a frame so the repositioning done in OnBringIn has taken effect before anchors are
        // updated and the scroll position is read.
        yield return Yielders.EndOfFrame;

        if(firstBringin)
        {
            scrollView.panel.UpdateAnchors();
            yield return Yielders.EndOfFrame;
            // Resets the drag amount to 0,0 between two anchor updates, each followed by a frame,
            // so the first view starts at its origin.
            scrollView.SetDragAmount(0, 0, true);
            scrollView.panel.UpdateAnchors();
            firstBringin = false;
            yield return Yielders.EndOfFrame;
        }

        if(!string.IsNullOrEmpty(focusItemPath))
        {
            string name = "Table/" + focusItemPath;
            // The lookup succeeds only if the grid children are named by their index; otherwise an
            // error naming the missing path is logged and nothing scrolls.
            Transform focusItem = scrollView.transform.FindChild(name);
            if (focusItem != null)
            {
                scrollView.RestrictWithinView_Scroll(focusItem);
            }
            else
            {
                MyDebug.Debug.LogError(name + " 不存在");
            }
        }
    }

    private void AnalyzeDisplayPlanes()
    {
        ownedPlanes.Clear();
        notOwnedPlanes.Clear();

        var list = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfoList();
        for (int i = 0, imax = list.Count; i < imax; i++)
        {
            var item = list[i];

            // Planes that are not open never appear in either list.
            if (!item.IsOpen)
            {
                continue;
            }

            string planeCode = item.ID;

            if (Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode))
            {
                ownedPlanes.Add(planeCode);
            }
            else
            {
                int own = Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint(planeCode);
                // An unowned plane is listed only with at least one blueprint, so own 0 keeps it
                // off the screen.
                if (own > 0)
                {
                    notOwnedPlanes.Add(planeCode);
                }
            }
        }

        Han.SortPlaneDisplayOrder(ownedPlanes);
        Han.SortPlaneDisplayOrder(notOwnedPlanes);
    }

    private void ShowOwnedItems(System.Collections.Generic.List<string> needDisplayPlanes)
    {
        int idx = 0;
        for (; idx < needDisplayPlanes.Count; idx++)
        {
            string planeCode = needDisplayPlanes[idx];
            // Items are reused by position; BindPlane sets IsVisiable back to true, so a slot
            // hidden as padding earlier shows again.
            UIBlueprintItem item = GetOrCreateItem(model.BpItems_Owned, idx);
            BindPlaneInfo(item, planeCode, true);

            // Later matches overwrite earlier ones, and ShowNotOwnedItems runs after this, so a
            // highlight there takes precedence.
            if (item.IsHighLight)
            {
                focusItemPath = "Grid_OwnedPlane/" + idx;
            }
        }

        // Pads a row of 1 to 4 planes up to 5 slots with hidden items; zero planes get no padding.
        // Example: 3 planes hide slots 3 and 4 and leave idx at 5.
        if (idx > 0 && idx < 5)
        {
            for (; idx < 5; idx++)
            {
                var item = GetOrCreateItem(model.BpItems_Owned, idx);
                item.IsVisiable = false;
            }
        }

        // Removing at the same index shrinks the collection until Count equals idx; e.g. 7 stored
        // items with idx 5 lose the items at 5 and 6. An empty plane list removes every item.
        while (idx < model.BpItems_Owned.Count)
        {
            model.BpItems_Owned.Remove(idx);
        }
    }


    /// <summary>
    /// Rebinds in place every item whose bound code matches, without adding, removing or reordering
    /// items.
    /// </summary>
    private void RefreshBpItem(string planeCode, bool isOwned, EZData.Collection<UIBlueprintItem> bpItems)
    {
        for (int idx = 0; idx < bpItems.Count; idx++)
        {
            UIBlueprintItem item = bpItems.GetItem(idx);
            if (item.BindPlaneCode == planeCode)
            {
                BindPlaneInfo(item, planeCode, isOwned);
            }
        }
    }


    private void ShowNotOwnedItems(System.Collections.Generic.List<string> needDisplayPlanes)
    {
        int idx = 0;
        for (; idx < needDisplayPlanes.Count; idx++)
        {
            UIBlueprintItem item = GetOrCreateItem(model.BpItems_NotOwned, idx);
            item.IsVisiable = true;

            string planeCode = needDisplayPlanes[idx];
            BindPlaneInfo(item, planeCode, false);

            if (item.IsHighLight)
            {
                focusItemPath = "Grid_NotOwned/" + idx;
            }
        }

        // 矫正UI让图标个数补足5个
        if (idx > 0 && idx < 5)
        {
            for (; idx < 5; idx++)
            {
                var item = GetOrCreateItem(model.BpItems_NotOwned, idx);
                item.IsVisiable = false;
            }
        }

        while(idx < model.BpItems_NotOwned.Count)
        {
            model.BpItems_NotOwned.Remove(idx);
        }

        // Padding slots do not count; the line depends only on the number of listed planes.
        if(needDisplayPlanes.Count > 0)
        {
            splitLine.SetActive(true);
        }
        else
        {
            splitLine.SetActive(false);
        }
    }

    
    private void BindPlaneInfo(UIBlueprintItem item, string planeCode, bool isOwned)
    {
        item.BindPlane(planeCode, isOwned);

        // Marks the item whose plane matches Han's currentPlaneName; the Show methods turn that
        // flag into focusItemPath.
        item.IsHighLight = (planeCode == MonoSingleton<Han>.inst.currentPlaneName);
    }

    
    private UIBlueprintItem GetOrCreateItem(EZData.Collection<UIBlueprintItem> items, int idx)
    {
        UIBlueprintItem item;
        // Returns the existing item at idx when the collection is long enough, otherwise appends a
        // new one; callers walk idx upward from 0, so the appended item lands exactly at idx.
        if (items.Count >= idx + 1)
        {
            item = items.GetItem(idx);
           
        }
        else
        {
            item = new UIBlueprintItem();

            items.Add(item);
        }

        return item;
    }

    #region 监听

    void AddListener()
    {
        Messenger<string>.AddListener("UpgradePlaneSuccess", OnUpgradePlaneSuccess);
        Messenger.AddListener("LoadRecord_Blueprint", OnLoadRecord_Blueprint);
        Messenger<string>.AddListener("PurchasePlaneSuccess", OnPurchasePlaneSuccess);
    }

    void RemoveListener()
    {
        Messenger<string>.RemoveListener("UpgradePlaneSuccess", OnUpgradePlaneSuccess);
        Messenger.RemoveListener("LoadRecord_Blueprint", OnLoadRecord_Blueprint);
        Messenger<string>.RemoveListener("PurchasePlaneSuccess", OnPurchasePlaneSuccess);
    }

    private void OnUpgradePlaneSuccess(string planeCode)
    {
        // Rebinds only the owned items for that plane; list membership is not recomputed.
        RefreshBpItem(planeCode, true, model.BpItems_Owned);
    }

    private void OnLoadRecord_Blueprint()
    {
        // Rebuilds both sections from the reloaded record data.
        AnalyzeDisplayPlanes();
        ShowOwnedItems(ownedPlanes);
        ShowNotOwnedItems(notOwnedPlanes);
    }

    private void OnPurchasePlaneSuccess(string planeCode)
    {
        // Recomputes both lists but redraws only the owned section.
        AnalyzeDisplayPlanes();
        ShowOwnedItems(ownedPlanes);
    }
    #endregion

}
