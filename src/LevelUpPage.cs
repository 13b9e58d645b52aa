/*
 * Drives the level-up page: it works out the level reached from current plus rewarded experience,
 * lists newly unlocked features and planes, and plays entrance tweens and sounds in sequence.
 * OnBringIn fills the context and starts ResetTween, which waits to the end of the frame so the
 * new unlock rows exist in the grid before their tweens are gathered and rewound. OnFinishBringIn
 * then plays the progress tween, each gathered tween in turn, and, at every fifth level, a
 * congratulation dialog. Waits use real time, so they continue while the time scale is zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EZData;

public class UILevelUpUnlockItem : EZData.Context
{
	#region EZData Context
	
	private readonly EZData.Property<string> _privateMsgProperty
		= new EZData.Property<string>();
	public EZData.Property<string> MsgProperty
	{
		get
		{
			return _privateMsgProperty;
		}
	}
	
	public string Msg
	{
		get { return MsgProperty.GetValue();}
		set { MsgProperty.SetValue(value);}
	}
	#endregion
}

public class LevelUpPageContext : EZData.Context
{
	#region EZData Context
	
	private readonly EZData.Property<int> _privateLevelProperty
		= new EZData.Property<int>();
	public EZData.Property<int> LevelProperty
	{
		get
		{
			return _privateLevelProperty;
		}
	}

	public int Level
	{
		get { return LevelProperty.GetValue();}
		set { LevelProperty.SetValue(value);}
	}
	
	private readonly EZData.Property<string> _privateRewardDiamondAmountProperty
		= new EZData.Property<string>();
	public EZData.Property<string> RewardDiamondAmountProperty
	{
		get
		{
			return _privateRewardDiamondAmountProperty;
		}
	}
	
	public string RewardDiamondAmount
	{
		get { return RewardDiamondAmountProperty.GetValue();}
		set { RewardDiamondAmountProperty.SetValue(value);}
	}

	private readonly EZData.Collection<UILevelUpUnlockItem> _privateUnlockItems
		= new EZData.Collection<UILevelUpUnlockItem>(false);
	public EZData.Collection<UILevelUpUnlockItem> UnlockItems
	{
		get
		{
			return _privateUnlockItems;
		}
	}

	#endregion

	/// <summary>
	/// Hides this page by its registered name through the page controller.
	/// </summary>
	public void OnTapContinue()
	{
		MonoSingleton<PageController>.inst.HidePage( "LevelUpPage", null );
	}
}

public class LevelUpPage : BasePage
{
	public LevelUpPageContext Context;
	
	public UISimplePlayTween tweenReward;
	public Transform unlockItemGrid;
	public UISimplePlayTween progressTween;

	/// <summary>
	/// The reward tween followed by one tween per unlock row; rebuilt by ResetTween and played in
	/// this order by PlayTween.
	/// </summary>
	private List<UISimplePlayTween> tweens = new List<UISimplePlayTween>();
	
	#region Unity
	/// <summary>
	/// The context is created here, before any page callback, so RefreshPage can write to it.
	/// </summary>
	void Awake()
	{
		Context = new LevelUpPageContext();
		View.SetContext(Context);
	}
	
	void Update()
	{
		
	}
	#endregion
	
	IEnumerator TestPlay()
	{
		yield return StartCoroutine( ResetTween() );
		StartCoroutine(PlayTween());
	}
	
	#region BasePage 中的方法覆盖
	public override void OnCreate(PageData data)
	{
	}

	public override void OnBringIn(PageData data)
	{
		RefreshPage();
	}

	public override void OnFinishBringIn(PageData data)
	{
		base.OnFinishBringIn(data);
		StartCoroutine(PlayTween());
	}
	#endregion
	
	void RefreshPage()
	{
		// The level comes from experience that includes this fight's reward, so it is the level
		// just reached; for example, 900 held plus 200 rewarded is looked up as 1100.
		int totalExp = UserProfile.inst.Exp + MonoSingleton<FightStatusDataMgr>.inst.RewardExp;
		int curLevel = DataMgrSingleton<ExpDataMgr>.Inst.GetLevel( totalExp );
		Context.Level = curLevel;
		Context.RewardDiamondAmount = "+" + DataMgrSingleton<UtilArgs>.Inst.UpgradeRwdDmd;


		/*商店等级限制*/
		int[] conditions = new int[] {
			GameFuncMgr.ShopLimit,
			GameFuncMgr.TeamLimit,
			GameFuncMgr.LabLimit,
			GameFuncMgr.Pvp1Limit,
			GameFuncMgr.Pvp2Limit
			,
			GameFuncMgr.DailyTaskLimit
		};


		string[] hints = new string[]{
			MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("GameFuncUnlock_Shop"),
			MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("GameFuncUnlock_Team"),
			MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("GameFuncUnlock_Lab"),
			MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("GameFuncUnlock_Pvp1"),
			MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("GameFuncUnlock_Pvp2"),
			MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("GameFuncUnlock_DailyTask")
		};

		// conditions and hints are parallel arrays, so both must keep the same order and length. A
		// hint is added only when the new level equals a feature's unlock level exactly.
		for (int i=0;i<conditions.Length;i++) {
			if (curLevel==conditions[i]) {
				UILevelUpUnlockItem unlockRwdItem = new UILevelUpUnlockItem();
				unlockRwdItem.Msg = hints[i];
				Context.UnlockItems.Add(unlockRwdItem);

				//升级实验室获得提升
				if(conditions[i]==GameFuncMgr.LabLimit){
					// Marks the lab as newly unlocked when this level is the lab's unlock level.
					MonoSingleton<LocalUserProfileManager>.inst.IsNewUnlockLab=true;
				}
			}
		}

		/*解锁载机*/
		foreach (string plane in FightStatusDataMgr.NewUnlockedAndOwnedPlane) {
			UILevelUpUnlockItem unlockItem = new UILevelUpUnlockItem();
			unlockItem.Msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("UnlockNewPlane") + LocalizeUtils.GetPlaneFullName(plane);
		
		
			Context.UnlockItems.Add (unlockItem);
		}

		StartCoroutine("ResetTween");
	}
	
	IEnumerator ResetTween()
	{
		yield return Yielders.EndOfFrame;

		tweens.Clear();
		tweens.Add (tweenReward);

		var tempArr = unlockItemGrid.GetComponentsInChildren<UISimplePlayTween>();
		foreach( var it in tempArr )
		{
			tweens.Add(it);
		}
		for( int i=0; i<tweens.Count; i++ )
		{
			tweens[i].ResetToBeginning();
		}

		progressTween.ResetToBeginning();
	}
	
	IEnumerator PlayTween()
	{
		UnitsAudioHelper.PlayeUIClip("BringinLevelUpPage");

		yield return StartCoroutine(YieldTime(0.5f));
		progressTween.Play();
		
		yield return StartCoroutine(YieldTime(1.2f));
		
		// Each tween starts half a second after the previous one, with a sound for each item. The
		// reward tween plus three unlock rows take 4 × 0.5 = 2 seconds.
		for (int i=0;i<tweens.Count;i++) {
			tweens[i].Play ();
			UnitsAudioHelper.PlayeUIClip("LevelUpRewardItem");
			yield return StartCoroutine(YieldTime(0.5f));
			
		}

		yield return StartCoroutine(YieldTime(1.2f));
		
		yield return StartCoroutine (ShowStoryDialog ());

		
	}
	
	/// <summary>
	/// Polls real time once per frame; a needTime of 0 or less finishes without waiting a frame.
	/// </summary>
	IEnumerator YieldTime( float needTime )
	{
		float beginTime = Time.realtimeSinceStartup;
		while( Time.realtimeSinceStartup - beginTime < needTime )
		{
			yield return null;
		}
	}


	IEnumerator ShowStoryDialog()
	{
		
			yield return null;
	
			// Only levels 5, 10, 15 and so on show the dialog; level 0 is excluded by the first
			// check.
			if( Context.Level>0 && Context.Level%5 ==0){
		
			string txt = LocalizeUtils.GetUpgradeCongratulation (Context.Level);
		
			List<DialogText> dialog = new List<DialogText> () {
									new DialogText (txt, 0),
								};
			PageData param = PageData.Hash("dialogText", dialog, "block", true, "alpha", 0.8f);
			bool isDialogActive = true;
			StoryDialog.ShowDialog(param, ()=>{isDialogActive = false;});
			// The callback passed to ShowDialog clears the flag, so PlayTween's sequence waits
			// here until that callback runs.
			while(isDialogActive)
			{
				yield return null;
			}


		}
	}
}
