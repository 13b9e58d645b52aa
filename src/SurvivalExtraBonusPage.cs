/*
 * Bonus popup page for survival mode that exposes bindable title, wave status, reward and confirm
 * text. Awake attaches the page-event component. Start fills only the localized title. A dismiss
 * handler broadcasts "SurvivalExtraBonusPageOnDismiss" so other code can react once the page has
 * closed. WaveStatus, Reward and Confirm are not filled within this class.
 */
using UnityEngine;
using EZData;

/// <summary>
/// 生存模式额外奖励奖励
/// </summary>
public class SurvivalExtraBonusPage : MonoBehaviourContext
{
	#region Binding Property

	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	public EZData.Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privateWaveStatusProperty = new EZData.Property<string>();
	public EZData.Property<string> WaveStatusProperty { get { return _privateWaveStatusProperty; } }
	public string WaveStatus
	{
		get { return WaveStatusProperty.GetValue(); }
		set { WaveStatusProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privateRewardProperty = new EZData.Property<string>();
	public EZData.Property<string> RewardProperty { get { return _privateRewardProperty; } }
	public string Reward
	{
		get { return RewardProperty.GetValue(); }
		set { RewardProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privateConfirmProperty = new EZData.Property<string>();
	public EZData.Property<string> ConfirmProperty { get { return _privateConfirmProperty; } }
	public string Confirm
	{
		get { return ConfirmProperty.GetValue(); }
		set { ConfirmProperty.SetValue(value); }
	}

	#endregion

	void Awake()
	{
		// Runs before Start, so the event component is in place before the page is drawn.
		PageEventComponent.Attach(gameObject);
	}

	void Start()
	{
		RefreshPage();
	}

	/// <summary>
	/// Not called within this class. Whenever it is invoked, it only sends the broadcast and does
	/// not change the page.
	/// </summary>
	void OnPageEvtFinishDismiss()
	{
		Messenger.Broadcast("SurvivalExtraBonusPageOnDismiss");
	}

	private void RefreshPage()
	{
		// The title is looked up under the localization key "BONUS".
		Title = LanguageManager.inst.GetValue("BONUS");
	}

	//触摸确定
	public void OnTapConfirm()
	{
	}
}
