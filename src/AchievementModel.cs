/*
 * Data-bound view models for an achievement list screen. AchievementModelItem holds one
 * achievement's display state, and each public value reads and writes a backing EZData
 * Property<T>, so bindings go through those Property objects. ClickReceive asks the player to
 * confirm, then claims the reward from the server. AchievementModel holds the screen's title,
 * message and the list of item models, and closes the page it was built with.
 */
using EZData;

public class AchievementModelItem : CommonItemModel
{
	public int StartNum { get { return StartNumProperty.GetValue(); } set { StartNumProperty.SetValue(value); } }
	public float Progress { get { return ProgressProperty.GetValue(); } set { ProgressProperty.SetValue(value); } }
	public string ProgressText { get { return ProgressTextProperty.GetValue(); } set { ProgressTextProperty.SetValue(value); } }
	public string Desc { get { return DescProperty.GetValue(); } set { DescProperty.SetValue(value); } }
	public int Reward { get { return RewardProperty.GetValue(); } set { RewardProperty.SetValue(value); } }
	public bool CanReceiveReward { get { return CanReceiveRewardProperty.GetValue(); } set { CanReceiveRewardProperty.SetValue(value); } }
	public bool AchievementReceived { get { return AchievementReceivedProperty.GetValue(); } set { AchievementReceivedProperty.SetValue(value); } }
	public bool AchievementCompleted { get { return AchievementCompletedProperty.GetValue(); } set { AchievementCompletedProperty.SetValue(value); } }
	public bool ProgressVisible { get { return ProgressVisibleProperty.GetValue(); } set { ProgressVisibleProperty.SetValue(value); } }
	public string BKGSprite { get { return BKGSpriteProperty.GetValue(); } set { BKGSpriteProperty.SetValue(value); } }
	public bool TextVisible { get { return TextVisibleProperty.GetValue(); } set { TextVisibleProperty.SetValue(value); } }
	/// <summary>
	/// Plain auto-property, not bound to the view; ClickReceive sends it as the request argument.
	/// </summary>
	public string AchievementId{get;set;}
	readonly Property<int> _privateStartNumProperty = new Property<int>();
	public Property<int> StartNumProperty { get { return _privateStartNumProperty; } }
	readonly Property<float> _privateProgressProperty = new Property<float>();
	public Property<float> ProgressProperty { get { return _privateProgressProperty; } }
	readonly Property<string> _privateProgressTextProperty = new Property<string>();
	public Property<string> ProgressTextProperty { get { return _privateProgressTextProperty; } }
	readonly Property<string> _privateDescProperty = new Property<string>();
	public Property<string> DescProperty { get { return _privateDescProperty; } }
	readonly Property<int> _privateRewardProperty = new Property<int>();
	public Property<int> RewardProperty { get { return _privateRewardProperty; } }
	readonly Property<bool> _privateCanReceiveRewardProperty = new Property<bool>();
	public Property<bool> CanReceiveRewardProperty { get { return _privateCanReceiveRewardProperty; } }
	readonly Property<bool> _privateAchievementReceivedProperty = new Property<bool>();
	public Property<bool> AchievementReceivedProperty { get { return _privateAchievementReceivedProperty; } }
	readonly Property<bool> _privateAchievementCompletedProperty = new Property<bool>();
	public Property<bool> AchievementCompletedProperty { get { return _privateAchievementCompletedProperty; } }
	readonly Property<bool> _privateProgressVisibleProperty = new Property<bool>();
	public Property<bool> ProgressVisibleProperty { get { return _privateProgressVisibleProperty; } }
	readonly Property<string> _privateBKGSpriteProperty = new Property<string>();
	public Property<string> BKGSpriteProperty { get { return _privateBKGSpriteProperty; } }
	readonly Property<bool> _privateTextVisibleProperty = new Property<bool>();
	public Property<bool> TextVisibleProperty { get { return _privateTextVisibleProperty; } }

	/// <summary>
	/// Does nothing unless CanReceiveReward is true. The dialog text comes from the
	/// "ReceiveDiamond" language entry with Reward as its argument, and the hash passes the reward
	/// and the page name to the dialog.
	/// </summary>
	public void ClickReceive(){
		if (CanReceiveReward) {
			DialogPage.Show ("Congratulations",MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ReceiveDiamond",Reward),"Ok",()=>{
				// Cleared before the request is sent, so once the player presses Ok, later clicks
				// on this item show no dialog and send no second claim.
				CanReceiveReward = false;
				MonoSingleton<Client>.inst.Request("ReceiveAchievmentReward",AchievementId);
				UnitsAudioHelper.PlayeUIClip("ReceiveAchi");
			},PageData.Hash("reward",Reward,"pageName","ReceiveAwardPage"));
		}
	}
}

public class AchievementModel :Context {

	/// <summary>
	/// Set only by the constructor and used by ClickClose to hide the screen.
	/// </summary>
	private BasePage page;
	public AchievementModel (BasePage page){
		this.page = page;
	}
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }
	public string Msg { get { return MsgProperty.GetValue(); } set { MsgProperty.SetValue(value); } }
	readonly Property<string> _privateTitleProperty = new Property<string>();
	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	readonly Property<string> _privateMsgProperty = new Property<string>();
	public Property<string> MsgProperty { get { return _privateMsgProperty; } }
	
	
	/// <summary>
	/// Typed as the base CommonItemModel, so AchievementModelItem entries can be added alongside
	/// other item models.
	/// </summary>
	readonly Collection<CommonItemModel> _privateTable = new Collection<CommonItemModel>(false);
	public Collection<CommonItemModel> Table { get { return _privateTable; } }
	
	/// <summary>
	/// Hides the page given to the constructor; a null page there would make this throw.
	/// </summary>
	public void ClickClose(){
		page.Hide ();
	}
}
