/*
 * Builds the spare-equipment grid. Refresh takes the spare index strings from EquipRecordMgr and
 * drops any whose parsed detail is invalid. It sorts the rest by type weight, then level, then
 * effect index, then attribute value, and binds each one to a UIEquipRepItem that formats its
 * name, icons and attribute text. The grid is padded with invalid placeholder cells up to eight,
 * and items beyond the needed count are removed. Tapping an item stores its index in scene-scoped
 * SGData and then opens the recycle popup.
 */
using EZData;
using System.Collections.Generic;

public class UIEquipRepItem : Context
{
    private readonly Property<string> _privateEquipmentNameProperty = 
        new Property<string>();
    
    public Property<string> EquipmentNameProperty
    {
        get { return _privateEquipmentNameProperty; }
    }
    
    public string EquipmentName
    {
        get { return this.EquipmentNameProperty.GetValue(); }
        set { this.EquipmentNameProperty.SetValue(value);}
    }

    private readonly Property<string> _privateEquipmentIconProperty = 
        new Property<string>();
    
    public Property<string> EquipmentIconProperty
    {
        get { return _privateEquipmentIconProperty; }
    }
    
    public string EquipmentIcon
    {
        get { return this.EquipmentIconProperty.GetValue(); }
        set { this.EquipmentIconProperty.SetValue(value);}
    }

    private readonly Property<string> _privateAttrProperty = new Property<string>();
    
    public Property<string> AttrProperty
    {
        get { return _privateAttrProperty; }
    }
    
    public string Attr
    {
        get { return this.AttrProperty.GetValue(); }
        set { this.AttrProperty.SetValue(value);}
    }

    private readonly Property<UnityEngine.Vector3> _privateAngleProperty = 
        new Property<UnityEngine.Vector3>();
    
    public Property<UnityEngine.Vector3> AngleProperty
    {
        get { return _privateAngleProperty; }
    }
    
    public UnityEngine.Vector3 Angle
    {
        get { return this.AngleProperty.GetValue(); }
        set { this.AngleProperty.SetValue(value);}
    }

    private readonly Property<bool> _privateisValidProperty = new Property<bool>();
    
    public Property<bool> IsValidProperty
    {
        get { return _privateisValidProperty; }
    }
    
    public bool IsValid
    {
        get { return this.IsValidProperty.GetValue(); }
        set { this.IsValidProperty.SetValue(value);}
    }

    private readonly Property<string> _privateBgSprite2Property = new Property<string>();
    
    public Property<string> BgSprite2Property
    {
        get { return _privateBgSprite2Property; }
    }
    
    public string BgSprite2
    {
        get { return this.BgSprite2Property.GetValue(); }
        set { this.BgSprite2Property.SetValue(value);}
    }

    private readonly Property<string> _privateBgSprite3Property = new Property<string>();
    
    public Property<string> BgSprite3Property
    {
        get { return _privateBgSprite3Property; }
    }
    
    public string BgSprite3
    {
        get { return this.BgSprite3Property.GetValue(); }
        set { this.BgSprite3Property.SetValue(value);}
    }

    private readonly Property<string> _privateNatureIconProperty = new Property<string>();
    
    public Property<string> NatureIconProperty
    {
        get { return _privateNatureIconProperty; }
    }
    
    public string NatureIcon
    {
        get { return this.NatureIconProperty.GetValue(); }
        set { this.NatureIconProperty.SetValue(value);}
    }
    
    /// <summary>
    /// Holds the raw index string even when parsing fails, so OnTapOwnEquip always passes on
    /// whatever was last bound.
    /// </summary>
    private string bindEquipFullIdx;

    public void BindEquipFullIdx(string fullIdx)
    {
        bindEquipFullIdx = fullIdx;
        EquipmentRecordIndexDetail details =
            EquipmentRecordIndexDetail.DissectToDetail(fullIdx);
        // When the detail is invalid, no property is written. Items are reused by position, so the
        // values from the previous binding stay in place.
        if (details.isValid)
        {
            EquipmentName = LocalizeUtils.GetEquipmentName(details);
            EquipmentIcon = UIDataUtils.GetEquipmentIcon(fullIdx);
            BgSprite2 = UIDataUtils.GetEquipmentBgSprite2( details.level);
            BgSprite3 = UIDataUtils.GetEquipmentBgSprite3(details.level);
            NatureIcon = UIDataUtils.GetEquipmentNatureIcon(details.nature);
            Angle = UIDataUtils.GetEquipmentIconAngle(details.equipType);
            //获取装备的效果信息
            EquipmentEffect effect = DataMgrSingleton<EquipmentDataMgr>.Inst.
                GetEquipmentEffect(details.equipType, details.effectIdx);
            //获取装备属性值
            float effectValue = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentAttrValue(
                details.code,  details.level, details.idxInLevel, details.effectIdx);
            // The fraction is shown as a percentage. For example, an effect value of 0.25 becomes
            // "+25%" after the effect text.
            Attr = LocalizeUtils.GetEquipmentEffect(effect) + " +" + effectValue * 100f + "%";
        }
    }

    public void OnTapOwnEquip()
    {
        MyDebug.Debug.Log("OnTapOwnEquip:" + bindEquipFullIdx);
        // The index is written before the popup is shown, under the key "equipFullIdx". It is kept
        // for the current scene only.
        SGData.Put("equipFullIdx", bindEquipFullIdx, SGData.DataScope.Scene);
        MonoSingleton<PageController>.inst.ShowPopPage("RecycleEquipPage", null);
    }
}

