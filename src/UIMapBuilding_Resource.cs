/*
 * Runs a resource building that accumulates output based on server time. SetBuildingData loads the
 * production config for the building's match level and fills the model. It then schedules
 * ProduceResource every second, which recomputes the amount, caps it at capacity, and shows a
 * collect prompt once a per-type threshold is reached. Tapping collects when the prompt is shown
 * and otherwise opens MapDialog_Resource. Collecting credits the resource, advances the collect
 * clock, rerolls the resource type, and reports to the server. An appear tween plays only after
 * both Start and SetBuildingData have run, and only for the building whose posId is stored under
 * "DefeateBoss".
 */
using EZData;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Bindable model for the icon, name, collect prompt and name visibility.
/// </summary>
public class UIMapBuildingModel_Resource : Context
{
    private readonly Property<string> _privateIconProperty = new Property<string>();

    private readonly Property<string> _privateNameProperty = new Property<string>();

    private readonly Property<bool> _privateIsShowPromptProperty = new Property<bool>();

    private readonly Property<bool> _privateIsNameVisibleProperty = new Property<bool>();


    public Property<string> IconProperty 
    {
        get 
        {
            return _privateIconProperty;
        }
    }
    public string Icon
    {
        get 
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value);
        }
    }

    public Property<string> NameProperty 
    {
        get 
        {
            return _privateNameProperty;
        }
    }
    public string Name
    {
        get 
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }

    public Property<bool> IsShowPromptProperty 
    {
        get 
        {
            return _privateIsShowPromptProperty;
        }
    }
    public bool IsShowPrompt
    {
        get 
        {
            return IsShowPromptProperty.GetValue();
        }
        set
        {
            IsShowPromptProperty.SetValue(value);
        }
    }

    public Property<bool> IsNameVisibleProperty 
    {
        get 
        {
            return _privateIsNameVisibleProperty;
        }
    }
    public bool IsNameVisible
    {
        get 
        {
            return IsNameVisibleProperty.GetValue();
        }
        set
        {
            IsNameVisibleProperty.SetValue(value);
        }
    }
}


public class UIMapBuilding_Resource : UIMapBuilding_Basic 
{
    public NguiRootContext view;

    public UIMapBuildingModel_Resource model;

	/// <summary>
	/// Set only by SetBuildingData. ResourceType, BuildingData and every production method
	/// dereference it.
	/// </summary>
	private MapBuilding_Boss buildingData;

	private Map_ResourcesProduceData resProduceData;

	/// <summary>
	/// The last computed amount, capped at capacity by ProduceResource and reset to 0 after a
	/// collect.
	/// </summary>
	private int resourceAmount = 0;

    public UISimplePlayTween appearTween;

    /// <summary>
    /// The appear tween needs both flags, so it starts from whichever of Start or SetBuildingData
    /// runs last.
    /// </summary>
    private bool isSettedData = false;
    private bool isStarted = false;

    public CostType ResourceType 
    {
        get 
        {
            return buildingData.resourceType;
        }
    }

    public MapBuilding_Boss BuildingData
    {
        get 
        {
            return buildingData;
        }
    }

	private void Awake() 
	{
		model = new UIMapBuildingModel_Resource();
		view.SetContext(model);

        // The prompt stays hidden until the first ProduceResource tick.
        model.IsShowPrompt = false;
	}

    private void Start()
    {
        isStarted = true;
        TryPlayAppearTween();
    }

    public void SetBuildingData(MapBuilding_Boss data)
    {
        buildingData = data;

        // Capacity, interval and amount per interval all come from the config chosen by
        // matchLevel.
        resProduceData = DataMgrSingleton<Map_ResourceProduceMgr>.Inst.GetResourcesProduceData(buildingData.matchLevel);
        model.Icon = UIDataUtils.GetCostSmallSprite(buildingData.resourceType);
        model.Name = LocalizeUtils.GetResourceBaseName(data.posId);
        model.IsNameVisible = true;

        // Cancelling first prevents repeated SetBuildingData calls from stacking timers. The first
        // tick comes 2 s later, then one per second.
        CancelInvoke("ProduceResource");
        InvokeRepeating("ProduceResource", 2f, 1f);

        isSettedData = true;

        TryPlayAppearTween();
    }

