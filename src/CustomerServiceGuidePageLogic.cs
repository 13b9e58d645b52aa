/*
 * Fills a customer-service guide subpage with a title, a message and a tip, all looked up through
 * LanguageManager. The page data's CustomerService entry picks which title and message keys are
 * used, while the tip key is fixed. The EZData properties hold the values the UI binds to.
 */
using UnityEngine;


public class CustomerServiceGuidePageLogic : SubPage
{
	#region UI element objects

	#endregion
	
	#region Property
	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	public EZData.Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title
	{
		get {	return TitleProperty.GetValue(); }
		set {TitleProperty.SetValue(value);}
	}

	private readonly EZData.Property<string> _privateMsgProperty = new EZData.Property<string>();
	public EZData.Property<string> MsgProperty { get { return _privateMsgProperty; } }
	public string Msg
	{
		get {	return MsgProperty.GetValue(); }
		set {MsgProperty.SetValue(value);}
	}
	
	private readonly EZData.Property<string> _privateTipProperty = new EZData.Property<string>();
	public EZData.Property<string> TipProperty { get { return _privateTipProperty; } }
	public string Tip
	{
		get {	return TipProperty.GetValue(); }
		set {TipProperty.SetValue(value);}
	}
	#endregion
	
	#region life cycle management 
	public override void OnCreate(PageData data)
	{
	} 
	
	public override void OnBringIn(PageData data)
	{
		// The entry must be a string or the cast throws; a value such as Email yields the keys
		// CustomerServiceGuiderTitle_Email and CustomerServiceGuiderMsg_Email.
		string type = (string)data ["CustomerService"];
		Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(string.Format("CustomerServiceGuiderTitle_{0}", type));
		Msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(string.Format("CustomerServiceGuiderMsg_{0}", type));
		Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CustomerServiceGuiderTip");
	}
	#endregion
}
