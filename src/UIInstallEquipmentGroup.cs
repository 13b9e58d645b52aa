/*
 * Models one equipment-type row for a plane: the installed item (ActiveEquip), the spare items
 * that are compatible (OwnEquipment), and the strengthen status. BindEquipType stores the plane
 * and the type. It then refreshes the ownership flag, the installed slot, the spare list and the
 * type's label and icon. RereshCurrentAciveEquipment can also be called alone, but it uses the
 * plane stored by an earlier bind. The tap handlers pass the plane and an equipment index through
 * scene-scoped SGData. They then open the install, uninstall, storage-full or strengthen popups,
 * or show a dialog. TweenMsg and RefreshMsg are counters that are increased to signal changes to
 * the bound view.
 */
using System;
using UnityEngine;

public class UIInstallEquipmentGroup : EZData.Context
{
    private readonly EZData.Collection<UIInstallEquipmentItem> _privateOwnEquipment =
        new EZData.Collection<UIInstallEquipmentItem>(false);

    public EZData.Collection<UIInstallEquipmentItem> OwnEquipment
    {
        get { return _privateOwnEquipment; }
    }

    /// <summary>
    /// A plain property, not an EZData property. It is created on first use and then updated in
    /// place on every refresh, never replaced.
    /// </summary>
    public UIInstallEquipmentItem ActiveEquip { get; set; }

    private readonly EZData.Property<string> _privateActivedEquipHintProperty = new EZData.Property<string>();

    public EZData.Property<string> ActivedEquipHintProperty
    {
        get { return _privateActivedEquipHintProperty; }
    }

    public string ActivedEquipHint
    {
        get { return this.ActivedEquipHintProperty.GetValue(); }
        set { this.ActivedEquipHintProperty.SetValue(value);}
    }

    private readonly EZData.Property<bool> _privateHasActiveEquipmentProperty = new EZData.Property<bool>();

    public EZData.Property<bool> HasActiveEquipmentProperty
    {
        get { return _privateHasActiveEquipmentProperty; }
    }

