/*
 * Shows and performs a plane's level upgrade. OnBringIn takes the plane code from the page data,
 * and RefreshPage rebuilds the bound UpgradePlanePageModel from level, cost, ownership and
 * attribute data. OnTapUpgrade checks ownership and blueprints, then starts a gold purchase whose
 * callback spends blueprints, raises the level, refreshes the page and broadcasts
 * "UpgradePlaneSuccess". Each method first hands the call to its static DelegateBridge when one is
 * set and skips its own body; the constructor's only body is that check.
 */
using UnityEngine;
using XLua;

public class UpgradePlanePage : BasePage
{
    private UpgradePlanePageModel model;
    private string planeCode;
    public UISimplePlayTween playUpgradeTween;
    private static DelegateBridge _c__Hotfix0_ctor;
    public UpgradePlanePage()
    {
        DelegateBridge __gen_delegate_invoke = _c__Hotfix0_ctor;
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp16(this);
        }
    }
    private static DelegateBridge __Hotfix0_Awake;
    private void Awake()
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_Awake;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp16(this);
           return;
        }
        model = new UpgradePlanePageModel();
        model.Page = this;
        View.SetContext(model);
    }
    private static DelegateBridge __Hotfix0_OnCreate;
    public override void OnCreate(PageData data)
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_OnCreate;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp18(this, data);
           return;
        }
    }
    private static DelegateBridge __Hotfix0_OnBringIn;
    public override void OnBringIn(PageData data)
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_OnBringIn;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp18(this, data);
           return;
        }
        planeCode = data["planeCode"].ToString();
        RefreshPage();
    }
    private static DelegateBridge __Hotfix0_Update;
    private void Update()
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_Update;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp16(this);
           return;
        }
        // Pressing G plays the upgrade tween without running an upgrade.
        if (Input.GetKeyDown(KeyCode.G))
        {
            Tween();
        }
    }
    private static DelegateBridge __Hotfix0_RefreshPage;
    private void RefreshPage()
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_RefreshPage;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp16(this);
           return;
        }
        model.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UpgradePlaneLevel");
        model.PlaneFullName = LocalizeUtils.GetPlaneFullName(planeCode);
        var planeLevel = Singleton<PlaneLevelRecordMgr>.inst.GetPlaneLevel(planeCode);
        // The level labels describe one upgrade step; for example, level 4 gives LevelFrom for 4
        // and LevelTo for 5.
        var nextLevel = planeLevel + 1;
        var needGold = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetUpragdeGold(planeCode, planeLevel);
        model.NeedGold = needGold;
        // The gold cost text turns red when the player cannot pay it, and stays white otherwise.
        model.NeedGoldTxtColor = CostHelper.IsMoneyEnough(new Cost( CostType.gold, needGold), false) ? Color.white : UIDataUtils.RED_TXT_COLOR;
        model.IsOwned = Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode);
        model.IsMaxLevel = Singleton<PlaneLevelRecordMgr>.inst.IsLevelFull(planeCode);
        model.LevelFrom = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Lev", planeLevel);
        model.LevelTo = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Lev", nextLevel);
        var planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeCode);
        // The blueprint item is created once and rebound on each refresh; its plane name is
        // cleared after binding.
        if(model.BpItem==null)
        {
            model.BpItem = new UIBlueprintItem();
        }
        model.BpItem.BindPlane(planeCode, model.IsOwned);
        model.BpItem.PlaneName = string.Empty;

        var attrStr = string.Empty;
        // At max level the page lists absolute attribute values; below max level it lists the
        // percentage each attribute gains at the next level.
        if (model.IsMaxLevel)
        {
            var attrDic = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetAddAttrDic(planeCategory, planeLevel);
            var newCalc = new PlaneAttrCalc(planeCode);
            var isPlaneOwned = Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode);
            // For a plane that is not owned, tech and equipment are cleared and the level is set
            // to 1 before the values are read.
            if (isPlaneOwned == false)
            {
                newCalc.SetTech(null);
                newCalc.SetEquipment(planeCode, null);
                newCalc.SetPlaneLevel(1);
            }
            foreach (var kv in attrDic)
            {
                attrStr += "[323232]" + LocalizeUtils.GetPlaneAttrName(kv.Key) + ": " + UIDataUtils.FormatFloat2(newCalc.GetAttr(kv.Key)) + "[-]\n";
            }
        }
        else
        {
            var attrDic = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetAddAttrDic(planeCategory, nextLevel);
            foreach (var kv in attrDic)
            {
                var basicAttr = DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(kv.Key);
                // The gain is a percent of the basic value: an added 5 on a basic 200 gives 5 /
                // 200 * 100 = 2.5.
                var text2 = UIDataUtils.FormatFloat2(kv.Value / basicAttr * 100f);
                attrStr += "[323232]" + LocalizeUtils.GetPlaneAttrName(kv.Key) + " +" + text2 + "%[-]\n";
            }
            // The button sprite is set only below max level and depends on whether the bound
            // blueprint item reports enough blueprints.
            model.BtnSprite = model.BpItem.IsBpEnough ? "H_BTN_Green_S" : "H_BTN_Gray_S";
        }

        // Each line is wrapped in an NGUI colour tag and ends with a newline; Trim removes the
        // newline after the last line.
        model.Attr = attrStr.Trim(new char[] { '\n' });
    }
    private static DelegateBridge __Hotfix0_OnTapUpgrade;
    public void OnTapUpgrade()
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_OnTapUpgrade;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp16(this);
           return;
        }
        {
            MyDebug.Debug.Log("OnTapUpgrade");
            // A plane that is not owned returns here silently, before the tween at the end.
            if (!Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode))
            {
                return;
            }
            var planeLevel = Singleton<PlaneLevelRecordMgr>.inst.GetPlaneLevel(planeCode);
            var ownBp = Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint(planeCode);
            var needBp = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetUpgradeBlueprint(planeCode, planeLevel);
            // Too few blueprints shows a red prompt for 3 seconds and also skips the tween.
            if (ownBp < needBp)
            {
                MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NeedMoreBp"), "color", UIDataUtils.RED_TXT_COLOR, "sustain", 3f, "keepDepthIfExist", false));
                return;
            }
            var needGold = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetUpragdeGold(planeCode, planeLevel);
            // Blueprints and level change only inside this callback. planeLevel was read before
            // the upgrade, so planeLevel + 1 in the message is the new level.
            Singleton<PurchaseWorkflow>.inst.StartPurchase(new Cost( CostType.gold, needGold), delegate {
                Singleton<BlueprintRecordMgr>.inst.SubBlueprint(planeCode, needBp);
                Singleton<PlaneLevelRecordMgr>.inst.UpgradePlane(planeCode);
                // RefreshPage runs after UpgradePlane so the page shows the new level and the next
                // upgrade's cost.
                RefreshPage();
                Messenger<string>.Broadcast("UpgradePlaneSuccess", planeCode);
                var text = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PlaneUpgrade", LocalizeUtils.GetPlaneFullName(planeCode), planeLevel + 1);
                MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", text, "sustain", 3f, "color", UIDataUtils.GREEN_TXT_COLOR, "keepDepthIfExist", false));
            });
        }
        // The tween plays as soon as the purchase is started, whether or not the callback has run
        // yet.
        Tween();
    }
    private static DelegateBridge __Hotfix0_Tween;
    private void Tween()
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_Tween;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp16(this);
           return;
        }
        playUpgradeTween.Play();
    }
}
