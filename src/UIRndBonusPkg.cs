/*
 * Represents a bonus package on the map. SetData records its position id and bonus id. Tapping
 * looks up the bonus Cost, plays a category sound and the collect animation at this object's
 * position, and reports the package as received for its posId. A bonus id with no Cost makes the
 * tap do nothing.
 */
using UnityEngine;
using EZData;

public class UIRndBonusPkgModel : Context
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    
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
}


public class UIRndBonusPkg : MonoBehaviour 
{
    public NguiRootContext view;
    public UIRndBonusPkgModel model;
    /// <summary>
    /// posId and bonusId stay at their defaults (null and 0) until SetData is called.
    /// </summary>
    private string posId;
    private int bonusId;

	private void Awake() 
	{
        model = new UIRndBonusPkgModel();
		view.SetContext(model);
	}

    public void OnTapReceive()
    {
        MyDebug.Debug.Log("OnTapReceive");
        Cost cost = DataMgrSingleton<RndBonusPkgCfgMgr>.Inst.GetBonus(bonusId);
        // With no configured bonus for bonusId, nothing is played or reported.
        if(cost != null)
        {
            PlayCollectAudioClip(cost.CostType);
            CollectResAnimMgr.Inst.CollectAt(cost.CostType, cost.CostValue, this.transform.position);
            // The package is reported as received after the collect animation has started.
            Singleton<RndBonusPkgRecordMgr>.inst.RecieveBonus(posId);
        }
    }

    public void SetData(string posId, int bonusId)
    {
        this.posId = posId;
        this.bonusId = bonusId;
    }

    /// <summary>
    /// Only the Gold and Diamond categories have package clips. Any other category logs an error
    /// and stays silent.
    /// </summary>
    private void PlayCollectAudioClip(CostType resourceType)
    {
        CostCategory costCategory = CostHelper.GetCostCategory(resourceType);
        string audioClipName = string.Empty;
        switch (costCategory)
        {
            case CostCategory.Gold:
                audioClipName = "CollectPkgGold";
                break;
            case CostCategory.Diamond:
                audioClipName = "CollectPkgDiamond";
                break;
            default:
                MyDebug.Debug.LogError(costCategory + " not config bonus package audioclip");
                break;
        }
        if(!string.IsNullOrEmpty(audioClipName))
        {
            UnitsAudioHelper.PlayeUIClip(audioClipName);
        }
    }
}
