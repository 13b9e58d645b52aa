/*
 * Shows a team chest's level and its rewards as one line of text. On receive, it asks
 * TeamPvpBonusRecordMgr to claim the bonus and then hides the page.
 */
using System.Collections.Generic;

// 战队宝箱领奖界面: 宝箱等级和奖励, 领取
public class TeamPvpBonusPage : BasePage
{
    private readonly EZData.Property<string> _privateBonusProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privateBonusLevelProperty = new EZData.Property<int>();

    public EZData.Property<string> BonusProperty { get { return _privateBonusProperty; } }
    public string Bonus { get { return BonusProperty.GetValue(); } set { BonusProperty.SetValue(value); } }
    public EZData.Property<int> BonusLevelProperty { get { return _privateBonusLevelProperty; } }
    public int BonusLevel { get { return BonusLevelProperty.GetValue(); } set { BonusLevelProperty.SetValue(value); } }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        // The page data must carry an int under BonusLevel and a List<Cost> under Bonus; otherwise
        // the casts throw.
        BonusLevel = (int)data["BonusLevel"];
        // Each Cost becomes its value followed by its localized type name, and the entries are
        // joined with ", ". For example, costs 100 and 5 give "100 <name>, 5 <name>".
        Bonus = string.Join(", ", ((List<Cost>)data["Bonus"]).ConvertAll(cost => cost.CostValue + " " + LocalizeUtils.GetCostTypeName(cost.CostType)));
    }

    public void ClickReceive()
    {
        Singleton<TeamPvpBonusRecordMgr>.inst.RecieveBonus();
        Hide();
    }
}
