/*
 * Confirmation dialog that proceeds only after the player types an exact confirmation text. Show
 * builds one-button page data with the tip, the expected text and the callback; OnBringIn stores
 * them, and OnTapCenterBtn refuses to dismiss the page until Input matches.
 */
using UnityEngine;
using System;
public class ReplaceAccountConfirmDialogPage : DialogPage
{
	private string confirmText;

	#region UI Element Objects

	#endregion
	
	#region Property
	private readonly EZData.Property<string> _privateTipProperty = new EZData.Property<string>();
	public EZData.Property<string> TipProperty { get { return _privateTipProperty; } }
	public string Tip
	{
		get {	return TipProperty.GetValue(); }
		set {TipProperty.SetValue(value);}
	}	
	
	private readonly EZData.Property<string> _privateInputProperty = new EZData.Property<string>();
	public EZData.Property<string> InputProperty { get { return _privateInputProperty; } }
	public string Input
	{
		get {	return InputProperty.GetValue(); }
		set {InputProperty.SetValue(value);}
	}

	#endregion
	public static void Show(string _title, string _message,  string _tip, string confirmText, System.Action _btnEvtHandle,PageData pageData = null){
		string pageName = "ReplaceAccountConfirmPage";
		if(pageData == null){
			pageData = new PageData ();
		}
		if(pageData.ContainsKey("pageName"))
		{
			pageName = (string)pageData["pageName"];
		}
		pageData["title"]= _title;
		pageData["message"] = _message;
		pageData["tip"] = _tip;
		pageData["confirmText"] = confirmText;
		pageData["centerbtnEvtHandle"] = _btnEvtHandle;
		// One button is also implied by the centerbtnEvtHandle key, which DialogPage.OnBringIn
		// checks after btnNum.
		pageData["btnNum"] = 1;

			MonoSingleton<PageController>.inst.ShowPopPage (pageName, pageData);
	}

	public override void OnBringIn(PageData data)
	{
		base.OnBringIn(data);
		confirmText = (string)data["confirmText"];
		Tip = (string)data["tip"];
	}

	public override void OnTapCenterBtn()
	{
		// The comparison is exact and case-sensitive; on a mismatch the page stays open and no
		// callback is cleared.
		if(Input != confirmText) {
			return;
		}
		base.OnTapCenterBtn();
	}
}
