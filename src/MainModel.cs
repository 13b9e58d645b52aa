/*
 * Backs the main menu page with bindable values and the actions behind its buttons. Each bindable
 * value is an EZData Property<T> that the view reads and writes through a typed wrapper, covering
 * the selected plane, its cost, hint badges, per-category counts and the anchor points for tap-tip
 * dialogs. The action methods open other pages through the PageController singleton. Those pages
 * receive the selected plane either as PageData or through TempData under the key "CurrentPlane".
 * CurrentPlane has to be set before any plane-related action is called, because those actions read
 * it without checking it.
 */
using EZData;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Every bindable value repeats one triple: a readonly Property&lt;T&gt; created in its field
/// initializer, a public accessor that returns that same instance for binding, and a typed property
/// that forwards to GetValue and SetValue. Because the backing fields are readonly, each Property
/// object keeps its identity for the life of the model, so a binding made to it stays attached.
/// Writing through the typed property and writing through the Property object reach the same stored
/// value.
/// </summary>
public class MainModel : BasePageModel
{
	#region Property Objects
	/// <summary>
	/// Text for the selected plane's lock condition, exposed both as a Property for binding and as
	/// a plain string.
	/// </summary>
	private readonly Property<string> _privatePlaneLockConditionProperty = new Property<string>();
	public Property<string> PlaneLockConditionProperty { get { return _privatePlaneLockConditionProperty; } }
	public string PlaneLockCondition {
		get {
			return PlaneLockConditionProperty.GetValue();
		}
		set {
			PlaneLockConditionProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Whole-number remaining time for the featured plane, stored as an int Property.
	/// </summary>
	private readonly Property<int> _privateFeaturedPlaneLeftTimeProperty = new Property<int>();
	public Property<int> FeaturedPlaneLeftTimeProperty { get { return _privateFeaturedPlaneLeftTimeProperty; } }
	public int FeaturedPlaneLeftTime {
		get {
			return FeaturedPlaneLeftTimeProperty.GetValue();
		}
		set {
			FeaturedPlaneLeftTimeProperty.SetValue(value);
		}
	}
	/// <summary>
	/// The name, short name and class-and-type text of the selected plane are three separate string
	/// Properties, each set on its own.
	/// </summary>
	private readonly Property<string> _privateCurrentPlaneNameProperty = new Property<string>();
	public Property<string> CurrentPlaneNameProperty { get { return _privateCurrentPlaneNameProperty; } }
	public string CurrentPlaneName {
		get {
			return CurrentPlaneNameProperty.GetValue();
		}
		set {
			CurrentPlaneNameProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateCurrentPlaneShortNameProperty = new Property<string>();
	public Property<string> CurrentPlaneShortNameProperty { get { return _privateCurrentPlaneShortNameProperty; } }
	public string CurrentPlaneShortName {
		get {
			return CurrentPlaneShortNameProperty.GetValue();
		}
		set {
			CurrentPlaneShortNameProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateCurrentPlaneClassAndTypeProperty = new Property<string>();
	public Property<string> CurrentPlaneClassAndTypeProperty { get { return _privateCurrentPlaneClassAndTypeProperty; } }
	public string CurrentPlaneClassAndType {
		get {
			return CurrentPlaneClassAndTypeProperty.GetValue();
		}
		set {
			CurrentPlaneClassAndTypeProperty.SetValue(value);
		}
	}
    /// <summary>
    /// The list of plane entries for the current category is a plain public List&lt;string&gt;, not
    /// an EZData Collection like PageIdxDots, and nothing in this class fills or reads it.
    /// </summary>
    public List<string> CurrentCategoryPlanes = new List<string>();
    /// <summary>
    /// Backing store for CurrentPlane.
    /// </summary>
    private string bon;
    /// <summary>
    /// Plane code used by ShowLabPage, ShowUpgradePage, ShowBuyPlanePage, ShowBuyEarlyPage,
    /// ShowPlaneLockedPage and ShowUpgradePlanePage. It is held in a plain field rather than a
    /// Property&lt;T&gt;, so it is not exposed for binding the way the other values are.
    /// ShowPlaneLockedPage uses the looked-up plane info without a null check, so this must hold a
    /// code that PlaneEtcInfoMgr knows before that method runs.
    /// </summary>
    public string CurrentPlane {
		get {
			return bon;
		}
		set {
			bon = value;
		}
	}
	/// <summary>
	/// The current category index and the category tween index are separate ints, so a view can
	/// read one while the other changes.
	/// </summary>
	private readonly Property<int> _privateCurrentCategoryIndexProperty = new Property<int>();
	public Property<int> CurrentCategoryIndexProperty { get { return _privateCurrentCategoryIndexProperty; } }
	public int CurrentCategoryIndex {
		get {
			return CurrentCategoryIndexProperty.GetValue();
		}
		set {
			CurrentCategoryIndexProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privateCategoryTweenIndexProperty = new Property<int>();
	public Property<int> CategoryTweenIndexProperty { get { return _privateCategoryTweenIndexProperty; } }
	public int CategoryTweenIndex {
		get {
			return CategoryTweenIndexProperty.GetValue();
		}
		set {
			CategoryTweenIndexProperty.SetValue(value);
		}
	}
	/// <summary>
	/// State of the selected plane, stored as an int Property; the values it takes are set
	/// elsewhere.
	/// </summary>
	private readonly Property<int> _privateCurrentPlaneStateProperty = new Property<int>();
	public Property<int> CurrentPlaneStateProperty { get { return _privateCurrentPlaneStateProperty; } }
	public int CurrentPlaneState {
		get {
			return CurrentPlaneStateProperty.GetValue();
		}
		set {
			CurrentPlaneStateProperty.SetValue(value);
		}
	}
	/// <summary>
	/// CostVal, CostValColor and CostIcon together describe the price shown for the selected plane:
	/// amount, text colour and icon sprite name.
	/// </summary>
	private readonly Property<int> _privateCostValProperty = new Property<int>();
	public Property<int> CostValProperty { get { return _privateCostValProperty; } }
	public int CostVal {
		get {
			return CostValProperty.GetValue();
		}
		set {
			CostValProperty.SetValue(value);
		}
	}
	private readonly Property<UnityEngine.Color> _privateCostValColorProperty = new Property<UnityEngine.Color>();
	public Property<UnityEngine.Color> CostValColorProperty { get { return _privateCostValColorProperty; } }
	public UnityEngine.Color CostValColor {
		get {
			return CostValColorProperty.GetValue();
		}
		set {
			CostValColorProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateCostIconProperty = new Property<string>();
	public Property<string> CostIconProperty { get { return _privateCostIconProperty; } }
	public string CostIcon {
		get {
			return CostIconProperty.GetValue();
		}
		set {
			CostIconProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Size value for the selected plane, stored as an int Property.
	/// </summary>
	private readonly Property<int> _privatePlaneSizeProperty = new Property<int>();
	public Property<int> PlaneSizeProperty { get { return _privatePlaneSizeProperty; } }
	public int PlaneSize {
		get {
			return PlaneSizeProperty.GetValue();
		}
		set {
			PlaneSizeProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Bindable collection of page-index dot models, built with the constructor argument false; its
	/// items are added elsewhere.
	/// </summary>
	private readonly Collection<UIPageIdxDotModel> _privatePageIdxDots = new Collection<UIPageIdxDotModel>(false);
	public Collection<UIPageIdxDotModel> PageIdxDots { get { return _privatePageIdxDots; } }
	/// <summary>
	/// Whether the close-up tip is shown, as a bool Property.
	/// </summary>
	private readonly Property<bool> _privateDisplayCloseUpTipProperty = new Property<bool>();
	public Property<bool> DisplayCloseUpTipProperty { get { return _privateDisplayCloseUpTipProperty; } }
	public bool DisplayCloseUpTip {
		get {
			return DisplayCloseUpTipProperty.GetValue();
		}
		set {
			DisplayCloseUpTipProperty.SetValue(value);
		}
	}
	/// <summary>
	/// The equipped cannon and missile names, their counts and their advanced flags each live in a
	/// separate Property.
	/// </summary>
	private readonly Property<string> _privateCurrentCannonProperty = new Property<string>();
	public Property<string> CurrentCannonProperty { get { return _privateCurrentCannonProperty; } }
	public string CurrentCannon {
		get {
			return CurrentCannonProperty.GetValue();
		}
		set {
			CurrentCannonProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateCurrentMissileProperty = new Property<string>();
	public Property<string> CurrentMissileProperty { get { return _privateCurrentMissileProperty; } }
	public string CurrentMissile {
		get {
			return CurrentMissileProperty.GetValue();
		}
		set {
			CurrentMissileProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privateCannonNumProperty = new Property<int>();
	public Property<int> CannonNumProperty { get { return _privateCannonNumProperty; } }
	public int CannonNum {
		get {
			return CannonNumProperty.GetValue();
		}
		set {
			CannonNumProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privateMissileNumProperty = new Property<int>();
	public Property<int> MissileNumProperty { get { return _privateMissileNumProperty; } }
	public int MissileNum {
		get {
			return MissileNumProperty.GetValue();
		}
		set {
			MissileNumProperty.SetValue(value);
		}
	}
	private readonly Property<bool> _privateIsAdvanceMissileProperty = new Property<bool>();
	public Property<bool> IsAdvanceMissileProperty { get { return _privateIsAdvanceMissileProperty; } }
	public bool IsAdvanceMissile {
		get {
			return IsAdvanceMissileProperty.GetValue();
		}
		set {
			IsAdvanceMissileProperty.SetValue(value);
		}
	}
	private readonly Property<bool> _privateIsAdvanceCannonProperty = new Property<bool>();
	public Property<bool> IsAdvanceCannonProperty { get { return _privateIsAdvanceCannonProperty; } }
	public bool IsAdvanceCannon {
		get {
			return IsAdvanceCannonProperty.GetValue();
		}
		set {
			IsAdvanceCannonProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Achievement badge count, bound as an int.
	/// </summary>
	private readonly Property<int> _privateAchievementBadgeProperty = new Property<int>();
	public Property<int> AchievementBadgeProperty { get { return _privateAchievementBadgeProperty; } }
	public int AchievementBadge {
		get {
			return AchievementBadgeProperty.GetValue();
		}
		set {
			AchievementBadgeProperty.SetValue(value);
		}
	}
	/// <summary>
	/// The setting hint flag and its text value are kept apart, so the text can change without
	/// touching the flag.
	/// </summary>
	private readonly Property<bool> _privateSettingHintProperty = new Property<bool>();
	public Property<bool> SettingHintProperty { get { return _privateSettingHintProperty; } }
	public bool SettingHint {
		get {
			return SettingHintProperty.GetValue();
		}
		set {
			SettingHintProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateSettingHintValueProperty = new Property<string>();
	public Property<string> SettingHintValueProperty { get { return _privateSettingHintValueProperty; } }
	public string SettingHintValue {
		get {
			return SettingHintValueProperty.GetValue();
		}
		set {
			SettingHintValueProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Index of the selected plane, stored as an int Property apart from CurrentPlane.
	/// </summary>
	private readonly Property<int> _privatePlaneIndexProperty = new Property<int>();
	public Property<int> PlaneIndexProperty { get { return _privatePlaneIndexProperty; } }
	public int PlaneIndex {
		get {
			return PlaneIndexProperty.GetValue();
		}
		set {
			PlaneIndexProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Whether the selected plane's tech can be upgraded, as a bool Property.
	/// </summary>
	private readonly Property<bool> _privateCurPlaneTechCanUpdateProperty = new Property<bool>();
	public Property<bool> CurPlaneTechCanUpdateProperty { get { return _privateCurPlaneTechCanUpdateProperty; } }
	public bool CurPlaneTechCanUpdate {
		get {
			return CurPlaneTechCanUpdateProperty.GetValue();
		}
		set {
			CurPlaneTechCanUpdateProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Unlock counts for the C, B, A and S categories, one int Property each.
	/// </summary>
	private readonly Property<int> _privateCCategoryUnlockCountProperty = new Property<int>();
	public Property<int> CCategoryUnlockCountProperty { get { return _privateCCategoryUnlockCountProperty; } }
	public int CCategoryUnlockCount {
		get {
			return CCategoryUnlockCountProperty.GetValue();
		}
		set {
			CCategoryUnlockCountProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privateBCategoryUnlockCountProperty = new Property<int>();
	public Property<int> BCategoryUnlockCountProperty { get { return _privateBCategoryUnlockCountProperty; } }
	public int BCategoryUnlockCount {
		get {
			return BCategoryUnlockCountProperty.GetValue();
		}
		set {
			BCategoryUnlockCountProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privateACategoryUnlockCountProperty = new Property<int>();
	public Property<int> ACategoryUnlockCountProperty { get { return _privateACategoryUnlockCountProperty; } }
	public int ACategoryUnlockCount {
		get {
			return ACategoryUnlockCountProperty.GetValue();
		}
		set {
			ACategoryUnlockCountProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privateSCategoryUnlockCountProperty = new Property<int>();
	public Property<int> SCategoryUnlockCountProperty { get { return _privateSCategoryUnlockCountProperty; } }
	public int SCategoryUnlockCount {
		get {
			return SCategoryUnlockCountProperty.GetValue();
		}
		set {
			SCategoryUnlockCountProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Hint and visibility flags for the IAP pack and monthly entries. ClickIAPPack and
	/// ClickMonthly do not read these flags; they ask their managers directly.
	/// </summary>
	private readonly Property<bool> _privateIAPPackHintProperty = new Property<bool>();
	public Property<bool> IAPPackHintProperty { get { return _privateIAPPackHintProperty; } }
	public bool IAPPackHint {
		get {
			return IAPPackHintProperty.GetValue();
		}
		set {
			IAPPackHintProperty.SetValue(value);
		}
	}
	private readonly Property<bool> _privateMonthlyHintProperty = new Property<bool>();
	public Property<bool> MonthlyHintProperty { get { return _privateMonthlyHintProperty; } }
	public bool MonthlyHint {
		get {
			return MonthlyHintProperty.GetValue();
		}
		set {
			MonthlyHintProperty.SetValue(value);
		}
	}
	private readonly Property<bool> _privateMonthlyVisibleProperty = new Property<bool>();
	public Property<bool> MonthlyVisibleProperty { get { return _privateMonthlyVisibleProperty; } }
	public bool MonthlyVisible {
		get {
			return MonthlyVisibleProperty.GetValue();
		}
		set {
			MonthlyVisibleProperty.SetValue(value);
		}
	}
	private readonly Property<bool> _privateIAPPackVisibleProperty = new Property<bool>();
	public Property<bool> IAPPackVisibleProperty { get { return _privateIAPPackVisibleProperty; } }
	public bool IAPPackVisible {
		get {
			return IAPPackVisibleProperty.GetValue();
		}
		set {
			IAPPackVisibleProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Count of new map buildings, bound as an int.
	/// </summary>
	private readonly Property<int> _privateMapBuildingNewFreshNumProperty = new Property<int>();
	public Property<int> MapBuildingNewFreshNumProperty { get { return _privateMapBuildingNewFreshNumProperty; } }
	public int MapBuildingNewFreshNum {
		get {
			return MapBuildingNewFreshNumProperty.GetValue();
		}
		set {
			MapBuildingNewFreshNumProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Team leaderboard bonus hint as a bool, PvP and Bp hints as counts.
	/// </summary>
	private readonly Property<bool> _privateTeamLeaderboardBonusHintProperty = new Property<bool>();
	public Property<bool> TeamLeaderboardBonusHintProperty { get { return _privateTeamLeaderboardBonusHintProperty; } }
	public bool TeamLeaderboardBonusHint {
		get {
			return TeamLeaderboardBonusHintProperty.GetValue();
		}
		set {
			TeamLeaderboardBonusHintProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privatePvpHintNumProperty = new Property<int>();
	public Property<int> PvpHintNumProperty { get { return _privatePvpHintNumProperty; } }
	public int PvpHintNum {
		get {
			return PvpHintNumProperty.GetValue();
		}
		set {
			PvpHintNumProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privateBpHintNumProperty = new Property<int>();
	public Property<int> BpHintNumProperty { get { return _privateBpHintNumProperty; } }
	public int BpHintNum {
		get {
			return BpHintNumProperty.GetValue();
		}
		set {
			BpHintNumProperty.SetValue(value);
		}
	}
	/// <summary>
	/// The lab hint and the unlock-lab hint are separate flags. ShowLabPage clears the profile's
	/// IsNewUnlockLab but not these Properties.
	/// </summary>
	private readonly Property<bool> _privateLabHintProperty = new Property<bool>();
	public Property<bool> LabHintProperty { get { return _privateLabHintProperty; } }
	public bool LabHint {
		get {
			return LabHintProperty.GetValue();
		}
		set {
			LabHintProperty.SetValue(value);
		}
	}
	private readonly Property<bool> _privateUnlockLabHintProperty = new Property<bool>();
	public Property<bool> UnlockLabHintProperty { get { return _privateUnlockLabHintProperty; } }
	public bool UnlockLabHint {
		get {
			return UnlockLabHintProperty.GetValue();
		}
		set {
			UnlockLabHintProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Sprite and name strings for the special push pack entry.
	/// </summary>
	private readonly Property<string> _privateSpecialPushPackSpriteProperty = new Property<string>();
	public Property<string> SpecialPushPackSpriteProperty { get { return _privateSpecialPushPackSpriteProperty; } }
	public string SpecialPushPackSprite {
		get {
			return SpecialPushPackSpriteProperty.GetValue();
		}
		set {
			SpecialPushPackSpriteProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateSpecialPushNameProperty = new Property<string>();
	public Property<string> SpecialPushNameProperty { get { return _privateSpecialPushNameProperty; } }
	public string SpecialPushName {
		get {
			return SpecialPushNameProperty.GetValue();
		}
		set {
			SpecialPushNameProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateSpecialPushSpriteProperty = new Property<string>();
	public Property<string> SpecialPushSpriteProperty { get { return _privateSpecialPushSpriteProperty; } }
	public string SpecialPushSprite {
		get {
			return SpecialPushSpriteProperty.GetValue();
		}
		set {
			SpecialPushSpriteProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Set only by RefreshNewUnlockPlaneFlag, which takes its value from the "newPlaneFlag" entry
	/// in SGData.
	/// </summary>
	private readonly Property<bool> _privateNewUnlockPlaneProperty = new Property<bool>();
	public Property<bool> NewUnlockPlaneProperty { get { return _privateNewUnlockPlaneProperty; } }
	public bool NewUnlockPlane {
		get {
			return NewUnlockPlaneProperty.GetValue();
		}
		set {
			NewUnlockPlaneProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Blueprint progress as a float, with PlaneLevelHint and UpgradeBlueprintProgressHint holding
	/// the text shown beside it.
	/// </summary>
	private readonly Property<float> _privateUpgradeBlueprintProgressProperty = new Property<float>();
	public Property<float> UpgradeBlueprintProgressProperty { get { return _privateUpgradeBlueprintProgressProperty; } }
	public float UpgradeBlueprintProgress {
		get {
			return UpgradeBlueprintProgressProperty.GetValue();
		}
		set {
			UpgradeBlueprintProgressProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privatePlaneLevelHintProperty = new Property<string>();
	public Property<string> PlaneLevelHintProperty { get { return _privatePlaneLevelHintProperty; } }
	public string PlaneLevelHint {
		get {
			return PlaneLevelHintProperty.GetValue();
		}
		set {
			PlaneLevelHintProperty.SetValue(value);
		}
	}
	private readonly Property<string> _privateUpgradeBlueprintProgressHintProperty = new Property<string>();
	public Property<string> UpgradeBlueprintProgressHintProperty { get { return _privateUpgradeBlueprintProgressHintProperty; } }
	public string UpgradeBlueprintProgressHint {
		get {
			return UpgradeBlueprintProgressHintProperty.GetValue();
		}
		set {
			UpgradeBlueprintProgressHintProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Plane counts for the C, B, A, S, S2 and X categories, one int Property each.
	/// </summary>
	private readonly Property<int> _privatePlaneCnt_CProperty = new Property<int>();
	public Property<int> PlaneCnt_CProperty { get { return _privatePlaneCnt_CProperty; } }
	public int PlaneCnt_C {
		get {
			return PlaneCnt_CProperty.GetValue();
		}
		set {
			PlaneCnt_CProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privatePlaneCnt_BProperty = new Property<int>();
	public Property<int> PlaneCnt_BProperty { get { return _privatePlaneCnt_BProperty; } }
	public int PlaneCnt_B {
		get {
			return PlaneCnt_BProperty.GetValue();
		}
		set {
			PlaneCnt_BProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privatePlaneCnt_AProperty = new Property<int>();
	public Property<int> PlaneCnt_AProperty { get { return _privatePlaneCnt_AProperty; } }
	public int PlaneCnt_A {
		get {
			return PlaneCnt_AProperty.GetValue();
		}
		set {
			PlaneCnt_AProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privatePlaneCnt_SProperty = new Property<int>();
	public Property<int> PlaneCnt_SProperty { get { return _privatePlaneCnt_SProperty; } }
	public int PlaneCnt_S {
		get {
			return PlaneCnt_SProperty.GetValue();
		}
		set {
			PlaneCnt_SProperty.SetValue(value);
		}
	}
	private readonly Property<int> _privatePlaneCnt_S2Property = new Property<int>();
	public Property<int> PlaneCnt_S2Property { get { return _privatePlaneCnt_S2Property; } }
	public int PlaneCnt_S2 {
		get {
			return PlaneCnt_S2Property.GetValue();
		}
		set {
			PlaneCnt_S2Property.SetValue(value);
		}
	}
	private readonly Property<int> _privatePlaneCnt_XProperty = new Property<int>();
	public Property<int> PlaneCnt_XProperty { get { return _privatePlaneCnt_XProperty; } }
	public int PlaneCnt_X {
		get {
			return PlaneCnt_XProperty.GetValue();
		}
		set {
			PlaneCnt_XProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Border flags exist only for the S, S2 and X categories; C, B and A have none.
	/// </summary>
	private readonly Property<bool> _privateIsAtBorder_SProperty = new Property<bool>();
	public Property<bool> IsAtBorder_SProperty { get { return _privateIsAtBorder_SProperty; } }
	public bool IsAtBorder_S {
		get {
			return IsAtBorder_SProperty.GetValue();
		}
		set {
			IsAtBorder_SProperty.SetValue(value);
		}
	}
	private readonly Property<bool> _privateIsAtBorder_S2Property = new Property<bool>();
	public Property<bool> IsAtBorder_S2Property { get { return _privateIsAtBorder_S2Property; } }
	public bool IsAtBorder_S2 {
		get {
			return IsAtBorder_S2Property.GetValue();
		}
		set {
			IsAtBorder_S2Property.SetValue(value);
		}
	}
	private readonly Property<bool> _privateIsAtBorder_XProperty = new Property<bool>();
	public Property<bool> IsAtBorder_XProperty { get { return _privateIsAtBorder_XProperty; } }
	public bool IsAtBorder_X {
		get {
			return IsAtBorder_XProperty.GetValue();
		}
		set {
			IsAtBorder_XProperty.SetValue(value);
		}
	}
	/// <summary>
	/// Screen positions used as anchors for the tap-tip dialogs. OnTapTipGold, OnTapTipDiamond,
	/// OnTapTipExp and OnTapTipMedal each read one of these, so each must be set before its tip is
	/// tapped.
	/// </summary>
	private readonly Property<UnityEngine.Vector3> _privatePopDialogPosGoldProperty = new Property<UnityEngine.Vector3>();
	public Property<UnityEngine.Vector3> PopDialogPosGoldProperty { get { return _privatePopDialogPosGoldProperty; } }
	public UnityEngine.Vector3 PopDialogPosGold {
		get {
			return PopDialogPosGoldProperty.GetValue();
		}
		set {
			PopDialogPosGoldProperty.SetValue(value);
		}
	}
	private readonly Property<UnityEngine.Vector3> _privatePopDialogPosDiamondProperty = new Property<UnityEngine.Vector3>();
	public Property<UnityEngine.Vector3> PopDialogPosDiamondProperty { get { return _privatePopDialogPosDiamondProperty; } }
	public UnityEngine.Vector3 PopDialogPosDiamond {
		get {
			return PopDialogPosDiamondProperty.GetValue();
		}
		set {
			PopDialogPosDiamondProperty.SetValue(value);
		}
	}
	private readonly Property<UnityEngine.Vector3> _privatePopDialogPosExpProperty = new Property<UnityEngine.Vector3>();
	public Property<UnityEngine.Vector3> PopDialogPosExpProperty { get { return _privatePopDialogPosExpProperty; } }
	public UnityEngine.Vector3 PopDialogPosExp {
		get {
			return PopDialogPosExpProperty.GetValue();
		}
		set {
			PopDialogPosExpProperty.SetValue(value);
		}
	}
	private readonly Property<UnityEngine.Vector3> _privatePopDialogPosMedalProperty = new Property<UnityEngine.Vector3>();
	public Property<UnityEngine.Vector3> PopDialogPosMedalProperty { get { return _privatePopDialogPosMedalProperty; } }
	public UnityEngine.Vector3 PopDialogPosMedal {
		get {
			return PopDialogPosMedalProperty.GetValue();
		}
		set {
			PopDialogPosMedalProperty.SetValue(value);
		}
	}
	#endregion

    #region Constructors and Destructors
    /// <summary>
    /// Nothing to set up here, since every Property and collection is created by its field
    /// initializer.
    /// </summary>
    public MainModel()
    {
    }
    #endregion

    /// <summary>
    /// Picks which tab of SettingPage to open. Pending messages win over the questionnaire hint,
    /// and the questionnaire hint wins over the plain settings tab. For example, an inbox badge of
    /// 0 with a new weapon on sale opens "News" even if QuestionnaireHint is also true.
    /// </summary>
    public void ShowSettingPage()
    {
        PageData pageData = new PageData();

        // The three message checks are joined with ||, so later managers are not queried once an
        // earlier one reports a message.
        bool hasMsg = (Singleton<InboxManager>.inst.InboxBadge > 0 || Singleton<MainUIHintMgr>.inst.HasNewWeaponOnSaleMsg || DataMgrSingleton<FestivalGiftDataMgr>.Inst.hasFestivalGiftToReceive);

        // The SubPage key takes exactly one of the three strings, so SettingPage always gets a tab
        // name.
        if (hasMsg)
        {
            pageData.Add("SubPage", "News");
        }
        else if (Singleton<MainUIHintMgr>.inst.QuestionnaireHint)
        {
            pageData.Add("SubPage", "More");
        }
        else
        {
            pageData.Add("SubPage", "Setting");
        }
           
        // SettingPage opens as a pop page, carrying the chosen tab in its PageData.
        MonoSingleton<PageController>.inst.ShowPopPage("SettingPage", pageData);
    }

    /// <summary>
    /// Opens the achievement pop page with no page data.
    /// </summary>
    public void ShowAchievementPage()
    {
        MonoSingleton<PageController>.inst.ShowPopPage("AchievementPage", null);
    }

    /// <summary>
    /// When the push pack manager says no pack can be bought, the click does nothing and shows no
    /// message.
    /// </summary>
    public void ClickIAPPack()
    {
        if (Singleton<PushPackManager>.inst.CanBuyPushPack())
            MonoSingleton<PageController>.inst.ShowPopPage("PushPackPurchasePage", null);
    }

    /// <summary>
    /// When the monthly manager reports nothing to receive or buy, the click does nothing.
    /// </summary>
    public void ClickMonthly()
    {
        if (Singleton<MonthlyManager>.inst.CanReceiveOrBuyMonthly())
            MonoSingleton<PageController>.inst.ShowPopPage("MonthlyPage", null);
    }

    /// <summary>
    /// Opens the blueprint screen through ShowBasePage rather than ShowPopPage, with no page data.
    /// </summary>
    public void ShowBlueprintPage()
    {
        MonoSingleton<PageController>.inst.ShowBasePage("BlueprintPage", null);
    }

    /// <summary>
    /// Cannon and missile share WeaponPage; SubPage 1 selects the cannon view.
    /// </summary>
    public void ShowCannonPage()
    {
        MonoSingleton<PageController>.inst.ShowBasePage("WeaponPage", PageData.Hash("SubPage", 1));
    }

    /// <summary>
    /// SubPage 2 selects the missile view on the same WeaponPage.
    /// </summary>
    public void ShowMissilePage()
    {
        MonoSingleton<PageController>.inst.ShowBasePage("WeaponPage", PageData.Hash("SubPage", 2));
    }
    
    /// <summary>
    /// When the lab is open, the new-lab flag in the local profile is cleared and the selected
    /// plane goes through TempData before EquipmentPage is shown. When the lab is locked, a lock
    /// popup shows the lab icon and localized text, with the required level from
    /// GameFuncMgr.LabLimit put into the "UnlockAtPlayerLevel" string.
    /// </summary>
    public void ShowLabPage()
    {
        if (GameFuncMgr.IsLabOpened())
        {
            // This runs before the page is shown, so the flag is already false whenever
            // EquipmentPage opens from here.
            MonoSingleton<LocalUserProfileManager>.inst.IsNewUnlockLab = false;
            MonoSingleton<TempData>.inst.Put("CurrentPlane", CurrentPlane);
            MonoSingleton<PageController>.inst.ShowBasePage("EquipmentPage", null);
        }
        else
        {
            GameFuncLockPage.Show("Bottom_Icon_Lab", 
                1f, 
                MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Lab"), 
                MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockAtPlayerLevel", GameFuncMgr.LabLimit),
                MonoBehaviourSingleton<LanguageManager>.inst.GetValue("IntroLabFunc"), 
                MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OK"), null, true);
        }
    }

    /// <summary>
    /// Despite the name, this opens the map screen through EnterMapUIPage.
    /// </summary>
    public void ShowGameModePage()
    {
        EnterMapUIPage();
    }

    /// <summary>
    /// The same lock-or-open pattern as ShowLabPage, checked in reverse order: a locked PvP shows
    /// the popup with GameFuncMgr.Pvp1Limit as the required level, otherwise ChoosePvpPage opens as
    /// a pop page.
    /// </summary>
    public void ShowChoosePvpPage()
    {
        if (!GameFuncMgr.IsPvp1Opened())
        {
            GameFuncLockPage.Show("Bottom_Icon_Fight", 
                1f, 
                MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PVP"), 
                MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockAtPlayerLevel", GameFuncMgr.Pvp1Limit),
                MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Intro1v1Func"), 
                MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OK"), null, true);
        }
        else
            MonoSingleton<PageController>.inst.ShowPopPage("ChoosePvpPage", null);
    }

    /// <summary>
    /// Opens GameModePage as a base page with no page data.
    /// </summary>
    private void EnterGameModePage()
    {
        MonoSingleton<PageController>.inst.ShowBasePage("GameModePage", null);
    }

    /// <summary>
    /// Broadcasts "EnterMapUIPage" with true to any Messenger&lt;bool&gt; listeners, then shows
    /// MapUIPage as a base page, then lowers the menu music.
    /// </summary>
    private void EnterMapUIPage()
    {
        Messenger<bool>.Broadcast("EnterMapUIPage", true);
        MonoSingleton<PageController>.inst.ShowBasePage("MapUIPage", null);

        // 进入关卡减少背景音量
        MonoSingleton<BGMController>.inst.DecreaseMainMenuVolume();
    }

    /// <summary>
    /// Hands the selected plane to TechPage through TempData rather than PageData, then opens
    /// TechPage as a base page.
    /// </summary>
    public void ShowUpgradePage()
    {
        MonoSingleton<TempData>.inst.Put("CurrentPlane", CurrentPlane);
        MonoSingleton<PageController>.inst.ShowBasePage("TechPage", null);
    }

    /// <summary>
    /// Opens the purchase pop page with the selected plane as "planeCode", then refreshes
    /// NewUnlockPlane from SGData.
    /// </summary>
    public void ShowBuyPlanePage()
    {
        MonoSingleton<PageController>.inst.ShowPopPage("PlanePurchasePage", PageData.Hash("planeCode", CurrentPlane));
        RefreshNewUnlockPlaneFlag();
    }

    /// <summary>
    /// Opens the same purchase page as ShowBuyPlanePage but does not refresh NewUnlockPlane.
    /// </summary>
    public void ShowBuyEarlyPage()
    {
        MonoSingleton<PageController>.inst.ShowPopPage("PlanePurchasePage", PageData.Hash("planeCode", CurrentPlane));
    }

    /// <summary>
    /// Shows a simple dialog, with keys for the title, message and button.
    /// </summary>
    public void ShowUnlockTip()
    {
        DialogPage.Show("PlaneUnlocked", "UnlockTipMsg", "Ok");
    }

    /// <summary>
    /// Builds the unlock-condition text for the selected plane. Each supported unlock type maps to
    /// its own "UnlockCond_" localization key, and UnlockArg is passed as the format argument. For
    /// example, type medalA with UnlockArg 5 calls GetValue("UnlockCond_medalA", 5).
    /// </summary>
    public void ShowPlaneLockedPage()
    {
        PlaneEtcInfo planeInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(CurrentPlane);
        // Starts as an empty string, so an unlock type with no case still shows the dialog with an
        // empty message.
        string msg = string.Empty;
        switch (planeInfo.UnlockType)
        {
            case PlaneUnlockType.level:
                msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockCond_level", planeInfo.UnlockArg);
                break;
            case PlaneUnlockType.achi:
                msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockCond_achi", planeInfo.UnlockArg);
                break;
            case PlaneUnlockType.boss:
                msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockCond_boss", planeInfo.UnlockArg);
                break;
            case PlaneUnlockType.medal:
                msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockCond_medal", planeInfo.UnlockArg);
                break;
            case PlaneUnlockType.medalA:
                msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockCond_medalA", planeInfo.UnlockArg);
                break;
            case PlaneUnlockType.medalB:
                msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockCond_medalB", planeInfo.UnlockArg);
                break;
            case PlaneUnlockType.medalC:
                msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockCond_medalC", planeInfo.UnlockArg);
                break;
            case PlaneUnlockType.medalS:
                msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockCond_medalS", planeInfo.UnlockArg);
                break;
            default:
                //unsupport type    
                break;
        }
        // Unlike ShowUnlockTip, the message passed here is already localized text, not a key.
        DialogPage.Show("PlaneLockedTitle", msg, "Ok");
    }

    /// <summary>
    /// Writes a debug log line, then opens UpgradePlanePage with the selected plane as "planeCode".
    /// </summary>
    public void ShowUpgradePlanePage()
    {
        MyDebug.Debug.Log("ShowUpgradePlanePage");
        MonoSingleton<PageController>.inst.ShowPopPage("UpgradePlanePage", PageData.Hash("planeCode", CurrentPlane));
    }

    /// <summary>
    /// Hands the camera tap to the CameraCloseUp singleton.
    /// </summary>
    public void ClickCamera()
    {
        MonoSingleton<CameraCloseUp>.inst.Action();
    }

    /// <summary>
    /// Reads "newPlaneFlag" through SGData.Pop and defaults to false. The `is bool` test also
    /// rejects null, so a missing entry or a value of any other type, such as the string "true",
    /// leaves NewUnlockPlane false.
    /// </summary>
    public void RefreshNewUnlockPlaneFlag()
    {
        bool newPlane = false;
        object theFlag = SGData.Pop("newPlaneFlag");
        if (theFlag != null && theFlag is bool)
        {
            newPlane = (bool)theFlag;
        }
        NewUnlockPlane = newPlane;
    }

	/// <summary>
	/// Each tap-tip method follows the same steps: localize a title and a message, open a Layout3
	/// dialog below the matching PopDialogPos anchor, and let a tap on the dialog close it. This
	/// one uses the "Gold" and "TapTipGold" keys.
	/// </summary>
	public void OnTapTipGold()
	{
		string title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Gold");
		string msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TapTipGold");
		GeneralMsgDialog dialog = GeneralMsgDialog.ShowDialogWithLayout(PopDialogPosGold, title, msg, 
			PopMsgDialogDirection.Bottom, GeneralMsgDialog.GeneralMsgDialogLayout.Layout3);
		dialog.SetHideWhenTapSelf(true);
	}

	/// <summary>
	/// Diamond tip, anchored at PopDialogPosDiamond.
	/// </summary>
	public void OnTapTipDiamond()
	{
		string title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Diamond");
		string msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TapTipDiamond");
		GeneralMsgDialog dialog = GeneralMsgDialog.ShowDialogWithLayout(PopDialogPosDiamond, title, msg, 
			PopMsgDialogDirection.Bottom, GeneralMsgDialog.GeneralMsgDialogLayout.Layout3);
		dialog.SetHideWhenTapSelf(true);
	}

	/// <summary>
	/// Medal tip, anchored at PopDialogPosMedal.
	/// </summary>
	public void OnTapTipMedal()
	{
		string title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Medal");
		string msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TapTipMedal");
		GeneralMsgDialog dialog = GeneralMsgDialog.ShowDialogWithLayout(PopDialogPosMedal, title, msg, 
			PopMsgDialogDirection.Bottom, GeneralMsgDialog.GeneralMsgDialogLayout.Layout3);
		dialog.SetHideWhenTapSelf(true);
	}

	/// <summary>
	/// The experience tip takes its title from the "Level" key rather than one named after
	/// experience.
	/// </summary>
	public void OnTapTipExp()
	{
		string title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Level");
		string msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TapTipExp");
		GeneralMsgDialog dialog = GeneralMsgDialog.ShowDialogWithLayout(PopDialogPosExp, title, msg, 
			PopMsgDialogDirection.Bottom, GeneralMsgDialog.GeneralMsgDialogLayout.Layout3);
		dialog.SetHideWhenTapSelf(true);
	}
   
}
