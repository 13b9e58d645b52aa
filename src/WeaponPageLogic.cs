/*
 * Drives the weapon shop page: it owns a WeaponPageModel with two item tables, cannons in Table
 * and missiles in Table2, and keeps their WeaponItemModel rows up to date. OnCreate binds one row
 * per weapon code, the tab index chooses which grid is shown, and the first showing of each tab
 * scrolls to the equipped weapon. While the object is enabled, it refreshes each row's ammo and
 * active state every second and on messenger events. It reloads discounts and prices when the
 * profile changes or a purchase succeeds, and releases held activation tweens once the confirm
 * popup finishes dismissing.
 */
using EZData;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 武器商店.
/// </summary>
public class WeaponPageLogic : BasePage
{
    /// <summary>
    /// Created in Awake and set as the view's context, so OnCreate and every later handler rely on
    /// Awake having run.
    /// </summary>
    private WeaponPageModel model;

    public GameObject UIGrid_Cannon;

    public GameObject UIGrid_Missile;
    public UIScrollView scrollView;

    /// <summary>
    /// 焦点记录属性 只针对某个类别的武器列表第一次开启需要聚焦玩家当前激活状态的武器
    /// </summary>
    List<WeaponType> focusRecord = new List<WeaponType>();

    private void Awake()
    {
        model = new WeaponPageModel();
        // Subscribed here and removed in OnDestroy, so tab changes are handled for the object's
        // whole lifetime, even while it is disabled.
        model.ButtonActiveIndexProperty.OnChange += OnActiveChanged;
        this.View.SetContext(model);

        // init
        Messenger<string>.AddListener("InitWeaponTab", OnInitWeaponTab);
    }

    private void OnEnable()
    {
        // 定时刷新数量
        InvokeRepeating("RefreshAllTable", 0f, 1f);
        // Each listener added here is removed in OnDisable, so events refresh rows only while the
        // page is enabled; the repeating RefreshAllTable call above starts at once and runs every
        // second.
        Messenger.AddListener("SwitchActiveWeapon", RefreshAllTable);
        Messenger.AddListener("MissileLeftAmountUpdate", OnMissileLeftAmountUpdate);
        Messenger.AddListener("CannonLeftAmountUpdate", OnCannonLeftAmountUpdate);
        Messenger.AddListener("UserProfileUpdate", OnUserProfileUpdate);
        Messenger<string>.AddListener("PurchaseWeaponSuccess", OnPurchaseWeaponSuccess);
        Messenger.AddListener("WeaponConfirmPageFinishDismiss",OnWeaponConfirmPageFinishDismiss);
    }

    private void OnDisable()
    {
        // 取消数量刷新
        CancelInvoke("RefreshAllTable");
        Messenger.RemoveListener("SwitchActiveWeapon", RefreshAllTable);
        Messenger.RemoveListener("MissileLeftAmountUpdate", OnMissileLeftAmountUpdate);
        Messenger.RemoveListener("CannonLeftAmountUpdate", OnCannonLeftAmountUpdate);
        Messenger.RemoveListener("UserProfileUpdate", OnUserProfileUpdate);
        Messenger<string>.RemoveListener("PurchaseWeaponSuccess", OnPurchaseWeaponSuccess);
        Messenger.RemoveListener("WeaponConfirmPageFinishDismiss",OnWeaponConfirmPageFinishDismiss);
    }

    private void OnDestroy()
    {
        model.ButtonActiveIndexProperty.OnChange -= OnActiveChanged;
        Messenger<string>.RemoveListener("InitWeaponTab", OnInitWeaponTab);
    }

    /// <summary>
    /// 选项卡处理
    /// </summary>
    private void OnActiveChanged()
    {
        int newIndex = model.ButtonActiveIndex;

        // The icon tween is notified on each tab change, before the grids are swapped.
        model.NotifyIconTween();

        // Index 1 shows the cannon grid and 2 the missile grid; any other value leaves both grids
        // as they are.
        if (newIndex == 1)
        {
            UIGrid_Missile.SetActive(false);
            UIGrid_Cannon.SetActive(true);

            // Focusing starts a coroutine, so it is attempted only while the page is active in the
            // hierarchy.
            if (gameObject.activeInHierarchy)
            {
                TryToFocus(WeaponType.Cannon);
            }

        }
        else if (newIndex == 2)
        {
            UIGrid_Cannon.SetActive(false);
            UIGrid_Missile.SetActive(true);

            if (gameObject.activeInHierarchy)
            {
                TryToFocus(WeaponType.Missile);
            }
        }
    }

