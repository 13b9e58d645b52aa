/*
 * Fills the bound values of a season page each time the page is brought in, and shows a medal info
 * dialog when a medal is clicked. OnBringIn clears the profile's season-reset flag and asks
 * MedalRecordMgr whether a season is running. Out of season it sets only a period text; in season
 * it sets rank icon, rank name and time left, and plays the league animation only while the
 * profile's IsEnterLeague flag is still false. Medal counts are set in both cases. Each click
 * handler passes a tag to ShowMedalInfoDialog, which reads one of the DialogPos values as the
 * dialog position and builds the text either from a fixed key or from a contribution ratio.
 */
using System.Collections;
using UnityEngine;

public class MySeasonPageLogic : SubInnerPage 
{
	/// <summary>
	/// Played by PlayAnimation half a second after the first in-season bring-in while IsEnterLeague
	/// is false.
	/// </summary>
	public Animation leagueAnimation;
	/// <summary>
	/// When the animation is skipped this sprite is set to full alpha, unit scale and no rotation,
	/// so it appears without animating.
	/// </summary>
	public UISprite sprite;

	#region Property

	/// <summary>
	/// Each value below follows one pattern: a private EZData.Property holds it, a public accessor
	/// exposes that property object, and a plain property reads and writes through GetValue and
	/// SetValue.
	/// </summary>
	private readonly EZData.Property<bool> _privateIsInSeasonProperty = new EZData.Property<bool>();
	public EZData.Property<bool> IsInSeasonProperty
	{
		get
		{ 

			return _privateIsInSeasonProperty; 

		}
	}