public class EquipmentPageModel_Repository : Context
{
    /// <summary>
    /// Gives the first sort key. Lower weights come first, so engines are listed before armor,
    /// radar and crane.
    /// </summary>
    private Dictionary<EquipmentType, int> equipSortWeight = new Dictionary<EquipmentType, int>()
    {
        { EquipmentType.engine, 1},
        { EquipmentType.armor, 2},
        { EquipmentType.radar, 3},
        { EquipmentType.crane, 4},
    };

    private readonly Property<string> _privateRepositoryStatusProperty = new Property<string>();
    
    public Property<string> RepositoryStatusProperty
    {
        get { return _privateRepositoryStatusProperty; }
    }
    
    public string RepositoryStatus
    {
        get { return this.RepositoryStatusProperty.GetValue(); }
        set { this.RepositoryStatusProperty.SetValue(value);}
    }

    private readonly Collection<UIEquipRepItem> _privateOwnEquip = 
        new Collection<UIEquipRepItem>(false);
    
    public Collection<UIEquipRepItem> OwnEquip
    {
        get { return _privateOwnEquip; }
    }

    /// <summary>
    /// 获取设备的排序权重，暂时是类型权重
    /// </summary>
    private int GetEquipmentSortWeight(EquipmentType equipmentType)
    {
        int weight = 0;
        // Any type missing from the map gets weight 0, so it sorts ahead of engines.
        if (!equipSortWeight.TryGetValue(equipmentType, out weight))
        {
            weight = 0;
        }

        return weight;
    }

    public void Refresh()
    {
        var listData = EquipRecordMgr.Inst.SpareEquipList;
        
        List<EquipmentRecordIndexDetail> equips = new List<EquipmentRecordIndexDetail>();
        for (int i = 0; i < listData.Count; i++)
        {
            var fullIdx = listData[i];
            EquipmentRecordIndexDetail details = 
                EquipmentRecordIndexDetail.DissectToDetail(fullIdx);
            if (!details.isValid)
            {
                continue;
            }

            equips.Add(details);
        }
        //排序
        equips.Sort(
            (x, y) =>
            {
                //装备类型
                var xWeight = GetEquipmentSortWeight(x.equipType);
                // Every key sorts in ascending order. For example, an armor of level 3 (weight 2)
                // comes before a radar of level 1 (weight 3). Two engines with levels 1 and 2 are
                // ordered by level, and the level-1 engine comes first. The attribute value is
                // looked up only when type, level and effect index are all equal.
                var yWeight = GetEquipmentSortWeight(y.equipType);
                if (xWeight != yWeight)
                {
                    return xWeight - yWeight;
                }

                //装备等级
                if (x.level != y.level)
                {
                    return x.level - y.level;
                }

                //装备效果
                if (x.effectIdx != y.effectIdx)
                {
                    return x.effectIdx - y.effectIdx;
                }

                //属性值
                float xEffectValue = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentAttrValue(
                        x.code, x.level, x.idxInLevel, x.effectIdx);
                float yEffectValue = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentAttrValue(
                        y.code, y.level, y.idxInLevel, y.effectIdx);
                // Equal floats return 0. List.Sort is not stable, so items that tie completely can
                // change order between refreshes.
                if (xEffectValue == yEffectValue)
                {
                    return 0;
                }
                return xEffectValue > yEffectValue ? 1 : -1;
            }
        );
        
        // Counts the cells that have been filled. After the first loop it equals equips.Count, and
        // the padding and trimming steps continue from it.
        int itemIdx = 0;
        for (int i = 0; i < equips.Count; i++)
        {
            UIEquipRepItem itemData = GetCreateItem(i);
            itemData.BindEquipFullIdx(equips[i].fullIdx);
            itemData.IsValid = true;
            
            itemIdx++;
        }

        //剩下的空位置
        for (; itemIdx < 8; itemIdx++)
        {
            // Pads the grid to at least eight cells. With 3 valid items, cells 3 to 7 become
            // invalid placeholders. With 10 valid items, no padding is added and the grid has 10
            // cells.
            UIEquipRepItem itemData = GetCreateItem(itemIdx);
            itemData.IsValid = false;
        }

        // Only entries that parsed as valid are counted. For example, 3 valid items give "3/"
        // followed by the configured maximum.
        RepositoryStatus = equips.Count + "/" + DataMgrSingleton<UtilArgs>.Inst.EquipRepMaxVolume;

        // 清除多余的装备
        while (itemIdx < OwnEquip.Count)
        {
            // Each removal at itemIdx shifts the later items down, so removing at the same index
            // trims the list to exactly itemIdx items. For example, 12 existing items with 8
            // needed means 4 removals.
            OwnEquip.Remove(itemIdx);
        }
    }

    /// <summary>
    /// Callers pass consecutive indices starting at 0. When idx equals Count, the new item is
    /// appended and lands exactly at idx.
    /// </summary>
    private UIEquipRepItem GetCreateItem(int idx)
    {
        if (OwnEquip.Count > idx)
        {
            return OwnEquip.GetItem(idx);
        }

        var itemData = new UIEquipRepItem();
        OwnEquip.Add(itemData);
        return itemData;
    }
}
