/*
 * Backs a popup shown when a market item cannot be bought. It exposes bindable title, info, icon,
 * icon scale and icon angle properties to the view. FreshPage fills the title and info text from
 * fixed language keys. ClickClose hides the popup through PageController by its page name.
 */
using EZData;
using UnityEngine;

/// <summary>
/// 无法购买时 弹出的说明页面
/// </summary>
public class MarketCantPurchasePage : BasePage
{

    #region Data
    /// <summary>
    /// Each field pairs a private Property with a public accessor. Setting the plain property calls
    /// SetValue on the Property object, which is what the view binds to.
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

    private readonly Property<string> _privateInfoProperty = new Property<string>();
    public Property<string> InfoProperty { get { return _privateInfoProperty; } }
    public string Info { get { return InfoProperty.GetValue(); } set { InfoProperty.SetValue(value); } }

    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty { get { return _privateIconProperty; } }
    public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

    private readonly Property<Vector3> _privateIconScaleProperty = new Property<Vector3>();
    public Property<Vector3> IconScaleProperty { get { return _privateIconScaleProperty; } }
    public Vector3 IconScale { get { return IconScaleProperty.GetValue(); } set { IconScaleProperty.SetValue(value); } }

    private readonly Property<Vector3> _privateIconAngleProperty = new Property<Vector3>();
    public Property<Vector3> IconAngleProperty { get { return _privateIconAngleProperty; } }
    public Vector3 IconAngle { get { return IconAngleProperty.GetValue(); } set { IconAngleProperty.SetValue(value); } }
	#endregion

	/// <summary>
	/// 创建页面数据
	/// </summary>
	/// <param name="data"></param>
	public override void OnCreate(PageData data)
    {
        
    }

    /// <summary>
    /// 刷新页面
    /// </summary>
    /// <param name="itemType">Item type.</param>
    /// <param name="objectID">Object ID.</param>
    public void FreshPage(SupplyBox_Market_Class itemType, string objectID = "")
    {
        // Both strings are set through their Property objects, so bound labels receive the
        // localized text on every call.
        Info = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MarketCantPurchase");
        Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CantPurchase");
    }
    /// <summary>
    /// 关闭页面
    /// </summary>
    public void ClickClose()
    {
        // The name passed here is the one PageController uses to find this popup, so it must match
        // the page's registration.
        MonoSingleton<PageController>.inst.HidePage("MarketCantPurchasePage", null);
    }
    

}