	public bool IsInSeason
	{
		get
		{ 

			return this.IsInSeasonProperty.GetValue(); 

		}
		set
		{ 

			this.IsInSeasonProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<string> _privateCurrentRankIconProperty = new EZData.Property<string>();
	public EZData.Property<string> CurrentRankIconProperty
	{
		get
		{ 

			return _privateCurrentRankIconProperty; 

		}
	}

	public string CurrentRankIcon
	{
		get
		{ 

			return this.CurrentRankIconProperty.GetValue(); 

		}
		set
		{ 

			this.CurrentRankIconProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<string> _privateCurrentRankProperty = new EZData.Property<string>();
	public EZData.Property<string> CurrentRankProperty
	{
		get
		{ 

			return _privateCurrentRankProperty; 

		}
	}

	public string CurrentRank
	{
		get
		{ 

			return this.CurrentRankProperty.GetValue(); 

		}
		set
		{ 

			this.CurrentRankProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<string> _privateSeasonExpireInProperty = new EZData.Property<string>();
	public EZData.Property<string> SeasonExpireInProperty
	{
		get
		{ 

			return _privateSeasonExpireInProperty; 

		}
	}

	public string SeasonExpireIn
	{
		get
		{ 

			return this.SeasonExpireInProperty.GetValue(); 

		}
		set
		{ 

			this.SeasonExpireInProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<string> _privateSeasonPeriodProperty = new EZData.Property<string>();
	public EZData.Property<string> SeasonPeriodProperty
	{
		get
		{ 

			return _privateSeasonPeriodProperty; 

		}
	}

	public string SeasonPeriod
	{
		get
		{ 

			return this.SeasonPeriodProperty.GetValue(); 

		}
		set
		{ 

			this.SeasonPeriodProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<int> _privateTotalMedalProperty = new EZData.Property<int>();
	public EZData.Property<int> TotalMedalProperty
	{
		get
		{ 

			return _privateTotalMedalProperty; 

		}
	}

	public int TotalMedal
	{
		get
		{ 

			return this.TotalMedalProperty.GetValue(); 

		}
		set
		{ 

			this.TotalMedalProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<int> _privateSMedalProperty = new EZData.Property<int>();
	public EZData.Property<int> SMedalProperty
	{
		get
		{ 

			return _privateSMedalProperty; 

		}
	}

	public int SMedal
	{
		get
		{ 

			return this.SMedalProperty.GetValue(); 

		}
		set
		{ 

			this.SMedalProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<int> _privateAMedalProperty = new EZData.Property<int>();
	public EZData.Property<int> AMedalProperty
	{
		get
		{ 

			return _privateAMedalProperty; 

		}
	}

	public int AMedal
	{
		get
		{ 

			return this.AMedalProperty.GetValue(); 

		}
		set
		{ 

			this.AMedalProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<int> _privateBMedalProperty = new EZData.Property<int>();
	public EZData.Property<int> BMedalProperty
	{
		get
		{ 

			return _privateBMedalProperty; 

		}
	}

	public int BMedal
	{
		get
		{ 

			return this.BMedalProperty.GetValue(); 

		}
		set
		{ 

			this.BMedalProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<int> _privateCMedalProperty = new EZData.Property<int>();
	public EZData.Property<int> CMedalProperty
	{
		get
		{ 

			return _privateCMedalProperty; 

		}
	}

	public int CMedal
	{
		get
		{ 

			return this.CMedalProperty.GetValue(); 

		}
		set
		{ 

			this.CMedalProperty.SetValue(value); 

		}
	}

	/// <summary>
	/// The DialogPos values are read by ShowMedalInfoDialog as the dialog position for the matching
	/// tag, so each must be set before its medal is clicked.
	/// </summary>
	private readonly EZData.Property<UnityEngine.Vector3> _privateDialogPos_TotalProperty = new EZData.Property<UnityEngine.Vector3>();
	public EZData.Property<UnityEngine.Vector3> DialogPos_TotalProperty
	{
		get
		{ 

			return _privateDialogPos_TotalProperty; 

		}
	}

	public UnityEngine.Vector3 DialogPos_Total
	{
		get
		{ 

			return this.DialogPos_TotalProperty.GetValue(); 

		}
		set
		{ 

			this.DialogPos_TotalProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<UnityEngine.Vector3> _privateDialogPos_CProperty = new EZData.Property<UnityEngine.Vector3>();
	public EZData.Property<UnityEngine.Vector3> DialogPos_CProperty
	{
		get
		{ 

			return _privateDialogPos_CProperty; 

		}
	}

	public UnityEngine.Vector3 DialogPos_C
	{
		get
		{ 

			return this.DialogPos_CProperty.GetValue(); 

		}
		set
		{ 

			this.DialogPos_CProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<UnityEngine.Vector3> _privateDialogPos_BProperty = new EZData.Property<UnityEngine.Vector3>();
	public EZData.Property<UnityEngine.Vector3> DialogPos_BProperty
	{
		get
		{ 

			return _privateDialogPos_BProperty; 

		}
	}

	public UnityEngine.Vector3 DialogPos_B
	{
		get
		{ 

			return this.DialogPos_BProperty.GetValue(); 

		}
		set
		{ 

			this.DialogPos_BProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<UnityEngine.Vector3> _privateDialogPos_AProperty = new EZData.Property<UnityEngine.Vector3>();
	public EZData.Property<UnityEngine.Vector3> DialogPos_AProperty
	{
		get
		{ 

			return _privateDialogPos_AProperty; 

		}
	}

	public UnityEngine.Vector3 DialogPos_A
	{
		get
		{ 

			return this.DialogPos_AProperty.GetValue(); 

		}
		set
		{ 

			this.DialogPos_AProperty.SetValue(value); 

		}
	}

	private readonly EZData.Property<UnityEngine.Vector3> _privateDialogPos_SProperty = new EZData.Property<UnityEngine.Vector3>();
	public EZData.Property<UnityEngine.Vector3> DialogPos_SProperty
	{
		get
		{ 

			return _privateDialogPos_SProperty; 

		}
	}

	public UnityEngine.Vector3 DialogPos_S
	{
		get
		{ 

			return this.DialogPos_SProperty.GetValue(); 

		}
		set
		{ 

			this.DialogPos_SProperty.SetValue(value); 

		}
	}

	#endregion Property

	/// <summary>
	/// Nothing is prepared here; all values are filled in OnBringIn, so they are refreshed every
	/// time the page is brought in.
	/// </summary>
	public override void OnCreate(PageData data)
	{
	}

	public override void OnBringIn(PageData data) 
	{
		MonoSingleton<LocalUserProfileManager>.inst.IsSeasonReset = false;
		
		// Stored in the bound property first, and the branch below reads back the same value.
		IsInSeason = Singleton<MedalRecordMgr>.inst.IsInSeason();
		if (!IsInSeason)
		{
			// Out of season the rank, rank icon and expiry values are not touched and keep
			// whatever they held before.
			SeasonPeriod = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("SeasonPeriod");
		}

		else
		{
			if (!MonoSingleton<LocalUserProfileManager>.inst.IsEnterLeague)
			{
				// The flag is set before the coroutine starts. If the page object is inactive, the
				// flag is still set and the animation does not play on later visits.
				MonoSingleton<LocalUserProfileManager>.inst.IsEnterLeague = true;
				// Unity cannot start a coroutine on an inactive GameObject, so the animation is
				// started only when the page is active.
				if (gameObject.activeInHierarchy)
				{
					StartCoroutine(PlayAnimation());
				}
			}
			else
			{
				sprite.alpha = 1f;
				sprite.transform.localScale = Vector3.one;
				sprite.transform.localRotation = Quaternion.identity;
			}
			
			// The same rank value feeds both the sprite lookup and the localized rank name, which
			// keeps icon and text in step.
			int rankinSeason = Singleton<MedalRecordMgr>.inst.GetMilitaryRank();
			CurrentRankIcon = UIDataUtils.GetRankSprite(rankinSeason);
			CurrentRank = LocalizeUtils.GetMilitaryRank(rankinSeason);
			// The time left is the season end time minus the current server time. For example,
			// 1000 minus 400 gives 600, which is then formatted. The difference is negative once
			// the end time has passed.
			SeasonExpireIn = TimeFormatter.FormatTime(Singleton<SeasonRecordMgr>.inst.endAtUnixTime - MonoBehaviourSingleton<TimeManager>.inst.ServerTime, TimeFormatter.TimeUnitType.t1);
		}

		// Medal counts are set whether or not a season is running.
		TotalMedal = Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMedal();
		CMedal = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.C);
		BMedal = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.B);
		AMedal = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.A);
		SMedal = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.S);
	}

	private IEnumerator PlayAnimation()
	{
		// The coroutine waits half a second and then plays the animation once.
		yield return Yielders.GetWaitForSeconds(0.5f);
		leagueAnimation.Play();
	}

	public void ClickMedal_Total()
	{
		ShowMedalInfoDialog("Total");
	}

	public void ClickMedal_C()
	{
		ShowMedalInfoDialog("C");
	}

	public void ClickMedal_B()
	{
		ShowMedalInfoDialog("B");
	}

	public void ClickMedal_A()
	{
		ShowMedalInfoDialog("A");
	}

	public void ClickMedal_S()
	{
		ShowMedalInfoDialog("S");
	}

	/// <summary>
	/// Tags other than the five listed leave position at zero, subclass empty and the count at 0.
	/// The ratio branch then runs with an empty subclass.
	/// </summary>
	private void ShowMedalInfoDialog(string tag)
	{
		var content = string.Empty;
		var position = Vector3.zero;
		var subclass = string.Empty; //战机子类型 C/B/A/S
		var medalCnt = 0;
		
		switch (tag)
		{
			case "Total":
				position = DialogPos_Total;
				content = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MedalIntroTotal");
				break;
			case "C":
				position = DialogPos_C;
				// The count is fetched again at click time rather than read from the bound CMedal
				// and related values.
				medalCnt = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.C);
				subclass = "C";
				break;
			case "B":
				position = DialogPos_B;
				medalCnt = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.B);
				subclass = "B";
				break;
			case "A":
				position = DialogPos_A;
				medalCnt = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.A);
				subclass = "A";
				break;
			case "S":
				position = DialogPos_S;
				medalCnt = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.S);
				subclass = "S";
				break;
		}

		// Only "Total" fills content, so the four class tags reach this branch. A "Total" key that
		// resolves to an empty string also lands here, with an empty subclass.
		if (string.IsNullOrEmpty(content))
		{
			// The ratio is turned into a percentage rounded up. For example, 0.125 becomes 12.5,
			// then 13, giving "13%".
			var ratio = DataMgrSingleton<MedalCfgMgr>.Inst.GetContributeRatio(subclass, medalCnt);
			content = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(
				"MedalIntroRatio", 
				subclass, 
				Mathf.CeilToInt(ratio * 100) + "%");				
		}
		
		// The dialog has an empty title and opens at the position chosen above.
		GeneralMsgDialog.ShowDialogWithLayout(
			position,
			string.Empty,
			content,
			PopMsgDialogDirection.Top,
			GeneralMsgDialog.GeneralMsgDialogLayout.Layout3);	//奖杯效果介绍
		
		// The click sound plays after the dialog is requested.
		UnitsAudioHelper.PlayeUIClip(xUIBtnSound.BtnClip.BtnClip01.ToString());	//btn click
	}

}
