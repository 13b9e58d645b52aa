/*
 * Login either hands everything to LoginAnnouncementManager or starts ImportData. ImportData sets
 * server time, season and announcements, applies profile fields and records through UpdateProfile,
 * logs into voice chat and may request team info. Over the next two frames it loads local data and
 * then the Level2_3D scene. UpdateProfile also serves later partial updates: it writes matching
 * UserProfile fields, runs the loader of each record key present, and broadcasts
 * UserProfileUpdate. The other methods forward single responses to managers or raise Messenger
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 服务器回应: JsonRPC 按方法名调用这里的方法. 登录时导入玩家的档案(userprofile 表)与各记录, 之后按回应更新
/// </summary>
public partial class RPCModelServer : MonoSingleton<RPCModelServer>
{
	// userprofile 表中的记录字段(JSON 文本) -> 读取它的记录管理器; 按依赖的先后
	static readonly Dictionary<string, Action<string>> records = new Dictionary<string, Action<string>>
	{
		{ "OwnerPlanes", s => Singleton<PlaneRecordMgr>.inst.LoadOwnerPlanesRecord(s) },
		{ "HirePlanes", s => Singleton<PlaneRecordMgr>.inst.LoadHirePlanesRecord(s) },
		{ "PlaneLevel", s => Singleton<PlaneLevelRecordMgr>.inst.LoadPlaneLevel(s) },
		{ "Blueprint", s => Singleton<BlueprintRecordMgr>.inst.LoadRecord(s) },
		{ "BlueprintBonusPkg", s => Singleton<BlueprintBonusPkgRecordMgr>.inst.LoadRecord(s) },
		{ "Technology", s => TechRecordMgr.Inst.LoadTechnologyRecord(s) },
		{ "Weapon", WeaponRecordHelper.LoadWeapon },
		{ "ActiveEquipments", s => EquipRecordMgr.Inst.LoadActiveEquipmentsRecord(s) },
		{ "SpareSlot", s => EquipRecordMgr.Inst.LoadSpareSlotRecord(s) },
		{ "Timing", s => Singleton<TimingMgr>.inst.LoadRecord(s) },
		{ "Parts", s => PartsRecordMgr.Inst.LoadParts(s) },
		{ "RawMat", s => RawMatRecordMgr.Inst.LoadRecord(s) },
		{ "BattleRecord", s => Singleton<BattleRecordMgr>.inst.LoadRecord(s) },
		{ "MedalRecord", s => Singleton<MedalRecordMgr>.inst.LoadRecord(s) },
		{ "TeamEtc", s => Singleton<TeamPvpBonusRecordMgr>.inst.LoadTeamEtcFieldInUserprofileTable(s) },
		{ "Achievement", s => Singleton<AchievementManager>.inst.LoadRecord(s) },
		{ "Tutorial", s => TutorialMgr.Inst.LoadRecordData(s) },
		{ "UserAliasRecord", s => Singleton<UserAliasRecordMgr>.inst.LoadRecord(s) },
		{ "CareerTask", s => Singleton<CareerProfileMgr>.inst.LoadCareerTask(s) },
		{ "Chapter", s => Singleton<CareerProfileMgr>.inst.LoadChapter(s) },
		{ "NavalBattle", s => NavalBattleRecordMgr.Inst.LoadRecord(s) },
		{ "ActivityMode", s => Singleton<ActivityModeRecordMgr>.inst.LoadRecord(s) },
		{ "MapBuilding", s => MapBuildingRecordMgr.Inst.LoadRecord(s) },
		{ "DailyBonus", s => BonusRecordMgr.Inst.LoadDailyRecordData(s) },
		{ "LoginBonus", s => { LoginBonusRecordMgr.Inst.LoadRecord(s); LoginBonusRecordMgr.Inst.TryGenerateLoginBonus(); } },
		{ "FestivalGift", s => Singleton<FestivalGiftRecordMgr>.inst.LoadRecord(s) },
		{ "Monthly", s => Singleton<MonthlyManager>.inst.Init(s) },
		{ "Premium", s => PremiumRecordMgr.Inst.LoadPremiumRecord(s) },
		{ "PushPlane", s => Singleton<PushPlaneManager>.inst.ParsePushPlaneData(s) },
		{ "PushPackOffer", s => Singleton<PushPackManager>.inst.Init(MiniJSON.Json.Deserialize(s)) },
		{ "PushPack", s => Singleton<PushPackManager>.inst.LoadRecord(s) },
		{ "PvpBonusPkg", s => Singleton<PvpBonusPkgRecordMgr>.inst.LoadRecord(s) },
		{ "RndBonusPkg", s => Singleton<RndBonusPkgRecordMgr>.inst.LoadRecord(s) },
		{ "SupplyBox", s => SupplyBoxRecMgr.Inst.ParseSupplyBoxRecData(s) },
		{ "Market", s => Singleton<MarketRecordMgr>.inst.ParseRecMarketItem(s) },
		{ "Inbox", s => Singleton<InboxManager>.inst.UpdateInbox(MiniJSON.Json.Deserialize(s), MonoBehaviourSingleton<TimeManager>.inst.ServerTime) },
		{ "MarketID", s => Singleton<MarketRecordMgr>.inst.MarketCurID = Convert.ToDouble(s) },
		{ "InboxReward", s => Singleton<InboxManager>.inst.LoadReceivedInboxRewardReocrd(s) },
		{ "CommonTask", ProfileMgr.CommonTaskProfile.LoadRecord },
		{ "ScoreChest", ProfileMgr.ScoreChestProfile.LoadRecord },
		{ "FreeChest", ProfileMgr.FreeChestProfile.LoadRecord },
	};

	void Awake()
	{
		// Kept across scene loads, so this receiver outlives the scene change that ImportData ends
		// with.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// 登录: 有登录公告时先显示, 关掉后再导入
	/// </summary>
	public void Login(object ps)
	{
		Dictionary<string, object> data = (Dictionary<string, object>)ps;
		if (data.ContainsKey("LoginAnnouncement"))
		{
			// In this branch nothing is imported here: the whole data dictionary goes to
			// LoginAnnouncementManager.
			Singleton<LoginAnnouncementManager>.inst.Init(data);
		}
		else
		{
			StartCoroutine(ImportData(data));
		}
	}

	public IEnumerator ImportData(Dictionary<string, object> data)
	{
		// srvTm and Season are required. A missing key throws KeyNotFoundException before anything
		// else is imported.
		MonoBehaviourSingleton<TimeManager>.inst.ServerTime = Convert.ToDouble(data["srvTm"]);
		Singleton<SeasonRecordMgr>.inst.LoadRecord(data["Season"]);
		object announcement;
		// Announcement is optional; when it is absent, InitAnnouncement receives null.
		data.TryGetValue("Announcement", out announcement);
		Singleton<AnnouncementManager>.inst.InitAnnouncement(announcement);
		// Each record key missing from the login data is added with a null value, so UpdateProfile
		// calls every record loader once at login, the missing ones with null.
		foreach (string key in records.Keys)
		{
			if (!data.ContainsKey(key))
			{
				data[key] = null;
			}
		}
		// Runs before UpdateProfile, whose Inbox entry also calls InboxManager.
		Singleton<InboxManager>.inst.LoadLocalInbox();
		UpdateProfile(data);
		// Marks TeamManager to persist, so it survives the Level2_3D load at the end of this
		// coroutine.
		DontDestroyOnLoad(MonoSingleton<TeamManager>.inst);
		MonoSingleton<AVChatManager>.inst.Login();
		// Team info is requested only when the login data has TeamId and the value UpdateProfile
		// just wrote into UserProfile.TeamId is non-zero.
		if (data.ContainsKey("TeamId") && UserProfile.inst.TeamId != 0)
		{
			MonoSingleton<Client>.inst.RequestWithoutMask("GetTeamInfo_Region", UserProfile.inst.TeamId, (int)UserProfile.inst.region);
		}
		// Yields one frame. The local data loads run on the next frame, and the scene load one
		// frame after that.
		yield return null;
		MonoSingleton<LocalUserProfileManager>.inst.ImportLocalUserData();
		NavalBattleRewardTimeMgr.Inst.LoadRewardResetTime();
		NavalBattlePlaneRecordMgr.Inst.LoadNavalBattleChoosePlane();
		yield return null;
		CYBEVIO.Utils.LoadLevel("Level2_3D");
	}

	/// <summary>
	/// 档案字段写入 UserProfile, 记录字段交给各记录管理器
	/// </summary>
	public void UpdateProfile(object ps)
	{
		Dictionary<string, object> data = (Dictionary<string, object>)ps;
		// GetFields returns all public fields. Each one whose name is a key is overwritten with
		// the value converted by ReadType to that field's type; keys that match no field are left
		// to the records loop.
		foreach (FieldInfo field in typeof(UserProfile).GetFields())
		{
			if (data.ContainsKey(field.Name))
			{
				field.SetValue(UserProfile.inst, CYBEVIO.Utils.ReadType(data[field.Name], field.FieldType));
			}
		}
		// Any value that is not a string, including the nulls ImportData adds, reaches its loader
		// as null through the as cast.
		foreach (KeyValuePair<string, Action<string>> record in records)
		{
			if (data.ContainsKey(record.Key))
			{
				record.Value(data[record.Key] as string);
			}
		}
		// Broadcast after every field and record has been applied.
		Messenger.Broadcast("UserProfileUpdate");
	}

	public void CreateEquipmentSuccess(object ps)
	{
		EquipRecordMgr.Inst.OnCreateEquipmentSuccess(ps);
	}

	public void ProcessError(List<object> error)
	{
		// Listeners are notified first, then the first element of the error list goes to the error
		// dialog. An empty list throws.
		Messenger.Broadcast("DefinedResponseError");
		JsonRPC.DiaplayErrorDialog(error[0].ToString());
	}

	public void VerificationSuccess(object ps)
	{
		Dictionary<string, object> data = (Dictionary<string, object>)ps;
		// receiptId, productId and test are all required, and test must be a boxed bool or the
		// cast throws.
		Singleton<IAPManager>.inst.VerificationSuccess(data["receiptId"].ToString(), data["productId"].ToString(), (bool)data["test"]);
	}

	public void VerificationFailed(object ps)
	{
		Singleton<IAPManager>.inst.VerificationFailed(ps.ToString());
	}

	public void UpdatePlayerInfo(object ps)
	{
		Singleton<PlayerProfilePool>.inst.UpdatePlayerInfo(ps);
	}

	public void UpdateLeaderboard(object ps)
	{
		Singleton<LeaderboardManager>.inst.UpdateLeaderboard((Dictionary<string, object>)ps);
	}

	public void UpdateLeaderboardFriend(object ps)
	{
		Singleton<LeaderboardManager>.inst.UpdateLeaderboardFriend((Dictionary<string, object>)ps);
	}

	public void ReceiveGiftSuccess(object ps)
	{
		// The payload's text becomes the GiftType entry of the page data.
		MonoSingleton<PageController>.inst.ShowPopPage("ReceiveGiftAwardPage", PageData.Hash("GiftType", ps.ToString()));
	}

	public void UpdateToken(object ps)
	{
		MonoSingleton<LocalUserProfileManager>.inst.Token = ps.ToString();
	}

	public void ReportSuccess(object ps)
	{
		MonoSingleton<ReportManager>.inst.ReportSuccess(ps);
	}

	/// <summary>
	/// 地图刷新开出了新 Boss: 进地图时播它的剧情
	/// </summary>
	public void OpenNewBoss(object ps)
	{
		MapBuildingRecordMgr.Inst.NewOpenedBoss = ps.ToString();
	}

	/// <summary>
	/// 新的安全码及其失效时间(服务器时间)
	/// </summary>
	public void UpdateSecurityCode(object ps)
	{
		List<object> code = (List<object>)ps;
		Messenger<string, double>.Broadcast("UpdateSecurityCode", code[0].ToString(), Convert.ToDouble(code[1]));
	}

	/// <summary>
	/// 登录的社交账号属于另一个玩家: 问玩家是否切换到那个账号
	/// </summary>
	public void OfferSwitchAccount(object ps)
	{
		// Cancel does nothing; only Ok switches, using the payload text.
		DialogPage.Show("SwitchAccount", "SwitchAccountMsg", "Cancel", null, "Ok", () => CYBEVIO.Utils.SwitchAccount(ps.ToString()));
	}

	/// <summary>
	/// 安全码连接成功: 本设备换成旧设备的账号
	/// </summary>
	public void SwitchAccount(object ps)
	{
		CYBEVIO.Utils.SwitchAccount(ps.ToString());
	}

	/// <summary>
	/// 服务器通知的事件
	/// </summary>
	public void Broadcast(object ps)
	{
		// The payload text itself is the Messenger event name, so the server can raise any
		// no-argument event that has client listeners.
		Messenger.Broadcast(ps.ToString());
	}

	public override void Release()
	{
	}
}
