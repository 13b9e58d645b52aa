/*
 * Drives the main hangar page by filling a MainModel that is bound to the view. When a
 * "ChangePlane" message arrives, the selected plane's name, state, cost, category, page dots and
 * category counts are written into the model. Badge and hint fields are refreshed every frame, and
 * a second set is refreshed once per second while the page is enabled. Grid layout is reset at the
 * end of a frame after changes. Messenger listeners are added in Awake and removed in OnDestroy,
 * and dot clicks are passed on as "ClickDotToChangePlane" broadcasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyDebug;
using EZData;

public class MainPageLogic : BasePage
{
    public UIGrid grid;
    public UIGrid dotGrid;
    public UIGrid classGrid;

    private MainModel model;

    void Awake()
    {
        // Awake runs before OnEnable, so the model exists before OnEnable refreshes dots and
        // weapons into it.
        model = new MainModel();
        View.SetContext(model);

        AddListener();
        TutorialMgr.Inst.EnterHangar();
    }

    void Update()
    {
        UpdateHint();
    }

    void OnEnable()
    {
        RefreshDots();
        // Starts at once and repeats every second. OnDisable cancels it so repeated enable cycles
        // do not stack duplicate invocations.
        InvokeRepeating("UpdateHintPerSeconds", 0f, 1f);
        RefreshWeapon();
        UICamera.TriggerOnScreenResize();
        MonoSingleton<LocalUserProfileManager>.inst.RefreshIAPPackHint();
    }

    void OnDisable()
    {
        CancelInvoke("UpdateHintPerSeconds");
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    /// <summary>
    /// The hint values are copied only while their entry is visible, so a hidden entry keeps its
    /// last hint value.
    /// </summary>
    void UpdateHint()
    {
        model.AchievementBadge = Singleton<MainUIHintMgr>.inst.AchievementBadge;
        model.IAPPackVisible = Singleton<PushPackManager>.inst.CanBuyPushPack();
        model.MonthlyVisible = Singleton<MonthlyManager>.inst.CanReceiveOrBuyMonthly();
        if (model.IAPPackVisible)
        {
            model.IAPPackHint = Singleton<MainUIHintMgr>.inst.IAPPackHint;
        }
        if (model.MonthlyVisible)
        {
            model.MonthlyHint = Singleton<MainUIHintMgr>.inst.MonthlyHint;
        }
    }

    void UpdateHintPerSeconds()
    {
        UpdateHintPerSecondsForCurPlane();
        UpdateHintPerSecondsForNormal();
        model.UpdateTopBarHint();
        string tip = string.Empty;
        // The message written into tip is stored only when a setting hint is shown.
        model.SettingHint = Singleton<MainUIHintMgr>.inst.CheckSettingHint(out tip);
        if (model.SettingHint)
        {
            model.SettingHintValue = tip;
        }
    }

    void UpdateHintPerSecondsForCurPlane()
    {
        model.CurPlaneTechCanUpdate = Singleton<MainUIHintMgr>.inst.CurPlaneTechCanUpdate(model.CurrentPlane);
        //采用新解锁提示，不再使用详细提示
        model.UnlockLabHint = Singleton<MainUIHintMgr>.inst.UnlockLabHint();
        // The new-unlock hint takes precedence, and the detailed lab hint is forced off whenever
        // it is shown.
        if (model.UnlockLabHint)
        {
            model.LabHint = false;
        }
        else
        {
            model.LabHint = Singleton<MainUIHintMgr>.inst.LabHint(model.CurrentPlane);
        }
    }

    void UpdateHintPerSecondsForNormal()
    {
        int cCount = 0, bCount = 0, aCount = 0, sCount = 0;
        // The four counters start at zero and are filled through ref by the hint manager.
        Singleton<MainUIHintMgr>.inst.UpdateCategoryLockedPlaneCount(ref cCount, ref bCount, ref aCount, ref sCount);
        model.CCategoryUnlockCount = cCount;
        model.BCategoryUnlockCount = bCount;
        model.ACategoryUnlockCount = aCount;
        model.SCategoryUnlockCount = sCount;
        model.MapBuildingNewFreshNum = Singleton<MainUIHintMgr>.inst.GetMapBuildingNewFreshNum();  
        model.TeamLeaderboardBonusHint = Singleton<MainUIHintMgr>.inst.TeamLeaderboardBonusHint();
        model.PvpHintNum = Singleton<MainUIHintMgr>.inst.GetPvpHintNum();
        model.BpHintNum = Singleton<MainUIHintMgr>.inst.GetBpHintNum();
    }

    /// <summary>
    /// Waiting for end of frame lets children added or changed this frame be in place before each
    /// grid repositions. Grids that are not assigned are skipped.
    /// </summary>
    IEnumerator ResetGridPosition()
    {
        yield return Yielders.EndOfFrame;
        if (grid != null) grid.repositionNow = true;
        if (dotGrid != null) dotGrid.repositionNow = true;
        if (classGrid != null) classGrid.repositionNow = true;
    }

    public override void OnCreate(PageData data)
    {
     
    }

    
    public override void OnBringIn(PageData param)
    {
        StartCoroutine(ResetGridPosition());
    }

    void SetPlaneAndCategoryAndState(string planeName)
    {
        // The previous category is kept so the category tween fires only when the category
        // actually changes.
        var tmpCategoryIndex = model.CurrentCategoryIndex;
        PlaneEtcInfo etcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeName);
        PlaneNature nature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(planeName);
        model.CurrentPlane = planeName;
        model.CurrentPlaneName = LocalizeUtils.GetPlaneName(planeName);
        model.CurrentPlaneShortName = LocalizeUtils.GetPlaneShortName(planeName);
        model.CurrentPlaneClassAndType = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Class") + ":"+ etcInfo.Category
            + "\n"+ MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Type") +":" + LocalizeUtils.GetPlaneNature(nature) ;
        PlaneCategory category = etcInfo.Category;
        model.CurrentCategoryIndex = (int)category;
        var state = this.GetPlaneState(planeName);
        model.CurrentPlaneState = (int)state;
        Singleton<PlaneRecordMgr>.inst.CurrentPlane = planeName;
        // A lock condition is written only for Locked and CanBuyEarly. Other states leave
        // PlaneLockCondition at its previous value.
        if (state == PlaneState.Locked || state == PlaneState.CanBuyEarly)
        {
            this.SetPlaneLockCondition(etcInfo);
        }
        else if (state == PlaneState.Featured)
        {
        }
        model.CostVal = etcInfo.Cost.CostValue;
        // The cost text turns red when CostHelper reports the player cannot afford the plane.
        model.CostValColor = CostHelper.IsMoneyEnough(etcInfo.Cost,false) ? Color.white : UIDataUtils.RED_TXT_COLOR;
        model.CostIcon = UIDataUtils.GetCostSprite(etcInfo.Cost.CostType);
        model.CurrentCategoryPlanes = MonoSingleton<Han>.inst.GetDisplayPlanes(category);
        // PlaneIndex is one-based and PlaneSize is the count plus one. For example, with 4 planes
        // and this one at position 2, PlaneIndex becomes 3 and PlaneSize 5, which RefreshDots
        // turns back into selected dot 2 of 4. A plane missing from the list gives PlaneIndex 0.
        model.PlaneIndex = model.CurrentCategoryPlanes.IndexOf(planeName) + 1;
        model.PlaneSize = model.CurrentCategoryPlanes.Count + 1;
        model.RefreshNewUnlockPlaneFlag();
        this.RefreshDots();
        RefreshDiplayPlaneCnt();
        // Unity cannot start a coroutine on an inactive object, so the reset is skipped while the
        // page is hidden.
        if(gameObject.activeInHierarchy)
            StartCoroutine(this.ResetGridPosition());
        UpdateHintPerSecondsForCurPlane();
        #region 播放类别图片动画
        if (model.CurrentCategoryIndex != tmpCategoryIndex)
        {
            // Writing -1 first forces a change notification even when CategoryTweenIndex already
            // holds the new index.
            model.CategoryTweenIndex = -1;//强制触发
            model.CategoryTweenIndex = model.CurrentCategoryIndex;
        }
        #endregion
    }
    /// <summary>
    /// 刷新类别的固定显示的飞机数量
    /// </summary>
    void RefreshDiplayPlaneCnt()
    {
        // cntProps, categorys and borderProps are parallel arrays in the order C, B, A, S, S2, X,
        // and all three must keep six entries to match cumsum.
        var cntProps = new Property<int>[]
        {
            model.PlaneCnt_CProperty,model.PlaneCnt_BProperty,model.PlaneCnt_AProperty,model.PlaneCnt_SProperty,model.PlaneCnt_S2Property,model.PlaneCnt_XProperty
        };
        var categorys = new PlaneCategory[]
        {
            PlaneCategory.C,PlaneCategory.B,PlaneCategory.A,PlaneCategory.S,PlaneCategory.S2,PlaneCategory.X
        };
        int[] cumsum = new int[6];
        int total = 0;
		var borderProps=new Property<bool>[]{
			null,null,null,model.IsAtBorder_SProperty,model.IsAtBorder_S2Property,model.IsAtBorder_XProperty
		};
		for(int i=0;i<cntProps.Length;i++){
			var count=MonoSingleton<Han>.inst.GetDisplayPlanes(categorys[i]).Count;
			cntProps[i].SetValue(count);
			total+=count;
			cumsum[i]=total;
		}
		// A border flag is true when the running total through that category already equals the
		// grand total, meaning every later category is empty. Counts C3 B2 A4 S1 S2 0 X0 give sums
		// 3, 5, 9, 10, 10, 10 with a total of 10, so S, S2 and X are all at the border. C, B and A
		// have no flag.
		for(int i=0;i<cumsum.Length;i++){
			if(borderProps[i]!=null)
				borderProps[i].SetValue(cumsum[i]>=total);
		}
    }

    /// <summary>
    /// Reuses one dot model per plane in the current category and marks the selected one. Extra
    /// dots left over from a larger category are trimmed.
    /// </summary>
    void RefreshDots()
    {
        var ownedPlaneNames = Singleton<PlaneRecordMgr>.inst.GetOwnedPlanes();
        var i = 0;
        var planeIndex = model.PlaneIndex - 1;
        var dotNum = model.PlaneSize - 1;
        // Stopping by name works because the animation is started by name below, so only one dot
        // animates at a time.
        StopCoroutine("ScaleDotAnim");
        for (; i < dotNum; i++)
        {
            var doItem = GetDoItem(i);            
            // i stays below PlaneSize - 1, which is the plane count, so indexing
            // CurrentCategoryPlanes stays in range.
            bool owned = ownedPlaneNames.Contains(model.CurrentCategoryPlanes[i]);
            doItem.Color = owned ? UIPageIdxDotModel.BLUE_BUY : UIPageIdxDotModel.BLUE;
            if (i == planeIndex)
            {
                doItem.Selected = true;
                //确保只有激活状态才开启动画播放
                if (gameObject.activeInHierarchy)
                {
                    //播放动画
                    StartCoroutine("ScaleDotAnim", doItem);
                }
            }
            else
            {
                doItem.Selected = false;
                doItem.Size = UIPageIdxDotModel.DotSize;
            }
            doItem.Idx = i;
        }
        // Each Remove(i) must shrink Count for the loop to end, which leaves exactly dotNum dots.
        while (i < model.PageIdxDots.Count)
        {
            model.PageIdxDots.Remove(i);
        }
    }

    /// <summary>
    /// Grows the selected dot from DotSize to DotChoseSize over one second with an elastic
    /// ease-out. It uses real time, so the time scale does not slow it. The ratio is clamped, so
    /// the last frame lands exactly on the full size before the coroutine ends.
    /// </summary>
    IEnumerator ScaleDotAnim(UIPageIdxDotModel dot)
    {
        dot.Size = UIPageIdxDotModel.DotSize;
        float tweenDuration = 1;
        float startTime = Time.realtimeSinceStartup;
        float endTime;
        float dTime;
        float ratio;
        float easeRatio;
        Vector3 deltaSize = UIPageIdxDotModel.DotChoseSize - UIPageIdxDotModel.DotSize;
        while (true)
        {
            endTime = Time.realtimeSinceStartup;
            dTime = endTime - startTime;
            ratio = Mathf.Clamp(dTime / tweenDuration, 0f, 1f);
            easeRatio = EasingCurvesUtil.easeOutElastic(0f, 1f, ratio);
            dot.Size = UIPageIdxDotModel.DotSize + deltaSize * easeRatio;
            if (dTime >= tweenDuration)
            {
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Returns the existing dot at idx, or appends a new one wired to ClickDot. RefreshDots asks
    /// for indices in rising order from zero, so an appended dot lands at position idx.
    /// </summary>
    UIPageIdxDotModel GetDoItem(int idx)
    {
        UIPageIdxDotModel doItem = null;
        for (int i = 0; i < model.PageIdxDots.Count; i++)
        {
            if (i == idx)
            {
                doItem = model.PageIdxDots.GetItem(i);
                break;
            }
        }
        if (doItem == null)
        {
            doItem = new UIPageIdxDotModel();
            doItem.TapPageIdxEvt = ClickDot;
            model.PageIdxDots.Add(doItem);
        }
        return doItem;
    }

    /// <summary>
    /// The checks run in priority order: ownership beats unlocked, which beats early purchase,
    /// which beats featured. Locked is the fallback.
    /// </summary>
    PlaneState GetPlaneState(string planeName)
    {
        if (Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeName))
        {
            return PlaneState.Owner;
        }
        if (DataMgrSingleton<PlaneEtcInfoMgr>.Inst.IsPlaneUnlocked(planeName))
        {
            return PlaneState.CanBuy;
        }
        if (DataMgrSingleton<PlaneEtcInfoMgr>.Inst.CanAdvanceBuy(planeName))
        {
            return PlaneState.CanBuyEarly;
        }
        if (DataMgrSingleton<PlaneEtcInfoMgr>.Inst.IsPushPlane(planeName))
        {
            return PlaneState.Featured;
        }
        return PlaneState.Locked;
    }

    /// <summary>
    /// Used when current plane is locked.
    /// </summary>
    /// <param name="etcInfo"></param>
    void SetPlaneLockCondition(PlaneEtcInfo etcInfo)
    {
        // Unlock types not listed here leave PlaneLockCondition unchanged. UnlockArg is passed to
        // the localized text.
        switch (etcInfo.UnlockType)
        {
            case PlaneUnlockType.level:
                model.PlaneLockCondition = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LevelLock", etcInfo.UnlockArg);
                break;
            case PlaneUnlockType.achi:
                model.PlaneLockCondition = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AchievementLock", etcInfo.UnlockArg);
                break;
            case PlaneUnlockType.boss:
                model.PlaneLockCondition = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DefeatBossLock", etcInfo.UnlockArg);
                break;
            case PlaneUnlockType.medal:
                model.PlaneLockCondition = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MedalLock", etcInfo.UnlockArg);
                break;
            case PlaneUnlockType.medalA:
                model.PlaneLockCondition = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MedalALock", etcInfo.UnlockArg);
                break;
            case PlaneUnlockType.medalB:
                model.PlaneLockCondition = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MedalBLock", etcInfo.UnlockArg);
                break;
            case PlaneUnlockType.medalC:
                model.PlaneLockCondition = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MedalCLock", etcInfo.UnlockArg);
                break;
            case PlaneUnlockType.medalS:
                model.PlaneLockCondition = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MedalSLock", etcInfo.UnlockArg);
                break;
            default:
                break;
        }
    }

    void RefreshWeapon()
    {
        var cannon = BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetActiveWeapon();
        var missile = BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetActiveWeapon();

        model.CurrentCannon = UIDataUtils.GetWeaponSprite(cannon);
        model.CurrentMissile = UIDataUtils.GetWeaponSprite(missile);
        model.CannonNum = BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetAmountLeft(cannon);
        model.MissileNum = BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetAmountLeft(missile);

        var cannonPrice = DataMgrSingleton<WeaponPriceMgr>.Inst.GetWeaponPrice(cannon);
        // A weapon without a price entry counts as not advanced.
        model.IsAdvanceCannon = cannonPrice != null ? !cannonPrice.IsFree : false;
        var missilePrice = DataMgrSingleton<WeaponPriceMgr>.Inst.GetWeaponPrice(missile);
        model.IsAdvanceMissile = missilePrice != null ? !missilePrice.IsFree : false;
    }

    public void ClickCategory(PlaneCategory category)
    {
        // The broadcast is sent only when the category really changes.
        if (model.CurrentCategoryIndex != (int)category)
        {
            model.CurrentCategoryIndex = (int)category;
            Messenger<PlaneCategory>.Broadcast("ChangeCategory", category);
        }
    }

    public void ClickDot(int index)
    {
        // Dot taps are ignored while the tutorial is running.
        if (TutorialMgr.Inst.IsWork)
        {
            return;
        }
        // Dot indices are zero-based, while plane indices are one-based like PlaneIndex.
        int planeIndex = index + 1;
        Messenger<int>.Broadcast("ClickDotToChangePlane", planeIndex);
    }

    void AddListener()
    {
        // Each listener here must have a matching removal in RemoveListener, which OnDestroy
        // calls.
        Messenger<string>.AddListener("ChangePlane", OnChangePlane);
        Messenger<string>.AddListener("PlaneLevelUpgraded", OnPlaneLevelUpgraded);
		Messenger.AddListener ("UserProfileUpdate", UserProfileUpdate);
    }

    void RemoveListener()
    {
        Messenger<string>.RemoveListener("ChangePlane", OnChangePlane);
        Messenger<string>.RemoveListener("PlaneLevelUpgraded", OnPlaneLevelUpgraded);
		Messenger.RemoveListener ("UserProfileUpdate", UserProfileUpdate);
    }

	void OnChangePlane(string planeCode)
	{
		SetPlaneAndCategoryAndState (planeCode);
	}

	void OnPlaneLevelUpgraded(string planeCode)
	{
	}
	void UserProfileUpdate()
	{
		// Grid reset needs an active object, but the weapon and user data refresh run either way.
		if(gameObject.activeInHierarchy)
			StartCoroutine(this.ResetGridPosition());
		RefreshWeapon ();
        Singleton<UserDataModel>.inst.UpdateData();
	}

    void OnApplicationPause(bool pause)
    {
        // Runs only when the app resumes, and only when the game config enables the upload.
        if (pause == false && DataMgrSingleton<GameEtcCfgMgr>.Inst.UploadAPKInfo)
        {
            MonoSingleton<Client>.inst.RequestWithoutMask("RefreshLocalInfo",
                PlatformToolsBinding.GetDllMD5(),
                PlatformToolsBinding.GetPublicKey()
                );
        }
    }
}