    public override void OnCreate(PageData data)
    {
        model.Button1Label = LanguageManager.inst.GetValue("Cannon");
        model.Button2Label = LanguageManager.inst.GetValue("Missile");
        model.Title = LanguageManager.inst.GetValue("WeaponTitle");

        WeaponType[] weaponTypes = new WeaponType[]
        {
            WeaponType.Cannon,
            WeaponType.Missile,
        };

        // Paired by position with weaponTypes: cannon codes fill Table and missile codes fill
        // Table2.
        Collection<CommonItemModel>[] tableCollArr = new Collection<CommonItemModel>[]
        {
            model.Table,
            model.Table2
        };

        for (int i = 0, imax = weaponTypes.Length; i < imax; ++i)
        {
            List<string> codeList = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponCodeList(weaponTypes[i]);

            Collection<CommonItemModel> coll = tableCollArr[i];

            for (int j = 0, jmax = codeList.Count; j < jmax; ++j)
            {
                string code = codeList[j];

                // 降维使用.
                WeaponItemModel wModel = null;
                // Existing row models are reused by position and rebound, and new ones are
                // appended only when the table is shorter than the code list, so running OnCreate
                // again does not duplicate rows.
                if (coll.Count >= j + 1)
                {
                    wModel = (WeaponItemModel)coll.GetItem(j);
                }
                else
                {
                    wModel = new WeaponItemModel();
                    coll.Add(wModel);
                }

                wModel.BindWeapon(code);
            }
        }
    }

    public override void OnBringIn(PageData data)
    {
        base.OnBringIn(data);

        // SubPage must hold an int; assigning it drives OnActiveChanged through the handler added
        // in Awake.
        model.ButtonActiveIndex = (int)data["SubPage"];

        RefreshAllWeaponDiscountInfo();
    }

    public override void OnDismiss(PageData param){
        base.OnDismiss(param);

        // Server data is flushed every time the page is dismissed.
        MonoSingleton<Server>.inst.Flush();
    }

    /// <summary>
    /// try to focus on item according to player's current equip weapon
    /// </summary>
    /// <param name="wType"></param>
    private void TryToFocus(WeaponType wType)
    {
        // Each weapon type is focused at most once per showing of the page, because focusRecord is
        // cleared only in OnFinishDismiss.
        if (!focusRecord.Contains(wType))
        {
            focusRecord.Add(wType);

            if (this.gameObject.activeSelf == true)
            {
                StartCoroutine(FocusOnItem(wType));
            }
        }
    }

    /// <summary>
    /// Focuses the on item.
    /// </summary>
    /// <returns>The on item.</returns>
    /// <param name="weaponType">Weapon type.</param>
    private IEnumerator FocusOnItem(WeaponType weaponType)
    {
        // The scroll happens 0.2 seconds after the request rather than immediately.
        yield return Yielders.GetWaitForSeconds(0.2f);

        WeaponProperty wa = null;
        Transform gridTrans = null;

        if (weaponType == WeaponType.Cannon)
        {
            wa = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(CannonRecordMgr.Inst.GetActiveWeapon());
            gridTrans = UIGrid_Cannon.transform;
        }
        else if (weaponType == WeaponType.Missile)
        {
            wa = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(MissileRecordMgr.Inst.GetActiveWeapon());
            gridTrans = UIGrid_Missile.transform;
        }

        // Grid children are taken to be ordered by weapon id starting at 1, so id 3 maps to child
        // index 2.
        NguiUtilsExtend.RestrictWithinView_Scroll(scrollView, gridTrans.GetChild(wa.GetId() - 1), false, false);
    }

    /// <summary>
    /// 刷新table
    /// </summary>
    private void RefreshAllTable()
    {
        RefreshTable(model.Table);
        RefreshTable(model.Table2);
    }

    /// <summary>
    /// 刷新table上武器数据
    /// </summary>
    /// <param name="_table">T.</param>
    private void RefreshTable(Collection<CommonItemModel> _table)
    {
        for (int i = 0; i < _table.Count; ++i)
        {
            // The cast holds because OnCreate fills both tables only with WeaponItemModel
            // instances.
            WeaponItemModel wModel = (WeaponItemModel)_table.GetItem(i);

            wModel.RefreshDynamic();
        }
    }

