/*
 * Generic pop-up dialog with either one center button or a left and right pair. The static Show
 * overloads pack the title, message, button texts and callbacks into a PageData and open a named
 * pop page; OnBringIn reads those keys back, looks the texts up through LanguageManager, creates
 * button objects on demand and stores the callbacks. Each tap handler clears the other buttons'
 * callbacks before Hide, so OnFinishDismiss finds only the tapped one, while closing clears all
 * three so none runs.
 */
using UnityEngine;
using System;
public class DialogPage : BasePage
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

	private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();
	public EZData.Property<string> MessageProperty { get { return _privateMessageProperty; } }
	public string Message
	{
		get {	return MessageProperty.GetValue(); }
		set {MessageProperty.SetValue(value);}
	}
	
	private readonly EZData.Property<string> _privateCenterBtnTxtProperty = new EZData.Property<string>();
	public EZData.Property<string> CenterBtnTxtProperty { get { return _privateCenterBtnTxtProperty; } }
	public string CenterBtnTxt
	{
		get {	return CenterBtnTxtProperty.GetValue(); }
		set {CenterBtnTxtProperty.SetValue(value);}
	}
	
	private readonly EZData.Property<string> _privateLeftBtnTxtProperty = new EZData.Property<string>();
	public EZData.Property<string> LeftBtnTxtProperty { get { return _privateLeftBtnTxtProperty; } }
	public string LeftBtnTxt
	{
		get {	return LeftBtnTxtProperty.GetValue(); }
		set {LeftBtnTxtProperty.SetValue(value);}
	}
	
	private readonly EZData.Property<string> _privateRightBtnTxtProperty = new EZData.Property<string>();
	public EZData.Property<string> RightBtnTxtProperty { get { return _privateRightBtnTxtProperty; } }
	public string RightBtnTxt
	{
		get {	return RightBtnTxtProperty.GetValue(); }
		set {RightBtnTxtProperty.SetValue(value);}
	}

	private readonly EZData.Property<int> _privateBtnNumProperty = new EZData.Property<int>();
	public EZData.Property<int> BtnNumProperty { get { return _privateBtnNumProperty; } }
	public int BtnNum
	{
		get {	return BtnNumProperty.GetValue(); }
		set {BtnNumProperty.SetValue(value);}
	}

	private readonly EZData.Property<bool> _privateCloseVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> CloseVisibleProperty { get { return _privateCloseVisibleProperty; } }
	public bool CloseVisible
	{
		get {	return CloseVisibleProperty.GetValue(); }
		set {CloseVisibleProperty.SetValue(value);}
	}

	private readonly EZData.Property<string> _privateSubMessageProperty = new EZData.Property<string>();
	public EZData.Property<string> SubMessageProperty { get { return _privateSubMessageProperty; } }
	public string SubMessage
	{
		get {	return SubMessageProperty.GetValue(); }
		set {SubMessageProperty.SetValue(value);}
	}

	private readonly EZData.Property<int> _privateLayoutIdProperty = new EZData.Property<int>();
	public EZData.Property<int> LayoutIdProperty { get { return _privateLayoutIdProperty; } }
	public int LayoutId
	{
		get {	return LayoutIdProperty.GetValue(); }
		set {LayoutIdProperty.SetValue(value);}
	}
	#endregion

	#region callback handle
	/// <summary>
	/// Taken from page data in OnBringIn; at most the one left non-null by a tap handler is run by
	/// OnFinishDismiss.
	/// </summary>
	private System.Action centerBtnEvtHandle;
	private System.Action leftBtnEvtHandle;
	private System.Action rightBtnEvtHandle;

	#endregion

	#region UI callback handle

	/// <summary>
	/// Each prefab is instantiated once into the matching leftButton, centerButton or rightButton
	/// field, and that object is then reused across showings.
	/// </summary>
	public GameObject leftButtonPrefab;
	public GameObject centerButtonPrefab;
	public GameObject rightButtonPrefab;
	public GameObject leftButton;
	public GameObject centerButton;
	public GameObject rightButton;

	/// <summary>
	/// Clearing every callback before Hide means a dismissal through close runs none of them.
	/// </summary>
	public virtual void ClickClose(){
		leftBtnEvtHandle = null;
		rightBtnEvtHandle = null;
		centerBtnEvtHandle = null;
		Hide ();
	}
	/// <summary>
	/// Keeps only the center callback, which OnFinishDismiss calls after the page has finished
	/// hiding rather than here.
	/// </summary>
	public virtual void OnTapCenterBtn()
	{
		leftBtnEvtHandle = null;
		rightBtnEvtHandle = null;
		Hide ();
	}
	public virtual void OnTapLeftBtn()
	{
		centerBtnEvtHandle = null;
		rightBtnEvtHandle = null;
		Hide ();
	}
	public virtual void OnTapRightBtn()
	{
		centerBtnEvtHandle = null;
		leftBtnEvtHandle = null;
		Hide ();
	}

	#endregion

	#region publish methods
	
	/// <summary>
	/// The caller's PageData is filled in place, and a pageName entry in it replaces the default
	/// ConfirmPage target. Title, message and button text are stored as given and are looked up
	/// through LanguageManager later, in OnBringIn.
	/// </summary>
	public static void Show(string _title, string _message,  string _centerBtnTxt = "Ok",  System.Action _btnEvtHandle = null,PageData pageData = null)
	{
		string pageName = "ConfirmPage";
		if(pageData == null){
			pageData = new PageData ();
		}
		if(pageData.ContainsKey("pageName"))
		{
			pageName = (string)pageData["pageName"];
		}
		pageData["title"]= _title;
		pageData["message"] = _message;
		pageData["centerBtnTxt"] = _centerBtnTxt;
		
		pageData["centerbtnEvtHandle"] = _btnEvtHandle;
		MonoSingleton<PageController>.inst.ShowPopPage (pageName, pageData);
		
	}
	
	/// <summary>
	/// Two-button form; writing any left or right key makes OnBringIn choose the two-button layout
	/// even if btnNum says otherwise.
	/// </summary>
	public static void Show(string _title, string _message,  string _leftBtnTxt, System.Action _leftBtnEvtHandle, string _rightBtnTxt , System.Action _rightBtnEvtHandle,PageData pageData = null)
	{
		string pageName = "ConfirmPage";
		if(pageData == null){
			pageData = new PageData ();
		}
		if(pageData.ContainsKey("pageName"))
		{
			pageName = (string)pageData["pageName"];
		}
		pageData["title"]= _title;
		pageData["message"] = _message;
		
		pageData["leftBtnTxt"] = _leftBtnTxt;
		pageData["leftBtnEvtHandle"] = _leftBtnEvtHandle;
		
		pageData["rightBtnTxt"] = _rightBtnTxt;
		
		pageData["rightBtnEvtHandle"] = _rightBtnEvtHandle;

		MonoSingleton<PageController>.inst.ShowPopPage (pageName, pageData);
		
	}

	#endregion
	#region life cycle management 
	public override void OnCreate(PageData param)
	{

	} 
	
	/// <summary>
	/// BtnNum keeps its value from the previous showing unless a key sets it; 0 is only the initial
	/// state and becomes 1.
	/// </summary>
	public override void OnBringIn(PageData param)
	{
		if(BtnNum == 0)
			BtnNum = 1;
		if (param.ContainsKey ("btnNum"))
			BtnNum = (int)param ["btnNum"];
		// Button keys take priority over btnNum: center keys force 1, and left or right keys,
		// checked last, force 2 even when center keys are also present.
		if (param.ContainsKey ("centerBtnTxt") || param.ContainsKey ("centerbtnEvtHandle")) {
			BtnNum = 1;
		}
		if (param.ContainsKey ("leftBtnTxt") || param.ContainsKey("rightBtnTxt")|| param.ContainsKey ("leftBtnEvtHandle") || param.ContainsKey ("rightBtnEvtHandle")) {
			BtnNum = 2;
		}
		
		if (param.ContainsKey("title")) {
			Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue((string)param["title"]);
		}
		if (param.ContainsKey("message")) {
			Message = MonoBehaviourSingleton<LanguageManager>.inst.GetValue((string)param["message"]);
		}

		// A block entry of true hides the close control; with no block entry the control stays
		// visible.
		if (param.ContainsKey("block")) {
			CloseVisible = !(bool)param["block"];
		} else {
			CloseVisible = true;
		}

		// The int is cast through ConfirmDialogPage.Layout and back, so LayoutId holds the same
		// number; 1 is the default when no layout is given.
		if (param.ContainsKey("layout")) {
			var layout = (ConfirmDialogPage.Layout)(int)param["layout"];
			LayoutId = (int) layout;
		}else{
			LayoutId = 1;
		}

		if(param.ContainsKey("subMessage")) {
				SubMessage = MonoBehaviourSingleton<LanguageManager>.inst.GetValue((string)param["subMessage"]);
		} else {
			SubMessage = string.Empty;
		}

		// Any BtnNum other than 1 or 2 creates no buttons and leaves the texts and callbacks from
		// the previous showing as they were.
		if (BtnNum == 1) {
			if (centerButton == null) {
				centerButton = (GameObject) Instantiate (centerButtonPrefab);
				centerButton.transform.parent = transform;
				// Placed 220 units below the page center; the two-button form uses x -228 and 228
				// at the same height.
				centerButton.transform.localPosition = new Vector3 (0f, - 220 , 0);
				centerButton.transform.localRotation = Quaternion.identity;
				centerButton.transform.localScale = Vector3.one;
			}
			if (param.ContainsKey ("centerBtnTxt")) {
				CenterBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue((string)param ["centerBtnTxt"]);
			} else {
				// Without a given text the Ok key is looked up; the two-button form defaults to
				// Cancel and Ok.
				CenterBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Ok");
			}
			if (param.ContainsKey ("centerbtnEvtHandle")) {
				centerBtnEvtHandle = (System.Action)param ["centerbtnEvtHandle"];
			} else {
				centerBtnEvtHandle = null;
			}
		} else if (BtnNum == 2) {
			if (leftButton == null) {
				leftButton = (GameObject) Instantiate (leftButtonPrefab);
				leftButton.transform.parent = transform;
				leftButton.transform.localPosition = new Vector3 (- 228, - 220 , 0);
				leftButton.transform.localRotation = Quaternion.identity;
				leftButton.transform.localScale = Vector3.one;
			}
			if (rightButton == null) {
				rightButton = (GameObject)Instantiate (rightButtonPrefab);
				rightButton.transform.parent = transform;
				rightButton.transform.localPosition = new Vector3 ( 228, - 220 , 0);
				rightButton.transform.localRotation = Quaternion.identity;
				rightButton.transform.localScale = Vector3.one;
			}
			if (param.ContainsKey ("leftBtnTxt")) {
				LeftBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue((string)param ["leftBtnTxt"]);
			} else {
				LeftBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Cancel");
			}
			if (param.ContainsKey ("rightBtnTxt")) {
				RightBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue((string)param ["rightBtnTxt"]);
			} else {
				RightBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Ok");
			}
			if (param.ContainsKey ("leftBtnEvtHandle")) {
				leftBtnEvtHandle = (System.Action)param ["leftBtnEvtHandle"];
			} else {
				leftBtnEvtHandle = null;
			}
			if (param.ContainsKey ("rightBtnEvtHandle")) {
				rightBtnEvtHandle = (System.Action)param ["rightBtnEvtHandle"];
			} else {
				rightBtnEvtHandle = null;
			}
		}
	}
	/// <summary>
	/// Each handler is called at most once and then cleared. If several survive, as when Hide is
	/// reached without a tap or close handler, center wins over right, and right over left.
	/// </summary>
	public override void OnFinishDismiss(PageData param)
	{
		if (centerBtnEvtHandle != null) {
			centerBtnEvtHandle();
			centerBtnEvtHandle = null;
		} else if (rightBtnEvtHandle != null) {
			rightBtnEvtHandle();
			rightBtnEvtHandle = null;
		} else if (leftBtnEvtHandle != null) {
			leftBtnEvtHandle();
			leftBtnEvtHandle = null;
		}
	}
	#endregion

	#region unity event
	
	protected bool gameQuit;
	void OnApplicationQuit()
	{
		gameQuit = true;
	}
	#endregion 


}
