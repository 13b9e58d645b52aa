/*
 * Pop-up telling the player that a game feature is locked, with an icon, title, message, hint and
 * one button. The static Show opens the page through PageController and then writes the bound
 * properties and the callback directly on its component, so the values arrive after the page has
 * been shown. Tapping the button runs the stored callback, if there is one, and then hides the
 * page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameFuncLockPage : BasePage
{
	#region UI Element Objects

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
	
	private readonly EZData.Property<string> _privateHintProperty = new EZData.Property<string>();
	public EZData.Property<string> HintProperty { get { return _privateHintProperty; } }
	public string Hint
	{
		get {	return HintProperty.GetValue(); }
		set {HintProperty.SetValue(value);}
	}

	private readonly EZData.Property<string> _privateBtnTxtProperty = new EZData.Property<string>();
	public EZData.Property<string> BtnTxtProperty { get { return _privateBtnTxtProperty; } }
	public string BtnTxt
	{
		get {	return BtnTxtProperty.GetValue(); }
		set {BtnTxtProperty.SetValue(value);}
	}
	
	private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();
	public EZData.Property<string> IconProperty { get { return _privateIconProperty; } }
	public string Icon
	{
		get {	return IconProperty.GetValue(); }
		set {IconProperty.SetValue(value);}
	}

	private readonly EZData.Property<Vector3> _privateIconScaleProperty = new EZData.Property<Vector3>();
	public EZData.Property<Vector3> IconScaleProperty { get { return _privateIconScaleProperty; } }
	public Vector3 IconScale
	{
		get {	return IconScaleProperty.GetValue(); }
		set {IconScaleProperty.SetValue(value);}
	}
	
	/// <summary>
	/// Set only by Show; each new Show replaces it, and it may be null.
	/// </summary>
	private System.Action btnEvtHandle;

	#endregion

	#region public API
	public static void Show(string icon, float iconScale, string _title, string _msg, string _hint, string _btnTxt, System.Action _btnEvtHandle, bool _localized = false, PageData uiOption = null)
	{				
		// ShowPopPage must return an object carrying a GameFuncLockPage component, or the property
		// writes below fail.
		var logic = MonoSingleton<PageController>.inst.ShowPopPage("GameFuncLockPage", uiOption).GetComponent<GameFuncLockPage>();
		logic.Icon = icon;
		// One float scales the icon uniformly; for example, 1.5 becomes (1.5, 1.5, 1.5).
		logic.IconScale = new Vector3(iconScale, iconScale, iconScale);
		// With _localized false, each text is a key looked up through LanguageManager; with true,
		// it is shown as passed. The icon name is never looked up.
		logic.Title = _localized ? _title : MonoBehaviourSingleton<LanguageManager>.inst.GetValue(_title);
		logic.Msg = _localized ? _msg : MonoBehaviourSingleton<LanguageManager>.inst.GetValue(_msg);
		logic.Hint = _localized ? _hint : MonoBehaviourSingleton<LanguageManager>.inst.GetValue(_hint);
		logic.BtnTxt = _localized ? _btnTxt : MonoBehaviourSingleton<LanguageManager>.inst.GetValue(_btnTxt);
		logic.btnEvtHandle = _btnEvtHandle;
	}

	public static void WarnStoreLocked()
	{
		// The texts are looked up here, with the store level limit filled into the message, so
		// Show is told they are already localized. No callback is set, so the button only closes
		// the page.
		Show( "Bottom_Icon_Buy", 1f,
		     MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Store"), MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockAtPlayerLevel", GameFuncMgr.ShopLimit), MonoBehaviourSingleton<LanguageManager>.inst.GetValue("IntroStoreFunc"),
		     MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OK"), null, true);
	}
	#endregion 
	
	#region UI callback handle	

	public void OnTapBtn()
	{
		// The callback runs before the page hides, and the page hides whether or not a callback
		// was set.
		if(btnEvtHandle != null)
		{
			btnEvtHandle();
		}
		ClickClose();
	}

	public void ClickClose()
	{
		Hide();
	}	
	#endregion

	#region life cycle management 
	public override void OnCreate(PageData data)
	{
	} 
	#endregion
}
