/*
 * Shows a confirmation pop-up for reclaiming one equipment item and performs the reclaim when it
 * is confirmed. RecycleEquipPage creates its model in Awake and binds it to the view. Each
 * OnBringIn re-reads the equipment index stored under equipFullIdx in SGData and fills the name,
 * icons, tip, angle, attribute text and reclaim price from it. The model routes the OK tap back to
 * the page through TapOkEvt. The page then hides, reclaims the item recorded at the last refresh
 * and broadcasts ReclaimEquipmentSuccess.
 */
using EZData;
using UnityEngine;

public class RecycleEquipPageModel : CommonModel
{
    public BasePage View;

    public RecycleEquipPageModel(BasePage page)
    {
        // Kept so that ClickClose can hide the page that owns this model.
        View = page;
    }

    public UICostItemModel Price { get; set; }

    private readonly Property<string> _privateAttrProperty = new Property<string>();

    public Property<string> AttrProperty
    {
        get { return _privateAttrProperty; }
    }

    public string Attr
    {
        get { return AttrProperty.GetValue(); }
        set { AttrProperty.SetValue(value); }
    }

    private readonly Property<string> _privateEquipIconProperty = new Property<string>();

    public Property<string> EquipIconProperty
    {
        get { return _privateEquipIconProperty; }
    }

    public string EquipIcon
    {
        get { return EquipIconProperty.GetValue(); }
        set { EquipIconProperty.SetValue(value); }
    }

    private readonly Property<Vector3> _privateLocalAngleProperty = new Property<Vector3>();

    public Property<Vector3> LocalAngleProperty
    {
        get { return _privateLocalAngleProperty; }
    }

    public Vector3 LocalAngle
    {
        get { return LocalAngleProperty.GetValue(); }
        set { LocalAngleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateBgSprite2Property = new Property<string>();

    public Property<string> BgSprite2Property
    {
        get { return _privateBgSprite2Property; }
    }

    public string BgSprite2
    {
        get { return BgSprite2Property.GetValue(); }
        set { BgSprite2Property.SetValue(value); }
    }

    private readonly Property<string> _privateBgSprite3Property = new Property<string>();

    public Property<string> BgSprite3Property
    {
        get { return _privateBgSprite3Property; }
    }

    public string BgSprite3
    {
        get { return BgSprite3Property.GetValue(); }
        set { BgSprite3Property.SetValue(value); }
    }

    private readonly Property<string> _privateNatureIconProperty = new Property<string>();

    public Property<string> NatureIconProperty
    {
        get { return _privateNatureIconProperty; }
    }

    public string NatureIcon
    {
        get { return NatureIconProperty.GetValue(); }
        set { NatureIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Assigned by RecycleEquipPage.Refresh; OnTapOK does nothing while it is null.
    /// </summary>
    public System.Action TapOkEvt;

    public void OnTapOK()
    {
        if (TapOkEvt != null) TapOkEvt();
    }

    public void ClickClose()
    {
        View.Hide();
    }
}

public class RecycleEquipPage : BasePage
{
    private RecycleEquipPageModel model;
    private string equipFullIdx;

    void Awake()
    {
        PageEventComponent.Attach(gameObject);
        this.model = new RecycleEquipPageModel(this);
        View.SetContext(this.model);
        // Price must exist before OnBringIn, because Refresh only writes into its fields and never
        // creates it.
        this.model.Price = new UICostItemModel();
    }

    public override void OnCreate(PageData data)
    {
    }

    void Refresh()
    {
        this.equipFullIdx = SGData.GetString("equipFullIdx");
        EquipmentRecordIndexDetail detail = EquipmentRecordIndexDetail.DissectToDetail(this.equipFullIdx);

        model.Title = LocalizeUtils.GetEquipmentName(detail);
        model.EquipIcon = UIDataUtils.GetEquipmentIcon(this.equipFullIdx);
        model.BgSprite2 = UIDataUtils.GetEquipmentBgSprite1(detail.level);
        model.BgSprite3 = UIDataUtils.GetEquipmentBgSprite3(detail.level);
        model.NatureIcon = UIDataUtils.GetEquipmentNatureIcon(detail.nature);

        // Levels 1 and 2 get fixed intro text. Any other level, including 0 or a negative one,
        // gets the third text formatted with the equipment name and nature.
        if (detail.level == 1)
        {
            model.Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipmentIntro_1");
        }
        else if (detail.level == 2)
        {
            model.Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipmentIntro_2");
        }
        else
        {
            string natureStr = LocalizeUtils.GetEquipmentNature(detail.nature);
            model.Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipmentIntro_3",
                LocalizeUtils.GetEquipmentName(detail), natureStr);
        }

        // Engine and crane icons are turned 120 degrees about the z axis; every other type is
        // shown unrotated.
        if (detail.equipType == EquipmentType.engine || detail.equipType == EquipmentType.crane)
        {
            model.LocalAngle = new Vector3(0, 0, 120);
        }
        else
        {
            model.LocalAngle = Vector3.zero;
        }

        // Plain assignment, so refreshing again replaces the handler instead of adding a second
        // one.
        model.TapOkEvt = OnTapOk;

        // The type used for the effect and reclaim lookups comes from detail.code, not from
        // detail.equipType, which the angle choice above uses.
        EquipmentType type = EquipmentDataMgr.GetEquipmentType(detail.code);
        EquipmentEffect effect =
            DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentEffect(type, detail.effectIdx);
        float value = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentAttrValue(detail.code, detail.level,
            detail.idxInLevel, detail.effectIdx);

        // The attribute value is a fraction shown as a percentage: a value of 0.25 becomes the
        // effect name followed by " +25%".
        model.Attr = LocalizeUtils.GetEquipmentEffect(effect) + " +" + value*100 + "%";
        Cost reclaimCost = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetReclaim(type, detail.level);
        model.Price.CostIcon = UIDataUtils.GetCostSprite(reclaimCost.CostType);
        model.Price.CostValue = reclaimCost.CostValue;
        model.Price.CostScale = Vector3.one;
    }

    public override void OnBringIn(PageData data)
    {
        Refresh();
    }

    void OnTapOk()
    {
        MyDebug.Debug.Log("OnTapOk ");
        Hide();
        // Uses the index saved by the last Refresh. The broadcast is sent only after
        // ReclaimEquipment returns.
        EquipRecordMgr.Inst.ReclaimEquipment(this.equipFullIdx);
        Messenger.Broadcast("ReclaimEquipmentSuccess");
    }
}
