/*
 * Keeps per-user local settings and UI flags in PlayerPrefs, with every key passed through MakeKey
 * so it is prefixed by the current user id. ImportLocalUserData loads the new-unlock plane list,
 * the cached settings flags and other local records, then works out the hint flags and runs the
 * day and week rollover checks. It needs UserProfile's id to be set first, or the keys fall back
 * to bare names. Cached-flag setters update the field and PlayerPrefs together, while the other
 * properties go straight to PlayerPrefs. Save runs on pause and on quit.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalUserProfileManager : MonoSingleton<LocalUserProfileManager> {

	/// <summary>
	/// Plane codes still marked as newly unlocked, mirrored to the "NewUnlockPlane" key as a JSON
	/// array.
	/// </summary>
	List<string> newUnlockPlane;
	/// <summary>
	/// These fields cache prefs values read by ImportLocalUserData; until it runs they hold false.
	/// </summary>
	bool isControlPad;
	bool isRevertY;
	bool isOpenDFM;
	bool isInLeague;
	bool isEnterLeague;
	bool isSeasonReset;
	bool isIAPPackHintShown;
	bool isMonthlyHintShown;

	public LocalUserProfileManager() {
		this.newUnlockPlane = new List<string>();
	}

	void Awake() {
		// Keeps the manager alive across scene loads, so the cached flags and the save-on-quit
		// hook persist.
		DontDestroyOnLoad(this.gameObject);
	}
		
	void OnApplicationPause(bool pause) {
		// Saves only when the app goes to the background, not when it resumes.
		if (pause) {
			this.Save();
		}
	}
		
	void OnApplicationQuit() 
	{
		this.Save();
	}

	public void ImportLocalUserData() 
	{
		this.LoadNewUnlockPlane();
		WeaponRecordHelper.LoadLocalActiveWeapon();
		Singleton<LocalCareerProfileMgr>.inst.ReadProfile();

		MonoSingleton<ReportManager>.inst.LoadLocalBlockList();

		this.isControlPad = this.GetBool("IsControlPad", false);
		this.isRevertY = this.GetBool("IsRevertY", false);
		this.isOpenDFM = this.GetBool("OpenDFM", false);
		this.isEnterLeague = GetBool("IsEnterLeague", false);
		this.isInLeague = GetBool("IsInLeague", false);
		this.isSeasonReset = GetBool("IsSeasonReset", false);

		// The stored stamp is a calendar day, so the hint shows again on the first import of each
		// new local day.
		var now = System.DateTime.Now;
		var monthlyHint = now.ToString("yyyy-MM-dd");
		string lastHint = GetString("MonthlyHint", string.Empty);

		this.RefreshIAPPackHint();
		if (lastHint != monthlyHint) {
			this.isMonthlyHintShown = true;
		} else {
			this.isMonthlyHintShown = false;
		}

		// Runs last, after the flags are loaded, because the weekly reset writes flags through the
		// property setters.
		this.CheckIfEnterNewDate();
	}

	public void RefreshIAPPackHint()
	{
		// A missing or unparsable stamp falls back to the Unix epoch, so the elapsed time is huge
		// and the hint shows.
		var lastIapPackHint = TimeManager.UNIX_START;
		if (!System.DateTime.TryParse(GetString("LastIAPPackHint", string.Empty), out lastIapPackHint))
		{
			lastIapPackHint = TimeManager.UNIX_START;
		}

		var elapsedTime = System.DateTime.Now - lastIapPackHint;
		var sec = elapsedTime.TotalSeconds;
		// 7200 seconds. For example, a stamp 1 hour old gives 3600, which is below the threshold,
		// so the hint stays off; a stamp 3 hours old gives 10800, so it shows.
		var hintTimeThreshold = 2 * 60 * 60;
		if (sec > hintTimeThreshold) 
		{
			this.isIAPPackHintShown = true;
		}
		else
		{
			this.isIAPPackHintShown = false;
		}
	}

	public string CurrentPlane {
		get {
			return GetString("CurrentPlane", "C01");
		}

		set {
			this.SetString("CurrentPlane", value);
		}
	}

	public string GetCurrentPlane(PlaneCategory category) {
		// S2 and S share one stored key, so both categories read the same current plane.
		return this.GetString("CurrentPlane_" + (category == PlaneCategory.S2 ? PlaneCategory.S : category), string.Empty);
	}

	public void SetCurrentPlane(PlaneCategory category, string value) {
		if(category == PlaneCategory.S2) {
			category = PlaneCategory.S;
		}

		this.SetString("CurrentPlane_" + category, value);
	}

	public string GetCurrentWeapon(string key, string defaultWeapon) {
		return this.GetString(key, defaultWeapon);
	}

	public void SetCurrentWeapon(string key, string weapon) {
		this.SetString(key, weapon);
	}

	public bool GeneralMedalOpen {
		get {
			// Uses the non-writing read, so checking this flag never creates its key.
			return GetBoolNotSet("GeneralMedalOpen", false);
		}

		set {
			this.SetBool("GeneralMedalOpen", value);
		}
	}

	public string CareerNewChapter {
		get {
			return GetString("CareerNewChapter", string.Empty);
		}

		set {
			this.SetString("CareerNewChapter", value);
		}
	}

	public string CareerNewLevel {
		get {
			return GetString("CareerNewLevel", string.Empty);
		}

		set {
			this.SetString("CareerNewLevel", value);
		}
	}

	public bool IsControlPad {
		get {
			return this.isControlPad;
		}

		set {
			this.isControlPad = value;
			SetBool("IsControlPad", this.isControlPad);
		}
	}

	public bool IsRevertY {
		get {
			return this.isRevertY;
		}

		set {
			this.isRevertY = value;
			SetBool("IsRevertY", this.isRevertY);
		}
	}

	public bool IsOpenDFM {
		get {
			return this.isOpenDFM;
		}

		set {
			this.isOpenDFM = value;
			SetBool("OpenDFM", this.isOpenDFM);
		}
	}

	public string Token {
		get {
			return this.GetString("Token", string.Empty);
		}

		set {
			this.SetString("Token", value);
		}
	}

	public bool IsInLeague {
		get {
			return this.isInLeague;
		}

		set {
			this.isInLeague = value;
			SetBool("IsInLeague", this.isInLeague);
		}
	}

	public bool IsEnterLeague {
		get {
			return this.isEnterLeague;
		}
		set {
			this.isEnterLeague = value;
			SetBool("IsEnterLeague", this.isEnterLeague);
		}
	}

	public bool IsSeasonReset {
		get {
			return this.isSeasonReset;
		}
		set {
			this.isSeasonReset = value;
			SetBool("IsSeasonReset", this.isSeasonReset);
		}
	}

	public bool IsIAPPackHintShown 
	{
		get 
		{
			return this.isIAPPackHintShown;
		}

		set 
		{
			this.isIAPPackHintShown = value;
			// Clearing the flag stamps the current time, and RefreshIAPPackHint parses that stamp
			// to hold the hint back for two hours.
			if (!this.isIAPPackHintShown) 
			{
				this.SetString("LastIAPPackHint", System.DateTime.Now.ToString());
			}
		}
	}

	public bool IsMonthlyHintShown 
	{
		get 
		{
			return this.isMonthlyHintShown;
		}

		set 
		{
			// Stores today's date, so ImportLocalUserData leaves the hint off for the rest of that
			// day.
			this.isMonthlyHintShown = false;
			var now = System.DateTime.Now;
			var monthlyHint = now.ToString("yyyy-MM-dd");
			this.SetString("MonthlyHint", monthlyHint);
		}
	}

	public bool FBConnected {
		get {
			return GetBool("FBConnected", false);
		}

		set {
			this.SetBool("FBConnected", value);
		}
	}
	public bool IsChecked1v1 {
		get {
			return GetBool("IsChecked1v1", false);
		}

		set {
			this.SetBool("IsChecked1v1", value);
		}
	}
	public bool IsChecked2v2 {
		get {
			return GetBool("IsChecked2v2", false);
		}

		set {
			this.SetBool("IsChecked2v2", value);
		}
	}

	public bool IsCheckedTeamChatPage {
		get {
			return GetBool("IsCheckedTeamChatPage", false);
		}

		set {
			this.SetBool("IsCheckedTeamChatPage", value);
		}
	}

	public bool CheckedWeaponOnSaleMsg {
		get {
			return GetBool("CheckedWeaponOnSaleMsg", false);
		}

		set {
			this.SetBool("CheckedWeaponOnSaleMsg", value);
		}
	}

	public bool CheckedTeamChatPageThisWeek {
		get {
			return GetBool("CheckedTeamChatPageThisWeek", false);
		}

		set {
			this.SetBool("CheckedTeamChatPageThisWeek", value);
		}
	}

	public bool CheckedPremiumPage {
		get {
			return GetBool("CheckedPremiumPage", false);
		}

		set {
			this.SetBool("CheckedPremiumPage", value);
		}
	}

	void LoadNewUnlockPlane() {
		this.newUnlockPlane.Clear();

		string data = GetString("NewUnlockPlane", "[]");

		List<object> planelist = null;

		try {
			// A malformed string or a non-array value is swallowed here, which leaves the list
			// empty.
			planelist = (List<object>)MiniJSON.Json.Deserialize(data);
		} catch { }

		if(planelist != null) {
			foreach(object aircraftCode in planelist) {
				// Each element is converted with ToString, so numeric entries become their text
				// form.
				this.newUnlockPlane.Add(aircraftCode.ToString());
			}
		}
	}

	public bool IsNewUnlockPlane(string planeCode) {
		return this.newUnlockPlane.Contains(planeCode);
	}

	public bool IsNewUnlockLab {
		get {
			return GetBool("IsNewUnlockLab", false);
		}
			
		set {
			this.SetBool("IsNewUnlockLab", value);
		}
	}

	public void ShowPlane(string planeCode) {
		// Writes back only when the code was present, which avoids a prefs write for planes
		// already seen.
		if(newUnlockPlane.Contains(planeCode)) {
			newUnlockPlane.Remove(planeCode);
			SetString("NewUnlockPlane", MiniJSON.Json.Serialize(newUnlockPlane));
		}
	}

	public void AddNewUnlockPlane(string planeCode) {
		AddNewUnlockPlane(new List<string>() { planeCode });
	}

	public void AddNewUnlockPlane(List<string> newPlaneList) {
		bool changed = false;
		// Duplicates, whether already stored or repeated in the input, are skipped, and prefs are
		// written once at the end only if something was added.
		if(newPlaneList.Count > 0) {
			foreach(string planeCode in newPlaneList) {
				if(!this.newUnlockPlane.Contains(planeCode)) {
					this.newUnlockPlane.Add(planeCode);

					changed = true;
				}
			}
		}

		if(changed) {
			SetString("NewUnlockPlane", MiniJSON.Json.Serialize(this.newUnlockPlane));
		}
	}

	public int GetInt(string key, int defaultValue) {
		key = MakeKey(key);
		// Unlike the NotSet variants, a missing key gets the default written back, so later HasKey
		// calls report it as present.
		if(PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetInt(key, defaultValue);
		} else {
			PlayerPrefs.SetInt(key, defaultValue);
			return defaultValue;
		}
	}

	public string GetString(string key, string defaultValue) {
		key = MakeKey(key);
		if(PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetString(key, defaultValue);
		} else {
			PlayerPrefs.SetString(key, defaultValue);
			return defaultValue;
		}
	}

	public string GetStringNotSet(string key, string defaultValue)
	{
		key = MakeKey(key);
		if (PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}
		else
		{
			return defaultValue;
		}
	}

	public void SetString(string key, string value) {
		key = MakeKey(key);
		PlayerPrefs.SetString(key, value);
	}

	public float GetFloat(string key, float defaultValue) {
		key = MakeKey(key);
		if(PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetFloat(key, defaultValue);
		} else {
			PlayerPrefs.SetFloat(key, defaultValue);
			return defaultValue;
		}
	}

	public void SetFloat(string key, float value) {
		key = MakeKey(key);
		PlayerPrefs.SetFloat(key, value);
	}

	public bool GetBool(string key, bool defaultValue) {
		key = MakeKey(key);
		if(PlayerPrefs.HasKey(key)) {
			// Any stored nonzero int reads as true and only 0 reads as false.
			return (PlayerPrefs.GetInt(key, 1) == 0) ? false : true;
		} else {
			PlayerPrefs.SetInt(key, defaultValue ? 1 : 0);
			return defaultValue;
		}
	}

	public bool GetBoolNotSet(string key, bool defaultValue)
	{
		key = MakeKey(key);
		if (PlayerPrefs.HasKey(key))
		{
			return (PlayerPrefs.GetInt(key, 1) == 0) ? false : true;
		} else {
			return defaultValue;
		}
	}

	public void SetBool(string key, bool value) {
		key = MakeKey(key);
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public void SetInt(string key, int value) {
		key = MakeKey(key);
		PlayerPrefs.SetInt(key, value);
	}

	public bool HasKey(string key) {
		key = MakeKey(key);
		return PlayerPrefs.HasKey(key);
	}

	public void DeleteKey(string key) {
		key = MakeKey(key);
		PlayerPrefs.DeleteKey(key);
	}

	private string MakeKey(string key) {
		// For example, id 42 and key "Token" give "42_Token". Id 0 logs an error and uses the bare
		// key, which is shared by all users.
		if(UserProfile.inst.id != 0) {
			return UserProfile.inst.id + "_" + key;
		} else {
			MyDebug.Debug.LogError("Id is not set");
			return key;
		}
	}

	public void Save() {
		// The career profile is saved only once a user id exists, but PlayerPrefs is flushed in
		// both cases.
		if(UserProfile.inst.id != 0) {
			Singleton<LocalCareerProfileMgr>.inst.SaveProfile();
		}

		PlayerPrefs.Save();
	}

	void CheckIfEnterNewDate()
	{
		// Uses TimeManager's ZoomNow rather than the device clock used elsewhere in this class.
		var now = MonoBehaviourSingleton<TimeManager>.inst.ZoomNow;

		// On a first run GetString writes an empty default, which never equals a date, so both
		// resets fire once.
		string lastDay = GetString("lastDay", string.Empty);
		string today = now.ToString("yyyy-MM-dd");

		if (lastDay != today) 
		{
			this.SetString("lastDay", today);
			this.ResetAfterNewDay();
		}

		// The week is keyed by its first day's date, so the weekly reset fires once when that date
		// changes.
		var firstDayOfThisWeek = TimeManager.GetWeekFirstDay(now);
		string lastWeekFirstDay = GetString("lastWeekFirstDay", string.Empty);
		string firstDayOfWeek = firstDayOfThisWeek.ToString("yyyy-MM-dd");

		if (lastWeekFirstDay != firstDayOfWeek) 
		{
			this.SetString("lastWeekFirstDay", firstDayOfWeek);
			this.ResetAfterNewWeek();
		}
	}

	void ResetAfterNewWeek()
	{
		// Goes through the property setters, so the cleared flags are persisted at once.
		this.CheckedWeaponOnSaleMsg = false;
		this.CheckedTeamChatPageThisWeek = false;
	}

	void ResetAfterNewDay()
	{
	}

	public override void Release() {
	}
}
