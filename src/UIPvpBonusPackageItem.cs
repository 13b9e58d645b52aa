
/// <summary>
/// A bound row for one bonus cost on the PVP supply package page. PvpBonusPackgePage.DisplayBonus
/// fills the amount, icon and name strings and sets Bonus and page, and both must be set before a
/// tap. OnTapReceive logs the cost type and claims the bonus for this row's cost type only when the
/// record manager's state is WaitReceive. It then hides the page whatever that state is.
/// </summary>
public class UIPvpBonusPackageItem : EZData.Context
{
    private readonly EZData.Property<string> _privateBonusAmountProperty = new EZData.Property<string>();

    public EZData.Property<string> BonusAmountProperty
    {
        get { return this._privateBonusAmountProperty; }
    }

    public string BonusAmount
    {
        get { return this.BonusAmountProperty.GetValue(); }
        set { this.BonusAmountProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateBonusIconProperty = new EZData.Property<string>();

    public EZData.Property<string> BonusIconProperty
    {
        get { return this._privateBonusIconProperty; }
    }

    public string BonusIcon
    {
        get { return this.BonusIconProperty.GetValue(); }
        set { this.BonusIconProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateBonusNameProperty = new EZData.Property<string>();

    public EZData.Property<string> BonusNameProperty
    {
        get { return this._privateBonusNameProperty; }
    }

    public string BonusName
    {
        get { return this.BonusNameProperty.GetValue(); }
        set { this.BonusNameProperty.SetValue(value); }
    }

    public Cost Bonus { get; set; }
    public PvpBonusPackgePage page { get; set; }

    public void OnTapReceive()
    {
        MyDebug.Debug.Log(Bonus.CostType);
        if (Singleton<PvpBonusPkgRecordMgr>.inst.GetCurrentBonusState == PvpBonusPkgState.WaitReceive)
        {
            Singleton<PvpBonusPkgRecordMgr>.inst.RecieveBonus(Bonus.CostType);
        }

        page.Hide();
    }
}