    /// <summary>
    /// 刷新所有武器商店中物品的价格
    /// </summary>
    private void RefreshAllWeaponPrice()
    {
        RefreshWeaponPrice(model.Table);
        RefreshWeaponPrice(model.Table2);
    }

    /// <summary>
    /// 刷新这个商店中物品的价格
    /// </summary>
    /// <param name="_table">T.</param>
    private void RefreshWeaponPrice(Collection<CommonItemModel> _table)
    {
        for (int i = 0; i < _table.Count; ++i)
        {
            WeaponItemModel wModel = (WeaponItemModel)_table.GetItem(i);

            wModel.RefreshPrice();
        }
    }

    /// <summary>
    /// 刷新所有武器商店中每个武器的折扣信息
    /// </summary>
    private void RefreshAllWeaponDiscountInfo()
    {
        RefreshWeaponDiscountInfo(model.Table);
        RefreshWeaponDiscountInfo(model.Table2);
    }

    /// <summary>
    /// 刷新这个商店中物品的折扣信息
    /// </summary>
    /// <param name="_table">T.</param>
    private void RefreshWeaponDiscountInfo(Collection<CommonItemModel> _table)
    {
        for (int i = 0; i < _table.Count; ++i)
        {
            WeaponItemModel wModel = (WeaponItemModel)_table.GetItem(i);
            wModel.RefreshDiscountInfo();
        }
    }

    /// <summary>
    /// 更改武器显示状态 比如活跃 到没有激活等
    /// </summary>
    private void TriggerAllTweenMsg()
    {
        TriggerTweenMsg(model.Table);
        TriggerTweenMsg(model.Table2);
    }
    /// <summary>
    /// 更改武器显示状态 比如活跃 到没有激活等
    /// </summary>
    /// <param name="_table">T.</param>
    private void TriggerTweenMsg(Collection<CommonItemModel> _table)
    {
        for (int i = 0; i < _table.Count; ++i)
        {
            WeaponItemModel wModel = (WeaponItemModel)_table.GetItem(i);
            wModel.TriggerTweenMsg();
        }
    }

    public override void OnFinishBringIn(PageData data)
    {
        base.OnFinishBringIn(data);

        Han.inst.SetVisibility(false);

        // Triggers the tab icon tween once the page has finished coming in.
        model.NotifyIconTween();
    }

    public override void OnFinishDismiss(PageData data)
    {
        // Clearing the record lets each tab focus the equipped weapon again the next time the page
        // opens.
        focusRecord.Clear();
        // 删掉飞机改装警告
        if (LocalUserProfileManager.inst.HasKey("WarnSwitchPlane"))
        {
            LocalUserProfileManager.inst.DeleteKey("WarnSwitchPlane");
        }

        Han.inst.SetVisibility(true);
    }

    #region 外部事件
    private void OnMissileLeftAmountUpdate()
    {
        // Missile rows live in Table2 and cannon rows in Table, so each ammo update refreshes only
        // its own table.
        RefreshTable(model.Table2);
    }

    private void OnCannonLeftAmountUpdate()
    {
        RefreshTable(model.Table);
    }

    private void OnInitWeaponTab(string tab)
    {
        if (tab == "CannonTab")
        {
            TryToFocus(WeaponType.Cannon);

        }
        else if (tab == "MissileTab")
        {
            TryToFocus(WeaponType.Missile);
        }
    }

    /// <summary>
    /// 玩家钻石，金币或者等级数据有变化
    /// </summary>
    private void OnUserProfileUpdate()
    {
        //说明某个属性有变化更新这个界面中展示的物品的折扣信息
        RefreshAllWeaponDiscountInfo();
        // Discount is refreshed first because RefreshPrice reads the discountInfo it sets.
        RefreshAllWeaponPrice();

    }

    /// <summary>
    /// 玩家购买了指定的武器
    /// </summary>
    /// <param name="weaponCode">Weapon code.</param>
    private void OnPurchaseWeaponSuccess(string weaponCode)
    {
        //说明购买了某个武器 刷新对应武器金额
        RefreshAllWeaponDiscountInfo();
        RefreshAllWeaponPrice();
    }
    #endregion

    private void OnWeaponConfirmPageFinishDismiss()
    {
        // Releases activation tweens that WeaponItemModel held back while the confirm popup was
        // open.
        TriggerAllTweenMsg();
    }
}