    public bool HasActiveEquipment
    {
        get { return this.HasActiveEquipmentProperty.GetValue(); }
        set { this.HasActiveEquipmentProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateStrengthenTimLeftHintProperty = new EZData.Property<string>();

    public EZData.Property<string> StrengthenTimLeftHintProperty
    {
        get { return _privateStrengthenTimLeftHintProperty; }
    }

    public string StrengthenTimLeftHint
    {
        get { return this.StrengthenTimLeftHintProperty.GetValue(); }
        set { this.StrengthenTimLeftHintProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateStrengthenTimLeftValueProperty = new EZData.Property<string>();

    public EZData.Property<string> StrengthenTimLeftValueProperty
    {
        get { return _privateStrengthenTimLeftValueProperty; }
    }

    public string StrengthenTimLeftValue
    {
        get { return this.StrengthenTimLeftValueProperty.GetValue(); }
        set { this.StrengthenTimLeftValueProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateStrengthenStatusProperty = new EZData.Property<string>();

    public EZData.Property<string> StrengthenStatusProperty
    {
        get { return _privateStrengthenStatusProperty; }
    }

    public string StrengthenStatus
    {
        get { return this.StrengthenStatusProperty.GetValue(); }
        set { this.StrengthenStatusProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateIsStrengtheningProperty = new EZData.Property<bool>();

    public EZData.Property<bool> IsStrengtheningProperty
    {
        get { return _privateIsStrengtheningProperty; }
    }

    public bool IsStrengthening
    {
        get { return this.IsStrengtheningProperty.GetValue(); }
        set { this.IsStrengtheningProperty.SetValue(value); }
    }

    /// <summary>
    /// Increased only when the slot goes from showing no equipment to showing an installed item.
    /// </summary>
    private readonly EZData.Property<int> _privateTweenMsgProperty = new EZData.Property<int>();

    public EZData.Property<int> TweenMsgProperty
    {
        get { return _privateTweenMsgProperty; }
    }

    public int TweenMsg
    {
        get { return this.TweenMsgProperty.GetValue(); }
        set { this.TweenMsgProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateIsPlaneOwnedProperty = new EZData.Property<bool>();

    public EZData.Property<bool> IsPlaneOwnedProperty
    {
        get { return _privateIsPlaneOwnedProperty; }
    }

    public bool IsPlaneOwned
    {
        get { return this.IsPlaneOwnedProperty.GetValue(); }
        set { this.IsPlaneOwnedProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateEquipTypeNameProperty = new EZData.Property<string>();

    public EZData.Property<string> EquipTypeNameProperty
    {
        get { return _privateEquipTypeNameProperty; }
    }

    public string EquipTypeName
    {
        get { return this.EquipTypeNameProperty.GetValue(); }
        set { this.EquipTypeNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateEquipWhiteIconPathProperty = new EZData.Property<string>();

    public EZData.Property<string> EquipWhiteIconPathProperty
    {
        get { return _privateEquipWhiteIconPathProperty; }
    }

    public string EquipWhiteIconPath
    {
        get { return this.EquipWhiteIconPathProperty.GetValue(); }
        set { this.EquipWhiteIconPathProperty.SetValue(value); }
    }

    private readonly EZData.Property<Vector3> _privateEqupiWhiteIconAngleProperty = 
        new EZData.Property<Vector3>();

    public EZData.Property<Vector3> EqupiWhiteIconAngleProperty
    {
        get { return _privateEqupiWhiteIconAngleProperty; }
    }

    public Vector3 EqupiWhiteIconAngle
    {
        get { return this.EqupiWhiteIconAngleProperty.GetValue(); }
        set { this.EqupiWhiteIconAngleProperty.SetValue(value); }
    }

    /// <summary>
    /// Increased once after each rebuild of the spare list.
    /// </summary>
    private readonly EZData.Property<int> _privateRefreshMsgProperty = new EZData.Property<int>();

    public EZData.Property<int> RefreshMsgProperty
    {
        get { return _privateRefreshMsgProperty; }
    }

    public int RefreshMsg
    {
        get { return this.RefreshMsgProperty.GetValue(); }
        set { this.RefreshMsgProperty.SetValue(value); }
    }

    /// <summary>
    /// Set only by BindEquipType. The refresh and tap handlers use it to look up records for this
    /// row.
    /// </summary>
    private string selectedPlane;
    private EquipmentType equipType;

    public void BindEquipType(string selectedPlane, EquipmentType equipType)
    {
        // Both fields must be set before the refreshes below, because the installed-slot lookup
        // and the nature filter read the plane from the field.
        this.selectedPlane = selectedPlane;
        this.equipType = equipType;

        //获取飞机信息
        IsPlaneOwned = Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(this.selectedPlane);

        //当前装备的Record Index
        RereshCurrentAciveEquipment(equipType);
        // The spare list is filtered by the plane's nature, so the plane must already be stored.
        RefreshOwnEquipment(equipType);

        // The enum name serves as the localization key, so engine looks up "engine".
        EquipTypeName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(equipType.ToString());
        EquipWhiteIconPath = UIDataUtils.GetEquipWhiteIconPath(equipType);
        EqupiWhiteIconAngle = UIDataUtils.GetEquipmentIconAngle(equipType);
    }

    /// <summary>
    /// The lookup uses the parameter equipType, which hides the field of the same name, and the
    /// plane stored by the last bind.
    /// </summary>
    public void RereshCurrentAciveEquipment(EquipmentType equipType)
    {
        // Created once and then updated in place on every call.
        if (ActiveEquip == null)
        {
            ActiveEquip = new UIInstallEquipmentItem();
        }
        //当前装备的Record Index
        string activeEquip = EquipRecordMgr.Inst.GetActiveEquipment(selectedPlane, equipType);
        // A null or empty result means no equipment is installed. The slot then shows the sketch
        // icon, the text "None", the level-1 background and the "Empty" glow sprite, and it clears
        // the installed and strengthening flags.
        if (string.IsNullOrEmpty(activeEquip))
        {
            //没有装备
            //icon path
            string equipmentSketchIconPath = UIDataUtils.GetEquipmentSketchIconPath(equipType);

            ActiveEquip.EquipmentName = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("None");
            //equipment icon path
            ActiveEquip.EquipmentIcon = equipmentSketchIconPath;
            //icon 角度
            ActiveEquip.IconLocalAngle = UIDataUtils.GetEquipmentIconAngle(equipType);
            //装备属性描述
            ActiveEquip.Attr = string.Empty;
            ActiveEquip.BgSprite2 = UIDataUtils.GetEquipmentBgSprite2(1);
            ActiveEquip.BgSprite3 = "Empty";
            ActiveEquip.BgSprite3Color = Color.white;

            ActivedEquipHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("None");
            HasActiveEquipment = false;
            IsStrengthening = false;
        }
        else
        {
            // HasActiveEquipment is read before it is set to true below, so TweenMsg rises only on
            // a change from empty to installed. On the first bind the flag is false by default, so
            // TweenMsg goes from 0 to 1.
            if (!HasActiveEquipment)
            {
                TweenMsg++;
            }

            EquipmentRecordIndexDetail details = 
                EquipmentRecordIndexDetail.DissectToDetail(activeEquip);
            //设置装备的名字
            ActiveEquip.EquipmentName = LocalizeUtils.GetEquipmentName(details);
            //设置装备图标
            ActiveEquip.EquipmentIcon = UIDataUtils.GetEquipmentIconPath(details);
            ActiveEquip.BgSprite2 = UIDataUtils.GetEquipmentBgSprite2(details.level);
            ActiveEquip.BgSprite3 = UIDataUtils.GetEquipmentBgSprite3(details.level);
            ActiveEquip.BgSprite3Color = UIDataUtils.GetEquipmentGlowColor(details.level);
            
            //属性图标
            ActiveEquip.NatureIcon = UIDataUtils.GetEquipmentNatureIcon(details.nature);

            //获取装备的效果信息
            EquipmentEffect effect = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentEffect(details.equipType, details.effectIdx);
            //获取装备属性值
            float effectValue = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentAttrValue(
                details.code,  details.level, details.idxInLevel, details.effectIdx);
            ActiveEquip.IconLocalAngle = UIDataUtils.GetEquipmentIconAngle(equipType);

            ActivedEquipHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Installed");
            HasActiveEquipment = true;

            // IsEquipInStrengthen fills this with the remaining strengthen time through its out
            // parameter. The time is formatted only when strengthening is in progress.
            double strengthenTimeLeft = 0;
            IsStrengthening = EquipRecordMgr.Inst.IsEquipInStrengthen(selectedPlane, activeEquip, out
                strengthenTimeLeft);
            
            if (IsStrengthening)
            {
                StrengthenStatus = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("InStrengthening");
                StrengthenTimLeftHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("StrengthenRemain");
                StrengthenTimLeftValue = TimeFormatter.FormatTime(strengthenTimeLeft, TimeFormatter.TimeUnitType.t1);

                // While strengthening, the displayed value is doubled. For example, 0.1 shows as
                // "+20%", wrapped in a colour tag that ends with [-].
                ActiveEquip.Attr = LocalizeUtils.GetEquipmentEffect(effect) + " +" + effectValue * 100f * 2f + "%";
                ActiveEquip.Attr = "[DC00FF]" + ActiveEquip.Attr + "[-]";
            }
            else
            {
                StrengthenStatus = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Strengthen");
                StrengthenTimLeftHint = string.Empty;
                StrengthenTimLeftValue = string.Empty;
                
                // When not strengthening, the plain percentage is shown, wrapped in its own colour
                // tag.
                ActiveEquip.Attr = LocalizeUtils.GetEquipmentEffect(effect) + " +" + effectValue * 100f + "%";
                ActiveEquip.Attr = "[FFFFFF]" + ActiveEquip.Attr + "[-]";
            }
        }
    }

    /// <summary>
    /// Rebuilds the spare items for this type. Only items whose nature matches the plane's nature
    /// are kept. They fill slots from 0 upward, and any slots left over are removed.
    /// </summary>
    private void RefreshOwnEquipment(EquipmentType equipType)
    {
        //获取装备列表
        var equips = EquipRecordMgr.Inst.GetSpareEquipList(equipType);
        PlaneNature planeNature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(selectedPlane);

        int equipIdx = 0;
        for (int i = 0; i < equips.Count; i++)
        {
            var equipFullIdx = equips[i];
            EquipmentRecordIndexDetail details =
                EquipmentRecordIndexDetail.DissectToDetail(equipFullIdx);
            //属性不匹配
            bool isEquipMatch = EquipmentDataMgr.IsNatureMatch(
                details.nature, planeNature);
            // A skipped item does not take a slot, so the slot indices stay contiguous. For
            // example, 5 spares of which 2 do not match give 3 slots, numbered 0 to 2.
            if (!isEquipMatch)
            {
                continue;
            }

            UIInstallEquipmentItem itemData = GetEquipmentItem(equipIdx);
            // Keeps the raw index on the item. Every item gets OnTapInstallEvt as its tap handler,
            // and that handler takes an index string.
            itemData.bindEquipIdx = equipFullIdx;
            //icon path
            itemData.EquipmentIcon = 
                UIDataUtils.GetEquipmentIconPath(details.equipType, details.level, details.effectIdx);
            //icon 角度
            itemData.IconLocalAngle = UIDataUtils.GetEquipmentIconAngle(details.equipType);

            itemData.BgSprite2 = UIDataUtils.GetEquipmentBgSprite2(details.level);
            itemData.BgSprite3 = UIDataUtils.GetEquipmentBgSprite3(details.level);

            itemData.NatureIcon = UIDataUtils.GetEquipmentNatureIcon(details.nature);
            itemData.EquipmentName = LocalizeUtils.GetEquipmentName(details);

            //获取装备的效果信息
            EquipmentEffect effect = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentEffect(details.equipType, details.effectIdx);
            //获取装备属性值
            float effectValue = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentAttrValue(
                details.code, details.level, details.idxInLevel, details.effectIdx);
            itemData.Attr = LocalizeUtils.GetEquipmentEffect(effect) + " +" + effectValue * 100f + "%";
            itemData.TapInstallEvt = OnTapInstallEvt;
            
            equipIdx++;
        }

        // Increased before the extra slots are trimmed, so the count rises even when no item
        // changed.
        RefreshMsg++;

        // 清除多余的装备
        while (equipIdx < OwnEquipment.Count)
        {
            // Removing at the same index shifts the later items down, which trims the list to
            // exactly equipIdx items.
            OwnEquipment.Remove(equipIdx);
        }
    }

    /// <summary>
    /// Both keys are written before the branch, so they are stored even when the dialog is shown.
    /// If an item is already installed in this slot, a dialog names the new item and the installed
    /// item with its effect, and the install page does not open. The install page opens only when
    /// the slot is empty.
    /// </summary>
    private void OnTapInstallEvt(string equipIdx)
    {
        SGData.Put("installEquipIdx", equipIdx, SGData.DataScope.Scene);
        SGData.Put("selectedPlane", selectedPlane, SGData.DataScope.Scene);

        string installedEquip = EquipRecordMgr.Inst.GetActiveEquipment(selectedPlane, equipType);
        if (!string.IsNullOrEmpty(installedEquip))
        {
            EquipmentRecordIndexDetail details =
                EquipmentRecordIndexDetail.DissectToDetail(installedEquip);
            //获取装备的效果信息
            EquipmentEffect effect = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentEffect(details.equipType, details.effectIdx);
            //获取装备属性值
            float effectValue = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentAttrValue(
                details.code, details.level, details.idxInLevel, details.effectIdx);
            string effectStr = LocalizeUtils.GetEquipmentEffect(effect) + " +" + effectValue * 100f + "%";
            string curInstalledEquipStr = LocalizeUtils.GetEquipmentName(details);

            EquipmentRecordIndexDetail newEquipDetails =
                EquipmentRecordIndexDetail.DissectToDetail(equipIdx);
            string newEquipStr = LocalizeUtils.GetEquipmentName(newEquipDetails);
            DialogPage.Show(MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CannotInstallEquip", newEquipStr),
                            MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UninstallPreToInstallNew", effectStr, curInstalledEquipStr),
                            MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OK"),
                            null);
        }
        else
        {
            // show dialog 
            MonoSingleton<PageController>.inst.ShowPopPage("InstallEquipPage", null);
        }
    }

    /// <summary>
    /// Callers pass consecutive indices. When idx equals Count, the new item is appended at exactly
    /// idx.
    /// </summary>
    private UIInstallEquipmentItem GetEquipmentItem(int idx)
    {
        if (idx < OwnEquipment.Count)
        {
            return OwnEquipment.GetItem(idx);
        }

        var itemData = new UIInstallEquipmentItem();
        OwnEquipment.Add(itemData);
        return itemData;
    }

    /// <summary>
    /// When storage is full, the storage-full popup opens with the flag "uninstall" set to true,
    /// and the uninstall page is not opened.
    /// </summary>
    public void OnTapUninstall()
    {
        if (EquipRecordMgr.Inst.IsStorageFull())
        {
            MonoSingleton<PageController>.inst.ShowPopPage("EquipRepositoryFullPage",
                PageData.Hash("uninstall", true));
        }
        else
        {
            var activedIdx = EquipRecordMgr.Inst.GetActiveEquipment(selectedPlane, equipType);
            // The index is stored exactly as GetActiveEquipment returns it.
            SGData.Put("uninstallEquipIdx", activedIdx, SGData.DataScope.Scene);
            SGData.Put("selectedPlane", selectedPlane, SGData.DataScope.Scene);
            MonoSingleton<PageController>.inst.ShowPopPage("UninstallEquipPage", null);
        }
    }

    public void OnTapStrengthen()
    {
        string currentActiveEquip = EquipRecordMgr.Inst.GetActiveEquipment(selectedPlane, equipType);
        double timeLeft = 0;
        bool isStrengthening = EquipRecordMgr.Inst.IsEquipInStrengthen(selectedPlane, currentActiveEquip, out timeLeft);

        // The strengthen page opens only when the equipment is not already strengthening. During
        // strengthening, the tap does nothing.
        if (!isStrengthening)
        {
            SGData.Put("strengthenEquipIdx", currentActiveEquip, SGData.DataScope.Scene);
            SGData.Put("selectedPlane", selectedPlane, SGData.DataScope.Scene);
            MonoSingleton<PageController>.inst.ShowPopPage("StrengthenEquipPage", null);
        }
    }
}
