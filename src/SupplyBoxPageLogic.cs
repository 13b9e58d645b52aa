/*
 * Drives the supply box shop page. Awake creates a SupplyBoxModel and sets it as the view's
 * context, and InitPage fills its table with the large, top and super boxes in that order. An
 * entry's price text is white when CostHelper reports the cost affordable, otherwise it uses the
 * red text color. This color is set in InitPage, refreshed on every enable, and refreshed on each
 * "UserProfileUpdate" message while the page is enabled.
 */
using UnityEngine;

public class SupplyBoxPageLogic : CommonPage
{
	private SupplyBoxModel supplyBoxModel;

	private void Awake()
	{
		supplyBoxModel = new SupplyBoxModel();
		// Unity runs Awake before OnEnable, so the model exists when RefreshPriceColor first reads
		// it.
		View.SetContext(supplyBoxModel);
	}

	private void OnEnable()
	{
		RefreshPriceColor();
		// The listener exists only while the page is enabled. The refresh just above covers any
		// profile change missed while the page was disabled.
		Messenger.AddListener("UserProfileUpdate", OnUserProfileUpdate);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener("UserProfileUpdate", OnUserProfileUpdate);
	}

	public override void InitPage()
	{
		supplyBoxModel.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("SupplyBox");
		supplyBoxModel.LeftTime = string.Empty;
		// Clearing first keeps a repeated InitPage from adding a second set of three boxes.
		supplyBoxModel.Table.Clear();
		SupplyBoxModelItem supplyBoxModelItem = new SupplyBoxModelItem();
		supplyBoxModel.Table.Add(supplyBoxModelItem);
		supplyBoxModelItem.supplyBoxType = SupplyBoxType.large;
		supplyBoxModelItem.ItemSpriteName = "SupplyBox_Large";
		supplyBoxModelItem.ItemSpriteScale = new Vector3(0.8f, 0.8f, 0.8f);
		supplyBoxModelItem.ItemName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("SupplyBox_large");
		// SupplyBoxDataMgr supplies each box's price by type. The whole Cost is stored for
		// Purchase and later recoloring, and its value and icon are shown.
		Cost supplyCost = DataMgrSingleton<SupplyBoxDataMgr>.Inst.GetSupplyCost(SupplyBoxType.large);
		supplyBoxModelItem.cost = supplyCost;
		supplyBoxModelItem.CostIcon = UIDataUtils.GetCostSprite(supplyCost.CostType);
		supplyBoxModelItem.Cost = supplyCost.CostValue;
		supplyBoxModelItem.CostTxtColor = (CostHelper.IsMoneyEnough(supplyCost, false) ? Color.white : UIDataUtils.RED_TXT_COLOR);
		supplyBoxModelItem.TabIcon = "Tab_Bg_1";

		SupplyBoxModelItem supplyBoxModelItem2 = new SupplyBoxModelItem();
		supplyBoxModel.Table.Add(supplyBoxModelItem2);
		supplyBoxModelItem2.supplyBoxType = SupplyBoxType.top;
		supplyBoxModelItem2.ItemSpriteName = "SupplyBox_Top";
		supplyBoxModelItem2.ItemSpriteScale = new Vector3(0.75f, 0.75f, 0.75f);
		supplyBoxModelItem2.ItemName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("SupplyBox_top");
		Cost supplyCost2 = DataMgrSingleton<SupplyBoxDataMgr>.Inst.GetSupplyCost(SupplyBoxType.top);
		supplyBoxModelItem2.cost = supplyCost2;
		supplyBoxModelItem2.CostIcon = UIDataUtils.GetCostSprite(supplyCost2.CostType);
		supplyBoxModelItem2.Cost = supplyCost2.CostValue;
		supplyBoxModelItem2.CostTxtColor = (CostHelper.IsMoneyEnough(supplyCost2, false) ? Color.white : UIDataUtils.RED_TXT_COLOR);
		supplyBoxModelItem2.TabIcon = "Tab_Bg_1";

		SupplyBoxModelItem supplyBoxModelItem3 = new SupplyBoxModelItem();
		supplyBoxModel.Table.Add(supplyBoxModelItem3);
		supplyBoxModelItem3.supplyBoxType = SupplyBoxType.super;
		supplyBoxModelItem3.ItemSpriteName = "SupplyBox_Super";
		supplyBoxModelItem3.ItemSpriteScale = new Vector3(0.85f, 0.85f, 0.85f);
		supplyBoxModelItem3.ItemName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("SupplyBox_super");
		Cost supplyCost3 = DataMgrSingleton<SupplyBoxDataMgr>.Inst.GetSupplyCost(SupplyBoxType.super);
		supplyBoxModelItem3.cost = supplyCost3;
		supplyBoxModelItem3.CostIcon = UIDataUtils.GetCostSprite(supplyCost3.CostType);
		supplyBoxModelItem3.Cost = supplyCost3.CostValue;
		supplyBoxModelItem3.CostTxtColor = (CostHelper.IsMoneyEnough(supplyCost3, false) ? Color.white : UIDataUtils.RED_TXT_COLOR);
		supplyBoxModelItem3.TabIcon = "Tab_Bg_1";
	}

	/// <summary>
	/// Recolors every SupplyBoxModelItem in the table from its stored cost. The type check skips
	/// any other item type.
	/// </summary>
	private void RefreshPriceColor()
	{
		for (int i = 0; i < supplyBoxModel.Table.Count; i++)
		{
			CommonItemModel item = supplyBoxModel.Table.GetItem(i);
			if (item is SupplyBoxModelItem)
			{
				SupplyBoxModelItem supplyBoxModelItem = (SupplyBoxModelItem)item;
				supplyBoxModelItem.CostTxtColor = (CostHelper.IsMoneyEnough(supplyBoxModelItem.cost, false) ? Color.white : UIDataUtils.RED_TXT_COLOR);
			}
		}
	}

	private void OnUserProfileUpdate()
	{
		RefreshPriceColor();
	}
}
