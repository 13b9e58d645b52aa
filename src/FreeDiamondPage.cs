/*
 * Free-diamond pop-up offering a video ad or an offer wall. Availability flags are copied from the
 * VideoAd and PointsWall singletons on bring-in and again whenever either raises
 * onAdAvailabilityChange, which the page listens to only while enabled. The video action either
 * plays the ad and hides the page or shows a red three-second prompt; the offer action always
 * requests the wall and adds that prompt when its flag is false.
 */
using UnityEngine;
using UnityEngine.UI;


public class FreeDiamondPage : BasePage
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

	private readonly EZData.Property<bool> _privateVideoAvailableProperty = new EZData.Property<bool>();
	public EZData.Property<bool> VideoAvailableProperty { get { return _privateVideoAvailableProperty; } }
	public bool VideoAvailable
	{
		get {	return VideoAvailableProperty.GetValue(); }
		set {VideoAvailableProperty.SetValue(value);}
	}

	private readonly EZData.Property<bool> _privateOfferAvailableProperty = new EZData.Property<bool>();
	public EZData.Property<bool> OfferAvailableProperty { get { return _privateOfferAvailableProperty; } }
	public bool OfferAvailable
	{
		get {	return OfferAvailableProperty.GetValue(); }
		set {OfferAvailableProperty.SetValue(value);}
	}	
	#endregion

	#region life cycle management 
	public override void OnCreate(PageData data)
	{
		// The title is set once, when the page is created, not on each showing.
		Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("FreeDiamond");
	} 
	
	public override void OnBringIn(PageData param)
	{
		VideoAvailable = MonoSingleton<VideoAd>.inst.VideoAvailable;
		OfferAvailable = MonoSingleton<PointsWall>.inst.PointsWallAvailable;
	}

	public void ShowOffer()
	{
		// The wall is requested even when OfferAvailable is false; the prompt is shown in addition
		// to the request, not instead of it.
		MonoSingleton<PointsWall>.inst.ShowPointsWall();
		if(!OfferAvailable) {
			MonoSingleton<PageController>.inst.ShowPopPage ("PromptMsgPage", (PageData)UIDataUtils.Hash (
				"text", MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("NoOfferMsg"),
				"color", UIDataUtils.RED_TXT_COLOR,
				"keepDepthIfExist", false,
				"sustain", 3f
			));
		}
	}

	public void ShowVideo()
	{
		if (VideoAvailable) {
			MonoSingleton<VideoAd>.inst.ShowVideoAd ();
			// The page hides only when a video was started; otherwise it stays open.
			Hide ();
		} else {
			MonoSingleton<PageController>.inst.ShowPopPage ("PromptMsgPage", (PageData)UIDataUtils.Hash (
				"text", MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("NoVideoMsg"),
				"color", UIDataUtils.RED_TXT_COLOR,
				"keepDepthIfExist", false,
				"sustain", 3f
			));
		}
	}
	

	public void ClickClose()
	{
		Hide();
	}

	/// <summary>
	/// Subscribing here and removing the same handler in OnDisable keeps the singletons from
	/// calling into a disabled page.
	/// </summary>
	private void OnEnable() {
		MonoSingleton<VideoAd>.inst.onAdAvailabilityChange += onAdAvailabilityChange;
		MonoSingleton<PointsWall>.inst.onAdAvailabilityChange += onAdAvailabilityChange;
	}

	private void OnDisable() {
		MonoSingleton<VideoAd>.inst.onAdAvailabilityChange -= onAdAvailabilityChange;
		MonoSingleton<PointsWall>.inst.onAdAvailabilityChange -= onAdAvailabilityChange;
	}

	private void onAdAvailabilityChange() {
		VideoAvailable = MonoSingleton<VideoAd>.inst.VideoAvailable;
		OfferAvailable = MonoSingleton<PointsWall>.inst.PointsWallAvailable;
	}
	#endregion
}
