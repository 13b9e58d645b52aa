/*
 * Drives the versus lobby page that shows the local player's loadout and the slots of the other
 * players before a Photon match starts. Awake builds the bound model with one 1v1 slot and three
 * 2v2 slots and scales the layout to fit the screen. OnEnable picks a matchmaking strategy, fills
 * the model and subscribes to network messages until OnDisable. PlayerInfoUpdate rebinds the slots
 * whenever room data changes. Update rewrites buttons, labels and room title every frame from room
 * status and starts a countdown once matching begins.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Debug = MyDebug.Debug;

public class VersusPageLogic : BasePage
{
	private VersusModel versusModel;

	public Transform scal;

	public Transform topBar;

	public Transform bottomBar;

	private bool rematch;

	private bool counting;

	private void Awake()
	{
		versusModel = new VersusModel();
		View.SetContext(versusModel);
		// Slot counts are fixed here: Table holds the single opponent for 1v1, and Table2 holds
		// the teammate at index 0 and two enemies at 1 and 2. PlayerInfoUpdate and Update index
		// these positions directly.
		versusModel.Table.Add(new VersusItemModel());
		versusModel.Table2.Add(new VersusItemModel());
		versusModel.Table2.Add(new VersusItemModel());
		versusModel.Table2.Add(new VersusItemModel());
		PageEventComponent.Attach(base.gameObject);
		Bounds scalBounds = NGUIMath.CalculateAbsoluteWidgetBounds(scal);
		Bounds topBounds = NGUIMath.CalculateAbsoluteWidgetBounds(topBar);
		Bounds bottomBounds = NGUIMath.CalculateAbsoluteWidgetBounds(bottomBar);
		float pixelSizeAdjustment = MonoSingleton<UIRootManager>.inst.root.pixelSizeAdjustment;
		Debug.Log(pixelSizeAdjustment + " x:" + scalBounds.size.x + " y:" + scalBounds.size.y);
		Debug.Log("w:" + Screen.width + " y:" + Screen.height);
		// Widget bounds are divided by pixelSizeAdjustment so they can be compared with Screen
		// sizes in pixels.
		float width = scalBounds.size.x / pixelSizeAdjustment;
		float height = scalBounds.size.y / pixelSizeAdjustment;
		float barsHeight = (topBounds.size.y + bottomBounds.size.y) / pixelSizeAdjustment;
		float scaleX = 1f;
		float scaleY = 1f;
		if (width > Screen.width)
		{
			scaleX = Screen.width / width;
		}
		// Screen height left after the top and bottom bars, which the scaled content must fit
		// into.
		float availableHeight = Screen.height - barsHeight;
		if (height > availableHeight)
		{
			scaleY = availableHeight / height;
		}
		// Takes the smaller factor so the content fits on both axes and keeps its aspect ratio.
		// For example, width 1000 on an 800-pixel screen gives 0.8. Height 700 with 620 pixels
		// available gives about 0.886. The scale becomes 0.8. Each factor stays 1 unless its axis
		// overflows, so the content is only shrunk.
		float scale = ((!(scaleX < scaleY)) ? scaleY : scaleX);
		scal.localScale *= scale;
	}

	private void OnApplicationPause(bool isPause)
	{
		// Pausing the app drops the connection only while an online match is being searched for or
		// a rematch is pending.
		if (isPause && ((PhotonDataMgr.inst.GetRoomStatus() == RoomStatus.Matching && !PhotonDataMgr.inst.getIsOfflineMode()) || PhotonDataMgr.inst.GetRoomStatus() == RoomStatus.ReMatching))
		{
			MonoSingleton<PhotonOpMgr>.inst.Disconnect();
		}
	}

	private void OnEnable()
	{
		// Cached because PlayerInfoUpdate passes it to every BindPlayerInfo call, so it must be
		// read before the first PlayerInfoUpdate below.
		rematch = PhotonDataMgr.inst.MyRematchState;
		if (rematch)
		{
			versusModel.versusAction = new VersusModelRematch();
		}
		else if (PhotonDataMgr.inst.getIsAutoJoinRoom())
		{
			versusModel.versusAction = new VersusModelAutoMatch();
		}
		else
		{
			versusModel.versusAction = new VersusModelTeam();
		}
		// Runs once directly so the slots are filled before any update message arrives.
		PlayerInfoUpdate();
		if (rematch)
		{
			StartCoroutine(MonoSingleton<PhotonOpMgr>.inst.StartRematch());
		}
		AddListener();
		versusModel.GameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
		PlaneCategory planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(Singleton<PlaneRecordMgr>.inst.CurrentPlane);
		versusModel.UserAlias = UserProfile.inst.UserAlias;
		versusModel.UserAvatar = UIDataUtils.GetAvatarSprite(UserProfile.inst.UserAvatar);
		versusModel.SubClassMedal = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(planeCategory);
		versusModel.MedalSprite = UIDataUtils.GetMedalIcon(planeCategory.ToString());
		versusModel.Plane1Name = LocalizeUtils.GetPlaneName(Singleton<PlaneRecordMgr>.inst.Plane1);
		versusModel.PlaneSprite1 = UIDataUtils.GetPlaneTexturePath(Singleton<PlaneRecordMgr>.inst.Plane1);
		versusModel.MissileSprite = UIDataUtils.GetWeaponSprite(BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetActiveWeapon());
		versusModel.MissileName = LocalizeUtils.GetWeaponName(BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetActiveWeapon());
		versusModel.CannonSprite = UIDataUtils.GetWeaponSprite(BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetActiveWeapon());
		versusModel.CannonName = LocalizeUtils.GetWeaponName(BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetActiveWeapon());
		if (MonoSingleton<PhotonOpMgr>.inst.GetConnectState() == ConnectionState.Disconnected)
		{
			// Only reconnects when fully disconnected, which avoids a second connect while one is
			// in progress or established.
			StartCoroutine(autoConnectToSrv());
		}
		Messenger<UIMapCloseDialogPlayAni>.Broadcast("CloseMapDialogMsg", UIMapCloseDialogPlayAni.DontNeed);
	}

	private void OnDisable()
	{
		// Stops running fades and the countdown, and keeps message handlers registered only while
		// the page is enabled, matching AddListener in OnEnable.
		StopAllCoroutines();
		RemoveListener();
	}

	public override void OnCreate(PageData data)
	{
	}

	private IEnumerator autoConnectToSrv()
	{
		MonoSingleton<PhotonOpMgr>.inst.ConnectToServer(string.Empty);
		yield return null;
	}

	private void AddListener()
	{
		Messenger.AddListener("PlayerInfoUpdate", PlayerInfoUpdate);
		// Normal and rematch updates share one handler; it tells them apart through the cached
		// rematch flag.
		Messenger.AddListener("RematchPlayerInfoUpdate", PlayerInfoUpdate);
		Messenger.AddListener("LoadGameError", LoadGameErr);
		Messenger.AddListener("OnDisconnectedFromPhoton", OnDisconnectedFromPhoton);
		Messenger.AddListener("OnConnectedToMaster", OnConnectedToMaster);
		Messenger.AddListener("OnPhotonJoinRoomFailed", OnPhotonJoinRoomFailed);
		Messenger.AddListener("OnPhotonCreateRoomFailed", OnPhotonCreateRoomFailed);
	}

	private void RemoveListener()
	{
		Messenger.RemoveListener("PlayerInfoUpdate", PlayerInfoUpdate);
		Messenger.RemoveListener("RematchPlayerInfoUpdate", PlayerInfoUpdate);
		Messenger.RemoveListener("LoadGameError", LoadGameErr);
		Messenger.RemoveListener("OnDisconnectedFromPhoton", OnDisconnectedFromPhoton);
		Messenger.RemoveListener("OnConnectedToMaster", OnConnectedToMaster);
		Messenger.RemoveListener("OnPhotonJoinRoomFailed", OnPhotonJoinRoomFailed);
		Messenger.RemoveListener("OnPhotonCreateRoomFailed", OnPhotonCreateRoomFailed);
	}

	private void BringOut()
	{
		Debug.Log("VersusPage BringOut");
		MonoSingleton<PhotonOpMgr>.inst.Disconnect();
	}

	private void DelayBringOut()
	{
		// Invoke looks the method up by name, so renaming BringOut breaks this call without a
		// compile error. It is used as the dialog's OK callback, and the disconnect runs 0.2
		// seconds after the button is pressed.
		Invoke("BringOut", 0.2f);
	}

	private void LoadGameErr()
	{
		// When still connected, leaving goes through a disconnect. Otherwise the model's
		// disconnect handling is called directly.
		if (MonoSingleton<PhotonOpMgr>.inst.IsConnected())
		{
			MonoSingleton<PhotonOpMgr>.inst.Disconnect();
		}
		else
		{
			versusModel.DisconnetFromPhoton();
		}
	}

	private void PlayerInfoUpdate()
	{
		Debug.Log("PlayerInfoUpdate:");
		if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
		{
			PlayerInfo playerInfo = null;
			List<PlayerInfo> others = PhotonDataMgr.inst.GetOthers();
			if (others.Count > 0)
			{
				playerInfo = others[0];
			}
			// With no other player yet, null is bound, which leaves the slot empty.
			versusModel.BindPlayerInfo(versusModel.Table.GetItem(0), playerInfo, rematch);
			StartCoroutine(FadeItem(versusModel.Table.GetItem(0)));
		}
		else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
		{
			PlayerInfo friend = PhotonDataMgr.inst.GetFriend();
			versusModel.BindPlayerInfo(versusModel.Table2.GetItem(0), friend, rematch);
			// Enemies are matched to slots by photonId so a player already shown keeps the same
			// slot across updates. Example: slot 1 holds id 5, slot 2 holds id 7, and enemys is
			// [7, 5]. The first test fails, the second finds enemys[0] in slot 2, so 5 stays in
			// slot 1 and 7 in slot 2. With more than two enemies, neither enemy slot is rebound.
			List<PlayerInfo> enemys = PhotonDataMgr.inst.GetEnemys();
			VersusItemModel firstEnemy = versusModel.Table2.GetItem(1);
			VersusItemModel secondEnemy = versusModel.Table2.GetItem(2);
			if (enemys.Count == 0)
			{
				versusModel.BindPlayerInfo(firstEnemy, null, rematch);
				versusModel.BindPlayerInfo(secondEnemy, null, rematch);
			}
			if (enemys.Count == 1)
			{
				if (firstEnemy.PhotonId == enemys[0].photonId)
				{
					versusModel.BindPlayerInfo(firstEnemy, enemys[0], rematch);
					versusModel.BindPlayerInfo(secondEnemy, null, rematch);
				}
				else if (secondEnemy.PhotonId == enemys[0].photonId)
				{
					versusModel.BindPlayerInfo(firstEnemy, null, rematch);
					versusModel.BindPlayerInfo(secondEnemy, enemys[0], rematch);
				}
				else
				{
					versusModel.BindPlayerInfo(firstEnemy, enemys[0], rematch);
					versusModel.BindPlayerInfo(secondEnemy, null, rematch);
				}
			}
			if (enemys.Count == 2)
			{
				if (enemys[0].photonId == firstEnemy.PhotonId || enemys[1].photonId == secondEnemy.PhotonId)
				{
					versusModel.BindPlayerInfo(firstEnemy, enemys[0], rematch);
					versusModel.BindPlayerInfo(secondEnemy, enemys[1], rematch);
				}
				else if (enemys[0].photonId == secondEnemy.PhotonId || enemys[1].photonId == firstEnemy.PhotonId)
				{
					versusModel.BindPlayerInfo(firstEnemy, enemys[1], rematch);
					versusModel.BindPlayerInfo(secondEnemy, enemys[0], rematch);
				}
				else
				{
					versusModel.BindPlayerInfo(firstEnemy, enemys[0], rematch);
					versusModel.BindPlayerInfo(secondEnemy, enemys[1], rematch);
				}
			}
			StartCoroutine(FadeItem(versusModel.Table2.GetItem(0)));
			StartCoroutine(FadeItem(versusModel.Table2.GetItem(1)));
			StartCoroutine(FadeItem(versusModel.Table2.GetItem(2)));
		}
		if (panel != null)
		{
			panel.SetDirty();
		}
	}

	private IEnumerator FadeItem(VersusItemModel _item)
	{
		// Forces the colour to white, so only alpha changes. With 8 steps, each step is 0.125 and
		// a full fade takes at most 8 frames.
		Color color = _item.DisplayColor;
		color.r = (color.g = (color.b = 1f));
		int count = 8;
		float maxAlpha = 1f;
		float minAlpha = 0f;
		float step = (maxAlpha - minAlpha) / count;
		if (_item.Readying)
		{
			while (color.a < maxAlpha)
			{
				color.a += step;
				_item.DisplayColor = color;
				yield return null;
			}
		}
		else
		{
			while (color.a > minAlpha)
			{
				color.a -= step;
				_item.DisplayColor = color;
				yield return null;
			}
		}
		// Snaps alpha to exactly 0 or 1, because stepping can overshoot; a start of 0.95 would end
		// at 1.075. Readying is read again here, so a change during the fade decides the final
		// value.
		color.a = ((!_item.Readying) ? 0f : 1f);
		_item.DisplayColor = color;
		yield return null;
	}

	private void OnDisconnectedFromPhoton()
	{
		Debug.Log("versuspage OnDisconnectedFromPhoton");
		versusModel.DisconnetFromPhoton();
	}

	private void OnConnectedToMaster()
	{
		versusModel.BeKickOut();
	}

	private void OnPhotonJoinRoomFailed()
	{
		Debug.Log("OnPhotonJoinRoomFailed");
		// The failure dialog leaves the room through DelayBringOut when it is dismissed.
		DialogPage.Show("Error", "AutomatchFailed", "OK", DelayBringOut);
	}

	private void OnPhotonCreateRoomFailed()
	{
		Debug.Log("OnPhotonCreateRoomFailed");
		// When auto-joining, a create-room failure shows no dialog.
		if (!PhotonDataMgr.inst.getIsAutoJoinRoom())
		{
			DialogPage.Show("CreateError", "CreateRoomFailed", "OK", DelayBringOut);
		}
	}

	private void Update()
	{
		// Any status other than Matching resets the countdown state. Clearing counting makes a
		// running CountDown exit at its next check.
		if (PhotonDataMgr.inst.GetRoomStatus() != RoomStatus.Matching)
		{
			versusModel.IsBeginning = false;
			counting = false;
			versusModel.RightButtonVisible = true;
			if (MonoSingleton<PhotonOpMgr>.inst.AllReady)
			{
				// When all players are ready, only the master client gets the start button. Other
				// clients keep their previous IsButton value.
				if (MonoSingleton<PhotonOpMgr>.inst.IsMasterClient())
				{
					versusModel.IsButton = true;
				}
			}
			else
			{
				versusModel.IsButton = false;
				if (MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle)
				{
					// In team battles, a room below full size (2 players for 1v1, 4 for 2v2) marks
					// every slot offline. The early return skips the room title and countdown for
					// this frame.
					if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1 && PhotonDataMgr.inst.GetRealyPlayerCount() < 2)
					{
						versusModel.RightButtonLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OppLeftTitle");
						versusModel.Table.GetItem(0).Offline = true;
						return;
					}
					if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2 && PhotonDataMgr.inst.GetRealyPlayerCount() < 4)
					{
						// Random.Range with ints excludes 100, and integer division by 2 is 0 only
						// for 0 and 1. So the teammate message is chosen for 98 of 100 values, and
						// the choice is drawn again every frame.
						versusModel.RightButtonLabel = ((Random.Range(0, 100) / 2 != 0) ? MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TeammateLeftTitle") : MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OppLeftTitle"));
						versusModel.Table2.GetItem(0).Offline = true;
						versusModel.Table2.GetItem(1).Offline = true;
						versusModel.Table2.GetItem(2).Offline = true;
						return;
					}
				}
				if (MonoSingleton<PhotonOpMgr>.inst.IsMasterClient())
				{
					versusModel.RightButtonLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WaitForOtherPlayer");
				}
				else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
				{
					if (MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle)
					{
						versusModel.RightButtonLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WaitForOtherPlayer");
					}
					else if (PhotonDataMgr.inst.getAllCampsCount() == 2)
					{
						versusModel.RightButtonLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WaitForHost");
					}
					else
					{
						versusModel.RightButtonLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WaitForOtherPlayer");
					}
				}
				else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
				{
					if (MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle)
					{
						versusModel.RightButtonLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WaitForOtherPlayer");
					}
					else if (PhotonDataMgr.inst.getAllCampsCount() == 4)
					{
						versusModel.RightButtonLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WaitForHost");
					}
					else
					{
						versusModel.RightButtonLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WaitForOtherPlayer");
					}
				}
			}
		}
		else
		{
			versusModel.IsBeginning = true;
			versusModel.RightButtonVisible = false;
			versusModel.RightButtonLabel = string.Empty;
		}
		if (!PhotonDataMgr.inst.getIsAutoJoinRoom())
		{
			Room myRoom = MonoSingleton<PhotonOpMgr>.inst.GetMyRoom();
			if (myRoom != null)
			{
				// Square-bracket codes are NGUI colour markup, and "[-]" ends the colour. The room
				// name is shortened before display.
				versusModel.RoomName = "[E9B833]" + MonoBehaviourSingleton<LanguageManager>.inst.GetValue("VERSUS") + "[-]-ROOM #" + MonoSingleton<PhotonOpMgr>.inst.RoomNameToShorName(myRoom.name);
			}
			else
			{
				versusModel.RoomName = "...";
			}
			if (MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle)
			{
				versusModel.Title = "[E9B833]" + MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TeamBattleTitle") + "[-]";
			}
		}
		else
		{
			versusModel.RoomName = string.Empty;
			versusModel.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("VERSUS");
		}
		// Starts at most one countdown. CountDown sets counting before its first yield, so the
		// next frame's check already sees it true.
		if (versusModel.IsBeginning && !counting)
		{
			StartCoroutine(CountDown(6));
		}
	}

	private IEnumerator CountDown(int time)
	{
		counting = true;
		// Real time is used so the countdown is not affected by Time.timeScale.
		float end = Time.realtimeSinceStartup + time;
		int count = 0;
		while (count >= 0)
		{
			if (!counting)
			{
				yield break;
			}
			// The cast truncates toward zero, so any remaining time between -1 and 1 shows 0. The
			// loop ends only after about one second past the end time.
			count = (int)(end - Time.realtimeSinceStartup);
			versusModel.MatchBeginText = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MatchBegin", count);
			// The text is refreshed every five frames rather than every frame.
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
		}
	}
}