    private void ProduceResource()
    {
        resourceAmount = CalcResourceAmount();
        // Example: a computed amount of 1200 with capacity 1000 becomes 1000.
        if (resourceAmount > resProduceData.capacity)
        {
            resourceAmount = resProduceData.capacity;
        }

        // The default is always replaced by the branch below. Gold and T1 have their own
        // thresholds; every other type uses the "other" value.
        int promptValue = DataMgrSingleton<GameEtcCfgMgr>.Inst.PromptCollectOtherVal;
        if (buildingData.resourceType == CostType.gold)
        {
            promptValue = DataMgrSingleton<GameEtcCfgMgr>.Inst.PromptCollectGoldVal;
        }
        else if (buildingData.resourceType == CostType.T1)
        {
            promptValue = DataMgrSingleton<GameEtcCfgMgr>.Inst.PromptCollectChipVal;
        }
        else
        {
            promptValue = DataMgrSingleton<GameEtcCfgMgr>.Inst.PromptCollectOtherVal;
        }
        // The threshold is inclusive. With a threshold of 500, an amount of exactly 500 shows the
        // prompt.
        model.IsShowPrompt = (resourceAmount >= promptValue ? true : false);
    }

    public void OnTapBuilding()
    {
        // With the prompt shown, a tap collects only if the amount is positive. Otherwise it opens
        // the dialog, unless this building's dialog is already open.
        if(model.IsShowPrompt)
        {
            if(resourceAmount > 0)
            {
                CollectResource();
            }
        }
        else if(!IsResourceDialogActive())
        {
            PopMapDialog();
        }
    }

    /// <summary>
    /// Counts whole intervals only, with no cap. Example: 250 s elapsed, interval 60, amount 10
    /// gives (int)4.17 = 4 intervals, so 40.
    /// </summary>
    public int CalcResourceAmount()
    {
        double timeOffset = MonoBehaviourSingleton<TimeManager>.inst.ServerTime - buildingData.lastCollectTime;
        int intervalTimes = (int)(timeOffset / resProduceData.interval);
        return intervalTimes * resProduceData.amount;
    }

    public void CollectResource()
    {
        // Recomputed rather than taken from the cached value, which may be up to a second old.
        resourceAmount = CalcResourceAmount();
        // Below one unit, shows a red message for 3 s (a gold-specific text, or "InProcessing"
        // with the resource name) and changes nothing.
        if (resourceAmount < 1)
        {
            string resourceName = LocalizeUtils.GetCostTypeName(buildingData.resourceType);
            string showMsg = string.Empty;
            if (buildingData.resourceType == CostType.gold)
            {
                showMsg = LanguageManager.inst.GetValue("GoldInProducing");
            }
            else
            {
                showMsg = LanguageManager.inst.GetValue("InProcessing", resourceName);
            }
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(
                "text", showMsg,
                "color", UIDataUtils.RED_TXT_COLOR,
                "keepDepthIfExist", false,
                "sustain", 3f
            ));

			return;
		}

		// At or above capacity, the clock jumps to now and any time past capacity is discarded.
		// Otherwise it advances by whole intervals so the partial interval carries over: with 250
		// s elapsed and interval 60, lastCollectTime grows by 240 and 10 s remain.
		if (resourceAmount >= resProduceData.capacity)
		{
			resourceAmount = resProduceData.capacity;
			buildingData.lastCollectTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
		}
		else
		{
			var timeOffset = MonoBehaviourSingleton<TimeManager>.inst.ServerTime - buildingData.lastCollectTime;
			var intervalTimes = (int)(timeOffset / resProduceData.interval);
			buildingData.lastCollectTime += intervalTimes * resProduceData.interval;
		}

        // Credits the amount after it has been capped at capacity above.
        CostHelper.IncreaseMoney(new List<Cost>() { new Cost(buildingData.resourceType, resourceAmount)});
        var producedResourceType = buildingData.resourceType;
        // The type is rerolled after crediting. The produced type is kept for the sound and the
        // collect animation.
        buildingData.resourceType = resProduceData.GetRandomResources();

        string posId = buildingData.posId;
        int matchLevel = buildingData.matchLevel;
        string newResourceType = buildingData.resourceType.ToString();
        PlayCollectResourceAudioClip(producedResourceType);
        // Sends posId, matchLevel, the updated lastCollectTime and the new type's name.
        MonoSingleton<Client>.inst.RequestWithoutMask("CollectResource", new object[4] { posId, matchLevel, buildingData.lastCollectTime, newResourceType });

        CollectResAnimMgr.Inst.CollectAt(producedResourceType, resourceAmount, this.transform.position);

