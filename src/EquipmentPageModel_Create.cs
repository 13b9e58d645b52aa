/*
 * Fills the creation part of the equipment page. It builds a packed list of the raw materials with
 * a positive count and, for each of four equipment types, a group of three creatable items with
 * icon, localized level name and price. Refresh rebuilds both lists in place and reuses existing
 * entries. A tap on an item comes back through OnTapCreateEquipEvt, which checks storage, looks up
 * the price and passes it to the purchase workflow with a callback that creates the equipment.
 */
using UnityEngine;
using EZData;
using MyDebug;
using Debug = MyDebug.Debug;

public class EquipmentPageModel_Create : Context
{
    private readonly Collection<UIOwnPartsModel> _privateOwnParts = new Collection<UIOwnPartsModel>(false);
    public Collection<UIOwnPartsModel> OwnParts
    {
        get
        {
            return _privateOwnParts;
        }
    }

    private readonly Collection<UICreateGroupItem> _privateCreateItemGroup = new Collection<UICreateGroupItem>(false);
    public Collection<UICreateGroupItem> CreateItemGroup
    {
        get
        {
            return _privateCreateItemGroup;
        }
    }
    int wantEquipLev = 0;
    public void Refresh(EquipmentType eType)
    {
        RefreshOwnParts();
        RefreshUICreateGroupItem();
    }

    public void RefreshOwnParts()
    {
        // Fixed display order of the material rows. Types with a zero or negative count are
        // skipped, so the rows stay packed with no gaps.
        CostType[] stuff = new CostType[]
        {
            CostType.A1, CostType.A2, CostType.A3,
            CostType.B1, CostType.B2, CostType.B3,
            CostType.C1, CostType.C2, CostType.C3,
            CostType.D1, CostType.D2, CostType.D3,
            CostType.AX,
        };
        int thisIdx = 0;
        for (int i = 0; i < stuff.Length; i++)
        {
            int num = RawMatRecordMgr.Inst.GetRawMatNum(stuff[i]);
            if (num <= 0) continue;
            var item = GetRawMatItem(thisIdx);
			item.CostIcon = UIDataUtils.GetCostSprite(stuff[i]);
			item.CostValue = num;
            item.CostScale = Vector3.one;
            item.PartType = stuff[i];
            thisIdx ++;
        }

        // Drops rows left over from an earlier refresh. Example: there were six rows before, and
        // now only A2 and C1 are held. Rows 0 and 1 are rewritten, and the entry at index 2 is
        // removed until Count is 2.
        while(thisIdx < OwnParts.Count)
        {
            OwnParts.Remove(thisIdx);
        }

    }
    
    UIOwnPartsModel GetRawMatItem(int idx)
    {
        if (OwnParts.Count > idx) return OwnParts.GetItem(idx);
        else
        {
            var item = new UIOwnPartsModel();
            OwnParts.Add(item);

            return item;
        }
    }

    void RefreshUICreateGroupItem()
    {

        EquipmentType[] realEquipTypes = new EquipmentType[]
        {
            EquipmentType.engine,
            EquipmentType.armor,
            EquipmentType.radar,
            EquipmentType.crane
        };
        for (int i = 0; i < realEquipTypes.Length; ++i)
        {
            UICreateGroupItem uiItem = null;
            // Reuses group i when it exists. Otherwise a new group is appended, which lands at i
            // because groups are visited in order.
            if (CreateItemGroup.Count > i)
            {
                uiItem = CreateItemGroup.GetItem(i);
            }
            else
            {
                uiItem = new UICreateGroupItem();
                CreateItemGroup.Add(uiItem);
            }

            // A slot gets a new item only when it is null. The same item objects therefore persist
            // across refreshes and are read back through their Property objects below.
            if (uiItem.Item_Common == null) uiItem.Item_Common = new UICreateEquipmentItem();
            if (uiItem.Item_Rare == null) uiItem.Item_Rare = new UICreateEquipmentItem();
            if (uiItem.Item_Epic == null) uiItem.Item_Epic = new UICreateEquipmentItem();
            Property<UICreateEquipmentItem>[] itemModels = new Property<UICreateEquipmentItem>[]{
                uiItem.Item_CommonProperty, uiItem.Item_RareProperty, uiItem.Item_EpicProperty
            };

            var thisEquipType = realEquipTypes[i];
            uiItem.EquipTypeName = LanguageManager.inst.GetValue(thisEquipType.ToString());
            uiItem.EquipWhiteIconPath = UIDataUtils.GetEquipWhiteIconPath(thisEquipType);
            uiItem.EqupiWhiteIconAngle = UIDataUtils.GetEquipmentIconAngle(thisEquipType);

            for (int j = 0; j < itemModels.Length; ++j)
            {
                // Common, Rare and Epic map to levels 1, 2 and 3. For example, the level key for
                // armor at j = 1 is armor_2.
                int eLevel = j + 1;

                var item = itemModels[j].GetValue();
                item.EquipmentIcon = UIDataUtils.GetEquipmentIconPath(thisEquipType, eLevel);
                item.LocalAngle = UIDataUtils.GetEquipmentIconAngle(thisEquipType);
                item.EquipmentLevel = LanguageManager.inst.GetValue(thisEquipType.ToString() + "_" + eLevel);
                Cost needCost = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetPrice(thisEquipType, eLevel);
                item.EquipmentPriceIcon = UIDataUtils.GetCostSprite(needCost.CostType);
                item.EquipmentPriceValue = needCost.CostValue.ToString();
                // White when CostHelper reports enough money for the cost, red text colour
                // otherwise. It is re-evaluated only on refresh.
                item.EquipmentPriceColor = CostHelper.IsMoneyEnough(needCost) ? Color.white : UIDataUtils.RED_TXT_COLOR;
                item.bindEquipLevel = eLevel;
                item.bindEquipType = thisEquipType;
                item.TapCreateEquipEvt = OnTapCreateEquipEvt;
            }
        }
    }


    /// <summary>
    /// A full storage stops the flow before any price lookup or purchase and shows
    /// EquipRepositoryFullPage instead.
    /// </summary>
    void OnTapCreateEquipEvt(EquipmentType equipType, int equipLev)
    {
        if (EquipRecordMgr.Inst.IsStorageFull())
        {
            Debug.LogWarning("仓库已经满了");
            MonoSingleton<PageController>.inst.ShowPopPage("EquipRepositoryFullPage", null);
            return;
        }

        // The price is looked up again at tap time instead of being read from the displayed
        // string.
        Cost needCost = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetPrice(equipType, equipLev);
        // The callback shows CreateEquipCompletePage first, then creates equipment of the tapped
        // type and level.
        Singleton<PurchaseWorkflow>.inst.StartPurchase(needCost, () =>
        {
            MonoSingleton<PageController>.inst.ShowPopPage("CreateEquipCompletePage", null);
            EquipRecordMgr.Inst.CreateEquipment(equipType, equipLev);
        });

    }
}
