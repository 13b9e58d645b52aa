/*
 * Drives one networked 1v1 or 2v2 PvP match from scene load to its result. Awake caches the battle
 * roster and enemy averages and derives lag thresholds from ping. The Start coroutine then waits
 * for both sides to report loading, and afterwards starts the fight record, the round clock and
 * the periodic TimeSyn check. During the fight, Messenger events and Photon RPCs deliver kills,
 * disconnects, surrenders and pauses to the FinishPvpWith… methods. Each of these picks a result
 * and a medal value and calls FinishPvp, whose isFighting guard lets only the first ending take
 * effect. A separate lag estimate is raised by dropped position packets and decays every frame; it
 * drives the lag warning and remote-plane extrapolation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MyDebug;
using UnityEngine;
using Debug = MyDebug.Debug;

[RequireComponent(typeof(EscapeMonitor))]
[RequireComponent(typeof(PhotonView))]
public class PvpController : BaseMissionController
{
	/// <summary>
	/// Opponent progress while loading. Start sets FirstWaitEnd while the wait page is up, Loaded
	/// once both sides are ready, and Leave when the opponent is gone or the wait runs out.
	/// </summary>
	public enum OppentState
	{
		None,
		Loaded,
		Leave,
		FirstWaitEnd
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Exist is true only while a controller is alive.
	/// </summary>
	private static PvpController _inst;

	/// <summary>
	/// Seconds added to totalDelay for each dropped position packet. Awake sets it from ping and
	/// multiplies it by PlanePosDelayMul only after the two edges below have been derived from its
	/// unscaled value.
	/// </summary>
	private float photonSendPosGap = 0.1f;

	/// <summary>
	/// When totalDelay rises above this, needDelay, the lag warning and extrapolation turn on;
	/// Update turns needDelay off once totalDelay is at or below it.
	/// </summary>
	private float planePosDelayEdge = 0.1f;

	/// <summary>
	/// When totalDelay is at or above this, DelayAffectMissile reports true.
	/// </summary>
	private float planePosDelayAffectMisEdge = 0.4f;

	private bool isScoreFreeze;

	/// <summary>
	/// Pauses so far in this match; in 1v1 it is compared with PauseLimits to decide whether a
	/// pause ends the match.
	/// </summary>
	private int pauseTimes;

	private float enemyAverageLevel;

	private int enemyAverageRank = 1;

	private PhotonView view;

	/// <summary>
	/// Roster taken from PhotonDataMgr with the local player sorted first; score, medal, reward and
	/// annihilation checks all iterate it.
	/// </summary>
	private List<PlayerInfo> allBattlePlayer = new List<PlayerInfo>();

	/// <summary>
	/// Captured in Awake together with pvpStartPhotonTime; TimeSyn compares how far each clock has
	/// advanced since then.
	/// </summary>
	private float pvpStartRealTime;

	private double pvpStartPhotonTime;

	/// <summary>
	/// Photon time when the message queue started running; the 5 and 20 second wait windows in
	/// Start are measured from it.
	/// </summary>
	private double level4FullLoadedTime;

	public OppentState oppentState = OppentState.None;

	private bool initShowedWaitPage;

	private bool canRematch;

	private bool needAffectMissile;

	private bool needDelay;

	/// <summary>
	/// Estimated lag in seconds. It grows by photonSendPosGap per dropped packet, shrinks by frame
	/// time in Update and is floored at zero.
	/// </summary>
	private float totalDelay = 0f;

	/// <summary>
	/// Position samples since the last reset; extrapolation needs at least two so that a previous
	/// sample exists.
	/// </summary>
	private int planePosCount;

	private Vector3 lastPlanePos = Vector3.zero;

	private double lastPhotonTime = 0.0;

	private Vector3 nowPlanePos = Vector3.zero;

	private double nowPhotonTime = 0.0;

	/// <summary>
	/// Server time at the last pause; on resume in 1v1, an absence longer than 8 seconds ends the
	/// match as an escape.
	/// </summary>
	private double pauseTime;

	public bool isLoaded;

	public bool isOpponentLoad;

	public bool isWaitingForOpponent;

	/// <summary>
	/// Makes ReceiveBeginTime apply only the first begin time it gets.
	/// </summary>
	private bool receiveBeginTime;

	/// <summary>
	/// Backing value for IsOverTime.
	/// </summary>
	private bool zj;

	public static PvpController Inst
	{
		get
		{
			return _inst;
		}
	}

	public static bool Exist
	{
		get
		{
			return _inst != null;
		}
	}

	public bool IsScoreFreeze
	{
		get
		{
			return isScoreFreeze;
		}
	}

	public bool IsFighting
	{
		get
		{
			return isFighting;
		}
	}

	public bool IsOverTime
	{
		get
		{
			return zj;
		}
		set
		{
			zj = value;
		}
	}

	/// <summary>
	/// Fetched on first use; RequireComponent keeps a PhotonView on this object.
	/// </summary>
	private PhotonView View
	{
		get
		{
			if (view == null)
			{
				view = base.gameObject.GetComponent<PhotonView>();
			}
			return view;
		}
	}

	private void Awake()
	{
		// Set first so that Inst already points here while the calls below run.
		_inst = this;
		AddListener();
		MissionStart();
		// The roster must be cached before the enemy averages and the per-player controllers,
		// because all of them iterate allBattlePlayer.
		CacheBattlePlayer();
		CacheEnemyAverageLevel();
		CaheEnemyAverageRank();
		CreatePvpPlayerController();
		pauseTimes = 0;
		IsOverTime = false;
		totalDelay = 0f;
		needDelay = false;
		needAffectMissile = false;
		CloudServerRegion serverRegionCode = ServerSettings.FindRegionOfServerAddress(PhotonDataMgr.inst.ServerAddress);
		int ping = MyPingManager.getPing(serverRegionCode);
		photonSendPosGap = DataMgrSingleton<PhotonParamMgr>.Inst.getSerializeviewGapByPing(ping);
		// Example: a gap of 0.1 s with PlanePosDelayEdge 2 and PlanePosDelayAffectMissile 4 gives
		// edges of 0.2 s and 0.4 s. The gap itself is scaled only afterwards, so the edges do not
		// include PlanePosDelayMul.
		planePosDelayEdge = DataMgrSingleton<PhotonParamMgr>.Inst.PlanePosDelayEdge * photonSendPosGap;
		planePosDelayAffectMisEdge = DataMgrSingleton<PhotonParamMgr>.Inst.PlanePosDelayAffectMissile * photonSendPosGap;
		photonSendPosGap *= DataMgrSingleton<PhotonParamMgr>.Inst.PlanePosDelayMul;
		pvpStartRealTime = Time.realtimeSinceStartup;
		pvpStartPhotonTime = PhotonNetwork.time;
		oppentState = OppentState.None;
		initShowedWaitPage = false;
	}

	private IEnumerator Start()
	{
		// Every client gives this view the same fixed id, so RPCs sent from it reach the matching
		// controller on the other side.
		View.viewID = PhotonNetwork.MAX_VIEW_IDS - 1;
		// With an empty camp there is nobody to fight, so the match ends at once with
		// PvpResult.Planish.
		if (!HasOpponent())
		{
			oppentState = OppentState.Leave;
			FinishPvpWithRemoteDisconnect(PvpResult.Planish);
			yield break;
		}
		// Online but not connected: a local-disconnect finish is started, yet this coroutine keeps
		// going.
		if (!PhotonDataMgr.inst.getIsOfflineMode() && !MonoSingleton<PhotonOpMgr>.inst.IsConnected())
		{
			oppentState = OppentState.Leave;
			StartCoroutine(FinishPvpWithLocalDisconnect());
		}
		// Load notices below travel as RPCs, which arrive only while Photon's message queue is
		// running.
		while (!PhotonNetwork.isMessageQueueRunning)
		{
			yield return null;
		}
		level4FullLoadedTime = PhotonNetwork.time;
		// Load notices are exchanged only in a 1v1 with two real players. In every other case both
		// flags are set here and the wait loop is skipped.
		if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
		{
			if (PhotonDataMgr.inst.GetRealyPlayerCount() == 2)
			{
				LoadFinish();
			}
			else
			{
				isOpponentLoad = (this.isLoaded = true);
			}
		}
		else
		{
			isOpponentLoad = (this.isLoaded = true);
		}
		// Exits early, ending the match through FinishPvpWithWait(false), if the opponent or the
		// connection is lost. Otherwise it waits silently for 5 seconds, shows the wait page once
		// between 5 and 20 seconds, and gives up with Leave at 20. Example: if the opponent
		// reports at 12 s, the page appears at 5 s, the state stays FirstWaitEnd, and then it
		// becomes Loaded.
		while (!isOpponentLoad || !isLoaded)
		{
			if (!HasOpponent() || !MonoSingleton<PhotonOpMgr>.inst.IsConnected())
			{
				oppentState = OppentState.Leave;
				FinishPvpWithWait(false);
				yield break;
			}
			if (PhotonNetwork.time - level4FullLoadedTime < 5.0)
			{
				yield return null;
				continue;
			}
			if (PhotonNetwork.time - level4FullLoadedTime >= 5.0 && PhotonNetwork.time - level4FullLoadedTime < 20.0)
			{
				oppentState = OppentState.FirstWaitEnd;
				if (!initShowedWaitPage)
				{
					MonoSingleton<FadeControl>.inst.SetToBlack();
					MonoSingleton<PageController>.inst.ShowWaitOpponentPage(true);
					initShowedWaitPage = true;
				}
				yield return null;
				continue;
			}
			oppentState = OppentState.Leave;
			break;
		}
		// Even after the 20 second timeout leaves the state at Leave, the steps below still start
		// the record, the clock and TimeSyn.
		if (oppentState != OppentState.Leave)
		{
			oppentState = OppentState.Loaded;
		}
		PVPFightRecordMgr.Inst.StartPvpRecord();
		StartCountingTime();
		// TimeSyn first runs 8 s after this call and then every 3 s.
		InvokeRepeating("TimeSyn", 8f, 3f);
		UIMsgAtStart();
	}

	private void Update()
	{
		// Lag decays with frame time. Example: a totalDelay of 0.3 with an edge of 0.2 clears
		// needDelay after about 0.1 s of frames.
		totalDelay -= Time.deltaTime;
		totalDelay = ((totalDelay <= 0f) ? 0f : totalDelay);
		if (totalDelay <= planePosDelayEdge)
		{
			needDelay = false;
		}
		if (totalDelay >= planePosDelayAffectMisEdge)
		{
			needAffectMissile = true;
		}
		else
		{
			needAffectMissile = false;
		}
	}

	private void UIMsgAtStart()
	{
		MonoSingleton<HUDPageLogic>.inst.InitFightStatus("Icon_Score", "0:0");
		string gameModeName = LocalizeUtils.GetGameModeName(gameMode);
		string gameModeInfo = LocalizeUtils.GetGameModeInfo(gameMode);
		MonoSingleton<BattlefieldMsgNotifier>.inst.DelayShowGameMode(gameModeName, gameModeInfo);
	}

	/// <summary>
	/// True only when both camps have at least one player.
	/// </summary>
	private bool HasOpponent()
	{
		int redCampsCount = PhotonDataMgr.inst.getRedCampsCount();
		int blueCampsCount = PhotonDataMgr.inst.getBlueCampsCount();
		if (redCampsCount == 0 || blueCampsCount == 0)
		{
			return false;
		}
		return true;
	}

	private void OnDestroy()
	{
		// Must remove exactly the handlers that AddListener registered, or Messenger would keep
		// calling a destroyed controller.
		RemoveListener();
		_inst = null;
		allBattlePlayer.Clear();
	}

	public void OnUpdateShowTime(float time)
	{
		// Below 1 second on the clock: in overtime the match ends. In regular time, a score gap
		// ends the match, while a tie starts overtime, in which OnApplyResultFinished ends the
		// match on the next kill.
		if (time < 1f)
		{
			if (IsOverTime)
			{
				FinishPvpWithTimeUp();
			}
			else
			{
				int teammateScore = 0;
				int opponentScore = 0;
				CalcScore(ref teammateScore, ref opponentScore);
				if (teammateScore != opponentScore)
				{
					FinishPvpWithTimeUp();
				}
				else
				{
					string overTimeTitle = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PVPOverTime");
					string overTimeInfo = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PVPOverTimeInfo");
					MonoSingleton<TextManager>.inst.ShowGameMode(overTimeTitle, overTimeInfo);
					IsOverTime = true;
					double serverTime = MonoSingleton<PhotonOpMgr>.inst.getServerTime();
					int overTimePvp = DataMgrSingleton<UtilArgs>.Inst.OverTimePvp;
					// Banks the elapsed round time before the clock restarts from the current
					// server time with the OverTimePvp length.
					FightTimeMgr.Inst.StorePassedFightTimeThisRound();
					FightTimeMgr.Inst.SetPvpBeginTime(serverTime, overTimePvp, false);
					MonoSingleton<HUDPageLogic>.inst.ResetTimeState(overTimePvp);
					MonoSingleton<HUDPageLogic>.inst.EnterPvpOverTime();
				}
			}
		}
		if (isFighting)
		{
			MonoSingleton<BattlefieldMsgNotifier>.inst.UpdateShowTime();
		}
	}

	[RPC]
	public IEnumerator FinishPvpWithLocalDisconnect(string param = "")
	{
		canRematch = false;
		// No result while the player has exited, while paused in 2v2, or while paused in 1v1 after
		// exceeding PauseLimits.
		if (PVPFightRecordMgr.Inst.IsExitGame || (PVPFightRecordMgr.Inst.IsPause && MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2) || (PVPFightRecordMgr.Inst.IsPause && pauseTimes > DataMgrSingleton<PhotonParamMgr>.Inst.PauseLimits && MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1))
		{
			yield break;
		}
		Debug.Log((object)"FinishPvpWithLocalDisconnect");
		// No-op once the match has already ended.
		if (!isFighting)
		{
			yield break;
		}
		bool isescape = false;
		if (param.Equals("escape"))
		{
			isescape = true;
		}
		MonoSingleton<TextManager>.inst.ShowGameInfo(MonoBehaviourSingleton<LanguageManager>.inst.GetValue("YouDisconnected"));
		int teammateScore = 0;
		int opponentScore = 0;
		PvpResult rlt = CalcScore(ref teammateScore, ref opponentScore);
		// An escape with PvpEscapeSwitch on forces Lose and passes isescape, so FinishPvp stores
		// an escape record.
		if (isescape && DataMgrSingleton<PhotonParamMgr>.Inst.PvpEscapeSwitch)
		{
			rlt = PvpResult.Lose;
			int escapeMedal = CalcMedal(rlt);
			FinishPvp(rlt, teammateScore, opponentScore, escapeMedal, true);
		}
		else
		{
			int medal = CalcMedal(rlt);
			FinishPvp(rlt, teammateScore, opponentScore, medal);
		}
		// The connection is dropped only after FinishPvp has stored the result.
		MonoSingleton<PhotonOpMgr>.inst.Disconnect();
		yield return null;
	}

	/// <summary>
	/// Ends the match because the opponent is missing; clickCancel means the local player gave up
	/// waiting.
	/// </summary>
	public void FinishPvpWithWait(bool clickCancel)
	{
		if (!isFighting)
		{
			return;
		}
		if (clickCancel)
		{
			// The peer is told first and the buffer is flushed, so the RPC goes out before the
			// Disconnect at the end.
			View.RPC("OpponentClickCancel", PhotonTargets.Others, string.Empty);
			MonoSingleton<PhotonOpMgr>.inst.SendOutBufferCommands();
		}
		// Within the first 20 s of fight time: being ahead gives Win and anything else gives
		// Planish. After 20 s a tie also gives Win. A local cancel lowers each result by one step
		// (Win to Planish, Planish to Lose).
		PvpResult pvpResult = PvpResult.None;
		int teammateScore = 0;
		int opponentScore = 0;
		CalcScore(ref teammateScore, ref opponentScore);
		if (FightTimeMgr.Inst.TotalFightTime <= 20f)
		{
			if (teammateScore > opponentScore)
			{
				pvpResult = PvpResult.Win;
				if (clickCancel)
				{
					pvpResult = PvpResult.Planish;
				}
			}
			else if (teammateScore == opponentScore)
			{
				pvpResult = PvpResult.Planish;
				if (clickCancel)
				{
					pvpResult = PvpResult.Lose;
				}
			}
			else
			{
				pvpResult = PvpResult.Planish;
				if (clickCancel)
				{
					pvpResult = PvpResult.Lose;
				}
			}
		}
		else if (teammateScore > opponentScore)
		{
			pvpResult = PvpResult.Win;
			if (clickCancel)
			{
				pvpResult = PvpResult.Planish;
			}
		}
		else if (teammateScore == opponentScore)
		{
			pvpResult = PvpResult.Win;
			if (clickCancel)
			{
				pvpResult = PvpResult.Planish;
			}
		}
		else
		{
			pvpResult = PvpResult.Planish;
			if (clickCancel)
			{
				pvpResult = PvpResult.Lose;
			}
		}
		canRematch = false;
		MonoSingleton<TextManager>.inst.ShowGameInfo(MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OpponentDisconnected"));
		int medal = CalcMedal(pvpResult);
		FinishPvp(pvpResult, teammateScore, opponentScore, medal);
		MonoSingleton<PhotonOpMgr>.inst.Disconnect();
	}

	[RPC]
	public void OpponentClickCancel(string param = "")
	{
		Debug.Log((object)"OpponentClickCancel");
		StartCoroutine(FinishPvpWithLocalDisconnect());
	}

	public void FinishPvpWithRemoteDisconnect(PvpResult result = PvpResult.None)
	{
		if (!isFighting)
		{
			return;
		}
		// With PvpEscapeSwitch on, a match in which this device paused and changed IP counts as
		// Lose even though the opponent dropped.
		if (DataMgrSingleton<PhotonParamMgr>.Inst.PvpEscapeSwitch && PVPFightRecordMgr.Inst.IsPaused && PVPFightRecordMgr.Inst.MyDeviceIpChanged)
		{
			result = PvpResult.Lose;
		}
		MonoSingleton<TextManager>.inst.ShowGameInfo(MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OpponentDisconnected"));
		int teammateScore = 0;
		int opponentScore = 0;
		CalcScore(ref teammateScore, ref opponentScore);
		// When no result is given: after 20 s of fight time a lead or a tie gives Win, and
		// trailing gives Planish; earlier it is always Planish.
		if (result == PvpResult.None)
		{
			if (FightTimeMgr.Inst.TotalFightTime > 20f)
			{
				if (teammateScore > opponentScore)
				{
					result = PvpResult.Win;
				}
				else if (teammateScore == opponentScore)
				{
					result = PvpResult.Win;
				}
				else
				{
					result = PvpResult.Planish;
				}
			}
			else
			{
				result = PvpResult.Planish;
			}
		}
		// A 1v1 never offers a rematch after a remote drop; a 2v2 does while more than one real
		// player remains.
		if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
		{
			canRematch = false;
		}
		else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
		{
			canRematch = ((PhotonDataMgr.inst.GetRealyPlayerCount() > 1) ? true : false);
		}
		int medal = CalcMedal(result);
		FinishPvp(result, teammateScore, opponentScore, medal);
	}

	/// <summary>
	/// Waits in real time, so Time.timeScale does not stretch the wait.
	/// </summary>
	private IEnumerator YieldTime(float needTime)
	{
		float enterTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - enterTime < needTime)
		{
			yield return null;
		}
	}

	public void FinishPvpWithTimeUp()
	{
		canRematch = ((PhotonDataMgr.inst.GetRealyPlayerCount() > 1) ? true : false);
		int teammateScore = 0;
		int opponentScore = 0;
		PvpResult rlt = CalcScore(ref teammateScore, ref opponentScore);
		int medal = CalcMedal(rlt);
		FinishPvp(rlt, teammateScore, opponentScore, medal);
	}

	public void FinishPvpWithNoLife()
	{
		canRematch = ((PhotonDataMgr.inst.GetRealyPlayerCount() > 1) ? true : false);
		int teammateScore = 0;
		int opponentScore = 0;
		PvpResult rlt = CalcScore(ref teammateScore, ref opponentScore);
		int medal = CalcMedal(rlt);
		FinishPvp(rlt, teammateScore, opponentScore, medal);
	}

	/// <summary>
	/// The result comes from the caller; the scores are computed only to be shown with it.
	/// </summary>
	public void FinishPvpInOverTime(PvpResult rlt)
	{
		canRematch = ((PhotonDataMgr.inst.GetRealyPlayerCount() > 1) ? true : false);
		int teammateScore = 0;
		int opponentScore = 0;
		CalcScore(ref teammateScore, ref opponentScore);
		int medal = CalcMedal(rlt);
		FinishPvp(rlt, teammateScore, opponentScore, medal);
	}

	/// <summary>
	/// Always a Lose for the local side. In 1v1 the peer is told, and its
	/// FinishPvpWithRemoteSurrender records a Win.
	/// </summary>
	public void FinishPvpWithLocalSurrender()
	{
		canRematch = ((PhotonDataMgr.inst.GetRealyPlayerCount() > 1) ? true : false);
		if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
		{
			View.RPC("FinishPvpWithRemoteSurrender", PhotonTargets.Others, string.Empty);
			MonoSingleton<PhotonOpMgr>.inst.SendOutBufferCommands();
		}
		int teammateScore = 0;
		int opponentScore = 0;
		CalcScore(ref teammateScore, ref opponentScore);
		int medal = CalcMedal(PvpResult.Lose);
		FinishPvp(PvpResult.Lose, teammateScore, opponentScore, medal);
	}

	[RPC]
	public void FinishPvpWithRemoteSurrender(string param = "")
	{
		canRematch = ((PhotonDataMgr.inst.GetRealyPlayerCount() > 1) ? true : false);
		int teammateScore = 0;
		int opponentScore = 0;
		CalcScore(ref teammateScore, ref opponentScore);
		// After 20 s of fight time the medal comes from CalcMedal(Win); before that it is 1 if
		// anyone has scored and 0 otherwise.
		int medal = 0;
		if (FightTimeMgr.Inst.TotalFightTime > 20f)
		{
			medal = CalcMedal(PvpResult.Win);
		}
		else if (teammateScore != 0 || opponentScore != 0)
		{
			medal = 1;
		}
		else
		{
			medal = 0;
		}
		FinishPvp(PvpResult.Win, teammateScore, opponentScore, medal);
	}

	public List<PlayerInfo> GetAllBattlePlayer()
	{
		return allBattlePlayer;
	}

	/// <summary>
	/// Linear search over the roster; returns null when no id matches.
	/// </summary>
	public PlayerInfo GetPlayerInfo(string id)
	{
		foreach (PlayerInfo item in allBattlePlayer)
		{
			if (item.id == id)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// A side scores by the other camp's deaths, so deaths in the local camp add to opponentScore.
	/// Example: local deaths 1 and 2 against enemy deaths 4 give 4 to 3, a Win. Both refs are
	/// zeroed first.
	/// </summary>
	public PvpResult CalcScore(ref int teammateScore, ref int opponentScore)
	{
		teammateScore = 0;
		opponentScore = 0;
		foreach (PlayerInfo item in allBattlePlayer)
		{
			if (item.camp == MonoSingleton<GameInfo>.inst.camp)
			{
				opponentScore += item.deadNum;
			}
			else
			{
				teammateScore += item.deadNum;
			}
		}
		PvpResult result = PvpResult.None;
		if (teammateScore > opponentScore)
		{
			result = PvpResult.Win;
		}
		else if (teammateScore == opponentScore)
		{
			result = PvpResult.Planish;
		}
		else
		{
			result = PvpResult.Lose;
		}
		return result;
	}

	/// <summary>
	/// Adds to the refs without zeroing them, so callers pass 0f. Camp counts are floored at 1, so
	/// an empty camp averages 0. Example: teammate vspoints of 100 and 200 average to 150.
	/// </summary>
	public void CalcAvgMedal(ref float teammateMedal, ref float opponentMedal)
	{
		int teammateCount = 0;
		int opponentCount = 0;
		foreach (PlayerInfo item in allBattlePlayer)
		{
			if (item.camp == MonoSingleton<GameInfo>.inst.camp)
			{
				teammateMedal += item.vspoint;
				teammateCount++;
			}
			else
			{
				opponentMedal += item.vspoint;
				opponentCount++;
			}
		}
		teammateCount = ((teammateCount < 1) ? 1 : teammateCount);
		opponentCount = ((opponentCount < 1) ? 1 : opponentCount);
		teammateMedal /= teammateCount;
		opponentMedal /= opponentCount;
	}

	private int CalcMedal(PvpResult pvpResult)
	{
		float teammateMedal = 0f;
		float opponentMedal = 0f;
		CalcAvgMedal(ref teammateMedal, ref opponentMedal);
		// The average vspoint of each camp goes, with the plane category and the result, to the
		// Lua-side CalcMedal.
		return DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.CalcMedal(MonoSingleton<PhotonOpMgr>.inst.CurPlaneCategory, pvpResult, teammateMedal, opponentMedal);
	}

	private void CreatePvpPlayerController()
	{
		foreach (PlayerInfo item in allBattlePlayer)
		{
			// One GameObject per roster entry, named after its id.
			GameObject playerControllerObj = new GameObject("PVPPlayerController_" + item.id);
			playerControllerObj.AddComponent<PVPPlayerController>().init(item);
		}
	}

	private void FinishPvp(PvpResult result, int teammateScore, int opponentScore, int medal, bool isescape = false)
	{
		// Runs even on repeat calls; the isFighting guard below makes every finish after the first
		// a no-op.
		MonoSingleton<HUDPageLogic>.inst.HideWaringTime();
		if (!isFighting)
		{
			return;
		}
		isScoreFreeze = true;
		isFighting = false;
		fightStatus.TeammateScore = teammateScore;
		fightStatus.OpponentScore = opponentScore;
		fightStatus.PvpResult = result;
		// Medal points are added only in auto-joined rooms.
		if (PhotonDataMgr.inst.getIsAutoJoinRoom())
		{
			fightStatus.VsPoint += medal;
		}
		// An escape stores a record with the current scores and medal averages; any other ending
		// clears a stored record.
		if (isescape)
		{
			int currentTeammateScore = 0;
			int currentOpponentScore = 0;
			CalcScore(ref currentTeammateScore, ref currentOpponentScore);
			float teammateMedal = 0f;
			float opponentMedal = 0f;
			CalcAvgMedal(ref teammateMedal, ref opponentMedal);
			PVPFightRecord record = new PVPFightRecord(currentTeammateScore, currentOpponentScore, false, true, false, fightStatus.VsPoint, MonoSingleton<PhotonOpMgr>.inst.CurPlaneCategory.ToString(), teammateMedal, opponentMedal);
			PVPFightRecordMgr.Inst.Record(record);
		}
		else
		{
			PVPFightRecordMgr.Inst.ClearRecord();
		}
		if (result == PvpResult.Win)
		{
			PvpRewardAfterWin();
		}
		else
		{
			fightStatus.ClearDropRes();
		}
		Singleton<BattleAnalyzer>.inst.FinishPvp(allBattlePlayer, result, teammateScore, opponentScore, medal, isescape);
		battleMgr.PostGameResult();
		PhotonDataMgr.inst.SnapRematchPlayer();
		PhotonDataMgr.inst.CanRematch = canRematch;
		PhotonDataMgr.inst.MySelfGameOver = true;
		PhotonDataMgr.inst.NormalGameOverTime = FightTimeMgr.Inst.DisplayTime + Time.realtimeSinceStartup;
		battleMgr.PvpOver(result);
		// Without a rematch the connection is closed. With a rematch in 2v2, the game-over message
		// is posted instead.
		if (!canRematch)
		{
			MonoSingleton<PhotonOpMgr>.inst.Disconnect();
		}
		else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
		{
			MonoSingleton<PhotonOpMgr>.inst.PostGameOverMsg();
		}
	}

	private void PvpRewardAfterWin()
	{
		int militaryRank = Singleton<MedalRecordMgr>.inst.GetMilitaryRank();
		bool isTeamBattle = MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle;
		// Gold and chips scale with military rank and team mode; terrain and blueprint rewards
		// apply only outside team battles.
		int pvpWinGold = DataMgrSingleton<EtcRewardDataMgr>.Inst.GetPvpWinGold(militaryRank, isTeamBattle);
		fightStatus.AddRewardRes(CostType.gold, pvpWinGold);
		int pvpWinChip = DataMgrSingleton<EtcRewardDataMgr>.Inst.GetPvpWinChip(militaryRank, isTeamBattle);
		fightStatus.AddRewardRes(CostType.T1, pvpWinChip);
		if (!isTeamBattle)
		{
			AddTerrainReward();
			AddBlueprintReward();
		}
	}

	private void ShowRewardPage()
	{
		MonoSingleton<PageController>.inst.ShowPvpRewardPage();
	}

	private void ShowPvpResultDetail()
	{
	}

	private void FinishGameAfterCompletelyAnnihilated()
	{
		// Each flag starts true and is cleared by any counted player with fewer than 3 deaths in
		// that group. Disconnected or finished players are skipped, so if none are counted all
		// flags stay true and the match ends.
		bool isAllTeammateKilled = true;
		bool isAllOpponentKilled = true;
		bool isAllPlayerKilled = true;
		foreach (PlayerInfo item in allBattlePlayer)
		{
			if (PhotonDataMgr.inst.IsDisconnectedPlayer(item.photonId) || PhotonDataMgr.inst.IsGameOver(item.photonId))
			{
				continue;
			}
			if (item.camp == MonoSingleton<GameInfo>.inst.camp)
			{
				if (item.deadNum < 3)
				{
					isAllTeammateKilled = false;
				}
			}
			else if (item.deadNum < 3)
			{
				isAllOpponentKilled = false;
			}
			if (IsPlayer(item.id) && item.deadNum < 3)
			{
				isAllPlayerKilled = false;
			}
		}
		if (isAllTeammateKilled || isAllOpponentKilled || isAllPlayerKilled)
		{
			Debug.LogWarning((object)$"allTeammateKilled = {isAllTeammateKilled}, allOpponentKilled = {isAllOpponentKilled} ");
			FinishPvpWithNoLife();
		}
	}

	private bool IsPlayer(string playInfoId)
	{
		// Matches an id of the form user_{region}_{id} built from the local profile.
		return playInfoId == $"user_{(int)UserProfile.inst.region}_{UserProfile.inst.id}";
	}

	private void CacheBattlePlayer()
	{
		// Clear empties the previous list instance; the field is then replaced by the list
		// returned from PhotonDataMgr.
		allBattlePlayer.Clear();
		allBattlePlayer = PhotonDataMgr.inst.GetAllPlayer();
		// The comparer only moves the local player to the front; List.Sort is not stable, so the
		// order of the others is not kept.
		allBattlePlayer.Sort((PlayerInfo x, PlayerInfo y) => IsPlayer(x.id) ? (-1) : IsPlayer(y.id) ? 1 : 0);
	}

	private void CacheEnemyAverageLevel()
	{
		float totalEnemyLevel = 0f;
		int enemyCount = 0;
		foreach (PlayerInfo item in allBattlePlayer)
		{
			if (item.camp != MonoSingleton<GameInfo>.inst.camp)
			{
				totalEnemyLevel += (float)item.level;
				enemyCount++;
			}
		}
		if (enemyCount == 0)
		{
			enemyAverageLevel = 0f;
		}
		else
		{
			enemyAverageLevel = totalEnemyLevel / (float)enemyCount;
		}
	}

	private void CaheEnemyAverageRank()
	{
		float totalEnemyRank = 0f;
		int enemyCount = 0;
		foreach (PlayerInfo item in allBattlePlayer)
		{
			if (item.camp != MonoSingleton<GameInfo>.inst.camp)
			{
				totalEnemyRank += (float)DataMgrSingleton<RankDataMgr>.Inst.GetRank(item.vspoint);
				enemyCount++;
			}
		}
		if (enemyCount == 0)
		{
			enemyAverageRank = 1;
		}
		else
		{
			// The cast truncates: enemy ranks 3 and 4 average 3.5 and give 3. With no enemies, the
			// rank stays 1.
			enemyAverageRank = (int)(totalEnemyRank / (float)enemyCount);
		}
	}

	private void AddDropResource(int enemyLevel, int enemyRank)
	{
		bool isInvite = !PhotonDataMgr.inst.getIsAutoJoinRoom();
		// Invited rooms key drops on the enemy's level, auto-joined rooms on the enemy's rank.
		int valueOfPvpRandomResource = isInvite ? enemyLevel : enemyRank;
		fightStatus.AddDropRes(gameMode, valueOfPvpRandomResource, isInvite);
	}

	private void AddTerrainReward()
	{
		TerrainNames terrainName = MonoSingleton<BeforeGameInfo>.inst.TerrainName;
		// The average level is rounded up, for example 12.5 to 13; a null reward adds nothing.
		Cost terrainRandomReward = DataMgrSingleton<EtcRewardDataMgr>.Inst.GetTerrainRandomReward(terrainName, gameMode, Mathf.CeilToInt(enemyAverageLevel));
		if (terrainRandomReward != null)
		{
			MonoSingleton<FightStatusDataMgr>.inst.AddRewardRes(terrainRandomReward.CostType, terrainRandomReward.CostValue);
		}
	}

	private void AddBlueprintReward()
	{
		// Only when the blueprint package record allows PvP; each grant also bumps its occurrence
		// count.
		if (Singleton<BlueprintBonusPkgRecordMgr>.inst.IsPvp())
		{
			Singleton<BlueprintBonusPkgRecordMgr>.inst.AddPvpOccurTimes();
			int militaryRank = Singleton<MedalRecordMgr>.inst.GetMilitaryRank();
			Dictionary<string, int> blueprintAmount = DataMgrSingleton<BlueprintBonusPgkMgr>.Inst.GetBlueprintAmount(gameMode, militaryRank);
			MonoSingleton<FightStatusDataMgr>.inst.AddBlueprint(blueprintAmount);
		}
	}

	private void AddListener()
	{
		Messenger.AddListener("BecameMaster", BecameMaster);
		Messenger<string, string>.AddListener("ApplyResult", OnApplyResult);
		Messenger<string, string>.AddListener("ApplyResultFinished", OnApplyResultFinished);
		Messenger<string>.AddListener("RemotePlayerDisconnect", RemotePlayerDisconnect);
		// A surrender is handled the same way as a disconnect.
		Messenger<string>.AddListener("RemotePlayerSurrender", RemotePlayerDisconnect);
		Messenger.AddListener("OnDisconnectedFromPhoton", OnDisconnectedFromPhoton);
		Messenger<bool, int>.AddListener("PvpPlanePosDelay", ProcessDropPosPack);
	}

	private void RemoveListener()
	{
		Messenger.RemoveListener("BecameMaster", BecameMaster);
		Messenger<string, string>.RemoveListener("ApplyResult", OnApplyResult);
		Messenger<string, string>.RemoveListener("ApplyResultFinished", OnApplyResultFinished);
		Messenger<string>.RemoveListener("RemotePlayerDisconnect", RemotePlayerDisconnect);
		Messenger<string>.RemoveListener("RemotePlayerSurrender", RemotePlayerDisconnect);
		Messenger.RemoveListener("OnDisconnectedFromPhoton", OnDisconnectedFromPhoton);
		Messenger<bool, int>.RemoveListener("PvpPlanePosDelay", ProcessDropPosPack);
	}

	private void OnApplyResult(string attackName, string sufferName)
	{
		Debug.LogWarning((object)$" attackName = {attackName} , sufferName = {sufferName}");
		// Credits a plane kill to the local player when they are the attacker.
		if (IsPlayer(attackName))
		{
			fightStatus.AddUnitKills(SpecificType.Planes, 1);
			fightStatus.BroadcastRefeshKills();
		}
		Singleton<BattleAnalyzer>.inst.PvpApplyResult(attackName, sufferName);
	}

	private void OnApplyResultFinished(string attackName, string sufferName)
	{
		if (!isFighting)
		{
			return;
		}
		// Both mode branches give the same rewards, and only for a kill by the local player on an
		// enemy-camp player.
		if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
		{
			PlayerInfo playerInfo = GetPlayerInfo(sufferName);
			if (playerInfo.camp != MonoSingleton<GameInfo>.inst.camp && IsPlayer(attackName))
			{
				if (!MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle)
				{
					int rewardExp = DataMgrSingleton<ExpDataMgr>.Inst.GetRewardExp(gameMode, playerInfo.level);
					fightStatus.AddRewardExp(rewardExp);
				}
				int pvpKillEnemyRewardGold = DataMgrSingleton<EtcRewardDataMgr>.Inst.GetPvpKillEnemyRewardGold(enemyAverageRank, MonoSingleton<BeforeGameInfo>.inst.GameMode, MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle);
				fightStatus.AddRewardGold(pvpKillEnemyRewardGold);
				int rank = DataMgrSingleton<RankDataMgr>.Inst.GetRank(playerInfo.vspoint);
				AddDropResource(playerInfo.level, rank);
			}
		}
		else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
		{
			PlayerInfo playerInfo = GetPlayerInfo(sufferName);
			if (playerInfo.camp != MonoSingleton<GameInfo>.inst.camp && IsPlayer(attackName))
			{
				if (!MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle)
				{
					int rewardExp = DataMgrSingleton<ExpDataMgr>.Inst.GetRewardExp(gameMode, playerInfo.level);
					fightStatus.AddRewardExp(rewardExp);
				}
				int pvpKillEnemyRewardGold = DataMgrSingleton<EtcRewardDataMgr>.Inst.GetPvpKillEnemyRewardGold(enemyAverageRank, MonoSingleton<BeforeGameInfo>.inst.GameMode, MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle);
				fightStatus.AddRewardGold(pvpKillEnemyRewardGold);
				int rank = DataMgrSingleton<RankDataMgr>.Inst.GetRank(playerInfo.vspoint);
				AddDropResource(playerInfo.level, rank);
			}
		}
		// Scores are rebroadcast after every kill so the HUD stays current.
		int teammateScore = 0;
		int opponentScore = 0;
		CalcScore(ref teammateScore, ref opponentScore);
		Messenger<int, int>.Broadcast("RefreshFightScore", teammateScore, opponentScore);
		// In overtime any kill decides the match: leading gives Win, and anything else, a tie
		// included, gives Lose.
		if (IsOverTime)
		{
			PvpResult rlt = PvpResult.None;
			if (teammateScore > opponentScore)
			{
				rlt = PvpResult.Win;
			}
			else
			{
				rlt = PvpResult.Lose;
			}
			FinishPvpInOverTime(rlt);
		}
		else
		{
			FinishGameAfterCompletelyAnnihilated();
		}
	}

	private void ProcessDropPosPack(bool state, int delay)
	{
		// Each notice adds one send gap. Example: with a gap of 0.1 and edges of 0.2 and 0.4,
		// three quick notices give 0.3, which turns on needDelay and a 300 ms warning but not the
		// missile flag.
		totalDelay += photonSendPosGap;
		if (totalDelay > planePosDelayEdge)
		{
			needDelay = true;
			int delayMs = (int)(totalDelay * 1000f);
			Messenger<bool, int>.Broadcast("PvpWifiWarnning", true, delayMs);
		}
		if (totalDelay >= planePosDelayAffectMisEdge)
		{
			needAffectMissile = true;
		}
	}

	public bool IsNeedDelay()
	{
		return needDelay;
	}

	public bool DelayAffectMissile()
	{
		return needAffectMissile;
	}

	public void SetPlanePosAndRot(Vector3 planePos, Quaternion planeQuaternaion, double photonTime)
	{
		// Shifts the current sample to the previous slot so extrapolation can use the latest two.
		planePosCount++;
		lastPlanePos = nowPlanePos;
		lastPhotonTime = nowPhotonTime;
		nowPlanePos = planePos;
		nowPhotonTime = photonTime;
	}

	public void ResetPlanePosAndRot()
	{
		planePosCount = 0;
		lastPlanePos = Vector3.zero;
		lastPhotonTime = 0.0;
		nowPlanePos = Vector3.zero;
		nowPhotonTime = 0.0;
	}

	public void GetDelayPlanePosAndRot(Transform planeTrans, Vector3 initPlanePos, Quaternion initPlaneRot)
	{
		// Extrapolates from the last two samples. Example: (0,0,0) at 10.0 and (10,0,0) at 10.5
		// give 20 units/s. At Photon time 10.6 with a delay of 0.3 and an edge of 0.2, it predicts
		// 0.2 s ahead, to (14,0,0), and moves toward that point at a speed that covers the gap in
		// 0.1 s.
		if (planePosCount >= 2 && totalDelay > planePosDelayEdge)
		{
			double predictTime = PhotonNetwork.time - nowPhotonTime + (double)(totalDelay - planePosDelayEdge);
			Vector3 predictedPos = nowPlanePos + (nowPlanePos - lastPlanePos) / (float)(nowPhotonTime - lastPhotonTime) * (float)predictTime;
			Vector3 moveVelocity = (predictedPos - planeTrans.position) / (totalDelay - planePosDelayEdge);
			Vector3 newPlanePos = planeTrans.position + moveVelocity * Time.deltaTime;
			planeTrans.position = newPlanePos;
		}
	}

	private void RemotePlayerDisconnect(string id)
	{
		// In 1v1 a drop ends the match. In 2v2 only the annihilation check runs, and it skips
		// disconnected players.
		if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
		{
			FinishPvpWithRemoteDisconnect();
		}
		else
		{
			FinishGameAfterCompletelyAnnihilated();
		}
	}

	private IEnumerator OnApplicationPause(bool isPause)
	{
		Debug.Log((object)$"OnApplicationPause = {isPause}");
		// Backgrounding outside a fight just closes the connection.
		if (!isFighting)
		{
			MonoSingleton<PhotonOpMgr>.inst.Disconnect();
		}
		else if (isPause)
		{
			PVPFightRecordMgr.Inst.IsPause = true;
			// IsPause is cleared on resume, while IsPaused stays set for the rest of the match and
			// is read by FinishPvpWithRemoteDisconnect.
			PVPFightRecordMgr.Inst.IsPaused = true;
			pauseTimes++;
			pauseTime = MonoSingleton<PhotonOpMgr>.inst.getServerTime();
			if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
			{
				// In 1v1, exceeding PauseLimits drops the connection, while a pause within the
				// limit only tells the peer to wait. In 2v2, any pause disconnects.
				if (pauseTimes > DataMgrSingleton<PhotonParamMgr>.Inst.PauseLimits)
				{
					PhotonNetwork.Disconnect();
				}
				else
				{
					View.RPC("RecivePlayerTemporaryLeave", PhotonTargets.Others, true);
				}
			}
			else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
			{
				MonoSingleton<PhotonOpMgr>.inst.Disconnect();
			}
			// Queued commands are flushed before dispatch stops, so the notice above goes out.
			MonoSingleton<PhotonOpMgr>.inst.SendOutBufferCommands();
			MonoSingleton<PhotonOpMgr>.inst.StopDispatchMsg();
		}
		else
		{
			PVPFightRecordMgr.Inst.IsPause = false;
			if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
			{
				View.RPC("RecivePlayerTemporaryLeave", PhotonTargets.Others, false);
				// A 1v1 resume within 8 s and within the pause limit continues the match; anything
				// else ends it as an escape. In 2v2 every resume ends it.
				if (MonoSingleton<PhotonOpMgr>.inst.getServerTime() - pauseTime > 8.0 || pauseTimes > DataMgrSingleton<PhotonParamMgr>.Inst.PauseLimits)
				{
					StartCoroutine(FinishPvpWithLocalDisconnect("escape"));
				}
			}
			else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
			{
				StartCoroutine(FinishPvpWithLocalDisconnect("escape"));
			}
			MonoSingleton<PhotonOpMgr>.inst.ResumeDispatchMsg();
		}
		yield break;
	}

	private void PlayerTemporaryLeave()
	{
		View.RPC("RecivePlayerTemporaryLeave", PhotonTargets.Others, true);
	}

	[RPC]
	private void RecivePlayerTemporaryLeave(bool isLeave)
	{
		// The wait page can be shown only during a fight, but it can be hidden at any time.
		if (isFighting || !isLeave)
		{
			isWaitingForOpponent = isLeave;
			MonoSingleton<PageController>.inst.ShowWaitOpponentPage(isLeave);
		}
	}

	public void LoadFinish()
	{
		// Online, this marks the local side as loaded and notifies the peer. Offline, nobody will
		// answer, so both flags are set here.
		if (MonoSingleton<PhotonOpMgr>.inst.IsConnected() && !PhotonDataMgr.inst.getIsOfflineMode())
		{
			isLoaded = true;
			if (!isOpponentLoad)
			{
				isWaitingForOpponent = true;
			}
			View.RPC("ReceiveOpponentLoadFinish", PhotonTargets.Others, string.Empty);
			MonoSingleton<PhotonOpMgr>.inst.SendOutBufferCommands();
		}
		else
		{
			bool isOpponentLoad = (this.isLoaded = true);
			this.isOpponentLoad = isOpponentLoad;
		}
	}

	[RPC]
	private void ReceiveOpponentLoadFinish(string param)
	{
		// Also tells the peer to hide its wait page, and hides the local page when this side has
		// already loaded.
		isOpponentLoad = true;
		View.RPC("RecivePlayerTemporaryLeave", PhotonTargets.Others, false);
		if (isLoaded)
		{
			RecivePlayerTemporaryLeave(false);
		}
	}

	private void StartCountingTime()
	{
		double serverTime = MonoSingleton<PhotonOpMgr>.inst.getServerTime();
		int needTime = 0;
		// Any other game mode leaves the round length at 0.
		if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
		{
			needTime = DataMgrSingleton<UtilArgs>.Inst.RoundTime1v1;
		}
		else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
		{
			needTime = DataMgrSingleton<UtilArgs>.Inst.RoundTime2v2;
		}
		// Offline, the clock starts locally. Online, only the master picks the begin time and
		// sends it; other clients wait for ReceiveBeginTime.
		if (!MonoSingleton<PhotonOpMgr>.inst.IsConnected() || PhotonDataMgr.inst.getIsOfflineMode())
		{
			FightTimeMgr.Inst.SetPvpBeginTime(serverTime, needTime);
		}
		else if (MonoSingleton<PhotonOpMgr>.inst.IsMasterClient())
		{
			View.RPC("ReceiveBeginTime", PhotonTargets.Others, serverTime);
			FightTimeMgr.Inst.SetPvpBeginTime(serverTime, needTime);
		}
	}

	[RPC]
	private void ReceiveBeginTime(double time)
	{
		// Only the first begin time is applied; later ones are ignored.
		if (!receiveBeginTime)
		{
			int needTime = 0;
			if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
			{
				needTime = DataMgrSingleton<UtilArgs>.Inst.RoundTime1v1;
			}
			else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
			{
				needTime = DataMgrSingleton<UtilArgs>.Inst.RoundTime2v2;
			}
			receiveBeginTime = true;
			FightTimeMgr.Inst.SetPvpBeginTime(time, needTime);
		}
	}

	private void OnDisconnectedFromPhoton()
	{
		Debug.Log((object)"OnDisconnectedFromPhoton");
		if (PVPFightRecordMgr.Inst.MyDeviceIpChanged)
		{
			Debug.Log((object)"ip change!");
			StartCoroutine(FinishPvpWithLocalDisconnect("escape"));
		}
		else
		{
			StartCoroutine(FinishPvpWithLocalDisconnect());
		}
	}

	private void BecameMaster()
	{
		// A new master applies its own server time, which is ignored if a begin time was already
		// received, and sends that time to the others.
		double serverTime = MonoSingleton<PhotonOpMgr>.inst.getServerTime();
		ReceiveBeginTime(serverTime);
		View.RPC("ReceiveBeginTime", PhotonTargets.Others, serverTime);
	}

	private void TimeSyn()
	{
		MonoSingleton<PhotonOpMgr>.inst.SynServerTime();
		// When SpeedCheatOpen is on, a drift above 1 s between real and Photon elapsed time
		// disconnects. Example: 60 s real against 58.5 s Photon time is 1.5 s of drift.
		if (DataMgrSingleton<PhotonParamMgr>.Inst.SpeedCheatOpen)
		{
			float realElapsedTime = Time.realtimeSinceStartup - pvpStartRealTime;
			float photonElapsedTime = (float)(PhotonNetwork.time - pvpStartPhotonTime);
			if (Mathf.Abs(realElapsedTime - photonElapsedTime) > 1f)
			{
				PhotonNetwork.Disconnect();
			}
		}
	}
}