        // Clears the prompt right away; the next ProduceResource tick recomputes from the new
        // clock.
        resourceAmount = 0;
        model.IsShowPrompt = false;
    }

    private void PopMapDialog()
    {
        if(IsResourceDialogActive())
        {
            return;
        }
        // The click sound plays here only when a dialog actually opens.
        UnitsAudioHelper.PlayeUIClip("ClickBuilding");

        Messenger<UIMapCloseDialogPlayAni>.Broadcast("CloseMapDialogMsg", UIMapCloseDialogPlayAni.DontNeed);

        PopMsgDialogDirection direction = PopMsgDialogDirection.Top;
        Vector3 pos = FindPopDialogPos(out direction);
        GameObject popPage = MonoSingleton<PageController>.inst.ShowPopPage("MapDialog_Resource", PageData.Hash(
            "scaleFrom", new Vector3(0.2f, 0.2f, 0.2f),
            "scaleTo", new Vector3(1f, 1f, 1f),
            "dontTweenOnDismiss", true
        ));
        MapDialog_Resource mapDialog = popPage.GetComponent<MapDialog_Resource>();
        mapDialog.SetDirection(direction);
        mapDialog.BindBuilding(this);
        popPage.transform.position = pos;
    }

    /// <summary>
    /// True only when the open resource dialog is bound to this very building.
    /// </summary>
    private bool IsResourceDialogActive()
    {
        var activeMapDialog = MonoSingleton<PageController>.inst.GetActivePage("MapDialog_Resource");
        if (activeMapDialog != null)
        {
            MapDialog_Resource dialog = activeMapDialog.GetComponent<MapDialog_Resource>();
            if (dialog.BuildingItem == this)
            {
                return true;
            }
        }
        return false;
    }

    // -----------------tween--------------
    private static bool isAppearTweenFinished = true;
    /// <summary>
    /// Backed by a static field shared by every resource building. It is false while any building's
    /// appear tween is pending or playing.
    /// </summary>
    public static bool IsAppearTweenFinished
    {
        get 
        {
            return isAppearTweenFinished;
        }
    }

    private void TryPlayAppearTween()
    {
        // StartCoroutine cannot start on an inactive GameObject, so activeInHierarchy is checked
        // alongside both readiness flags. The coroutine is started by its method name.
        if (gameObject.activeInHierarchy && isStarted && isSettedData)
        {
            StartCoroutine("PlayAppearTween");
        }
    }

    private IEnumerator PlayAppearTween()
    {
        if (appearTween != null && buildingData != null)
        {
            // Reads the posId stored under "DefeateBoss" in game scope. Only the matching building
            // plays the tween; an empty value means none does.
            string posId = SGData.GetString("DefeateBoss", string.Empty, SGData.DataScope.Game);
            bool needPlay = false;
            if (!string.IsNullOrEmpty(posId))
            {
                needPlay = posId == buildingData.posId;
            }
            if (needPlay)
            {
                isAppearTweenFinished = false;
                // Hides the name and rewinds the tween. It then waits 1 s and keeps waiting until
                // the mission-complete animation reports finished before playing.
                model.IsNameVisible = false;
                appearTween.ResetToBeginning();
                yield return Yielders.GetWaitForSeconds(1);
                while (!CollectResAnimMgr.IsMissionCompleteAnimFinished)
                {
                    yield return null;
                }
                appearTween.Play();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Counterpart of PlayAppearTween: shows the name again and sets the shared flag back to true.
    /// </summary>
    public void OnAppearTweenPlayFinish()
    {
        model.IsNameVisible = true;
        isAppearTweenFinished = true;
    }


    /// <summary>
    /// Stores this building's posId under the "DefeateBoss" key and tries the tween, so it plays
    /// without a boss being defeated.
    /// </summary>
    private void TestPlayAppearTween()
    {
        SGData.Put("DefeateBoss", buildingData.posId, SGData.DataScope.Game);
        TryPlayAppearTween();
    }

    /// <summary>
    /// Maps the cost category to a collect clip. Unmapped categories log an error and play no
    /// sound.
    /// </summary>
    private void PlayCollectResourceAudioClip(CostType resourceType)
    {
        CostCategory costCategory = CostHelper.GetCostCategory(resourceType);
        string audioClipName = string.Empty;
        switch (costCategory)
        {
            case CostCategory.Gold: 
                audioClipName = "CollectResGold";
                break;
            case CostCategory.Parts: 
                audioClipName = "CollectResPart";
                break;
            case CostCategory.Chip: 
                audioClipName = "CollectResChip";
                break;
            case CostCategory.PrototypeModules:
                audioClipName = "CollectResPrototypeModule";
                break;
            default:
                MyDebug.Debug.LogError(costCategory + " not config audioclip");
                break;
        }
        if(!string.IsNullOrEmpty(audioClipName))
        {
            UnitsAudioHelper.PlayeUIClip(audioClipName);
        }
    }
}
