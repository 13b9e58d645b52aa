/*
 * Drives a Unity page that shows per-player kills and deaths after a PvP, duel or scuffle match,
 * exposing EZData Property and Collection objects for the UI to bind to. Awake subscribes to score
 * messages and builds the first rows for the current game mode. Later,
 * OnBringInPvpResultDetailPage refreshes them: scuffle and duel broadcast a request and get their
 * data back through the listeners, while 1v1 and 2v2 read PvpController directly. The last
 * instance to wake is reachable through a static field so DismissIfActive can reach it.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class PvpResultDetailPage : MonoBehaviourContext
{
	public UIWidget scuffleBoxBack;

	public UILabel resultLabel;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; if several instances exist, the one that woke last is
	/// held.
	/// </summary>
	private static PvpResultDetailPage _inst;

	/// <summary>
	/// Mirrors OnEnable/OnDisable so DismissIfActive acts only while the page is enabled.
	/// </summary>
	private bool isActive;

	/// <summary>
	/// Half-transparent tint that RefreshPvpScore gives rows of disconnected players.
	/// </summary>
	private Color grayColor = new Color(1f, 1f, 1f, 0.5f);

	private Color whiteColor = new Color(1f, 1f, 1f, 1f);

	private string sprite_friend = "VS_score_blue";

	private string sprite_enemy = "VS_score_orange";

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	/// <summary>
	/// Rows for the local side; in scuffle mode every record's row goes here and the enemy list
	/// stays unused.
	/// </summary>
	private readonly Collection<PvpDetailItem> _privateInfoList = new Collection<PvpDetailItem>(false);

	private readonly Collection<PvpDetailItem> _privateInfoListEnemy = new Collection<PvpDetailItem>(false);

	private readonly Property<bool> _privateIs1V1Property = new Property<bool>();

	private readonly Property<bool> _privateIs2V2Property = new Property<bool>();

	private readonly Property<bool> _privateIsScuffleProperty = new Property<bool>();

	private readonly Property<bool> _privateShowTapTextProperty = new Property<bool>();

	private readonly Property<bool> _privateVisableResultTitleProperty = new Property<bool>();

	private readonly Property<Color> _privateResultTitleColorProperty = new Property<Color>();

	private readonly Property<string> _privateResultTitleTextProperty = new Property<string>();

	/// <summary>
	/// Declared with new to hide a base member of the same name; bindings get this Property, and
	/// Title reads and writes its value.
	/// </summary>
	public new Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}
	}

	public new string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	public Collection<PvpDetailItem> InfoList
	{
		get
		{
			return _privateInfoList;
		}
	}

	public Collection<PvpDetailItem> InfoListEnemy
	{
		get
		{
			return _privateInfoListEnemy;
		}
	}

	public Property<bool> Is1V1Property
	{
		get
		{
			return _privateIs1V1Property;
		}
	}

	public bool Is1V1
	{
		get
		{
			return Is1V1Property.GetValue();
		}
		set
		{
			Is1V1Property.SetValue(value);
		}
	}

	public Property<bool> Is2V2Property
	{
		get
		{
			return _privateIs2V2Property;
		}
	}

	public bool Is2V2
	{
		get
		{
			return Is2V2Property.GetValue();
		}
		set
		{
			Is2V2Property.SetValue(value);
		}
	}

	public Property<bool> IsScuffleProperty
	{
		get
		{
			return _privateIsScuffleProperty;
		}
	}

	public bool IsScuffle
	{
		get
		{
			return IsScuffleProperty.GetValue();
		}
		set
		{
			IsScuffleProperty.SetValue(value);
		}
	}

	public Property<bool> ShowTapTextProperty
	{
		get
		{
			return _privateShowTapTextProperty;
		}
	}

	public bool ShowTapText
	{
		get
		{
			return ShowTapTextProperty.GetValue();
		}
		set
		{
			ShowTapTextProperty.SetValue(value);
		}
	}

	public Property<bool> VisableResultTitleProperty
	{
		get
		{
			return _privateVisableResultTitleProperty;
		}
	}

	public bool VisableResultTitle
	{
		get
		{
			return VisableResultTitleProperty.GetValue();
		}
		set
		{
			VisableResultTitleProperty.SetValue(value);
		}
	}

	public Property<Color> ResultTitleColorProperty
	{
		get
		{
			return _privateResultTitleColorProperty;
		}
	}

	public Color ResultTitleColor
	{
		get
		{
			return ResultTitleColorProperty.GetValue();
		}
		set
		{
			ResultTitleColorProperty.SetValue(value);
		}
	}

	public Property<string> ResultTitleTextProperty
	{
		get
		{
			return _privateResultTitleTextProperty;
		}
	}

	public string ResultTitleText
	{
		get
		{
			return ResultTitleTextProperty.GetValue();
		}
		set
		{
			ResultTitleTextProperty.SetValue(value);
		}
	}

	public static PvpResultDetailPage inst
	{
		get
		{
			return _inst;
		}
	}

	/// <summary>
	/// Listeners are added before the rows are built and removed in OnDestroy, so the messenger
	/// stops calling into the page once it is destroyed.
	/// </summary>
	private void Awake()
	{
		Messenger<List<ScufflePlaneRecord>>.AddListener("RefreshScuffleScore", RefreshScuffleScore);
		Messenger<DuelScoreData, string>.AddListener("RefreshDuelScore", RefreshDuelScore);
		InitPlayerInfoItems();
		_inst = this;
	}

	private void OnDestroy()
	{
		Messenger<List<ScufflePlaneRecord>>.RemoveListener("RefreshScuffleScore", RefreshScuffleScore);
		Messenger<DuelScoreData, string>.RemoveListener("RefreshDuelScore", RefreshDuelScore);
		_inst = null;
	}

	private void OnEnable()
	{
		isActive = true;
	}

	private void OnDisable()
	{
		isActive = false;
	}

	/// <summary>
	/// Does nothing unless an instance exists and is enabled.
	/// </summary>
	public static void DismissIfActive()
	{
		if (_inst != null && _inst.isActive)
		{
			_inst.OnTapClose();
		}
	}

	/// <summary>
	/// Chooses the layout once at Awake from the current game mode. PvP splits players into friend
	/// and enemy rows by comparing camps; scuffle builds no rows, since RefreshScuffleScore adds
	/// them; duel adds one blank friend row that RefreshDuelScore fills in later.
	/// </summary>
	private void InitPlayerInfoItems()
	{
		if (MonoSingleton<BeforeGameInfo>.inst.PvpMode && PvpController.Exist)
		{
			Is1V1 = MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1;
			Is2V2 = !Is1V1;
			IsScuffle = false;
			List<PlayerInfo> allBattlePlayer = PvpController.Inst.GetAllBattlePlayer();
			int enemyDeaths = 0;
			int friendDeaths = 0;
			foreach (PlayerInfo item in allBattlePlayer)
			{
				PvpDetailItem pvpDetailItem = new PvpDetailItem
				{
					UserID = item.id,
					Name = item.alias,
					Score = 0,
					Dead = item.deadNum,
					StateColor = whiteColor,
					bindInfoPack = item
				};
				if (item.camp == MonoSingleton<GameInfo>.inst.camp)
				{
					friendDeaths += item.deadNum;
					pvpDetailItem.BackSprite = sprite_friend;
					InfoList.Add(pvpDetailItem);
				}
				else
				{
					enemyDeaths += item.deadNum;
					pvpDetailItem.BackSprite = sprite_enemy;
					InfoListEnemy.Add(pvpDetailItem);
				}
			}
			// Enemy deaths come first: if enemies died 5 times and friends 3, the title reads
			// "5:3".
			Title = enemyDeaths + ":" + friendDeaths;
		}
		else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.SCUFFLE)
		{
			Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Detail");
			Is1V1 = false;
			Is2V2 = false;
			IsScuffle = true;
		}
		else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.DUEL)
		{
			Is1V1 = true;
			Is2V2 = false;
			IsScuffle = false;
			Title = "0:0";
			PvpDetailItem duelItem = new PvpDetailItem
			{
				UserID = string.Empty,
				Name = string.Empty,
				Score = 0,
				Dead = 0,
				StateColor = whiteColor
			};
			InfoList.Add(duelItem);
		}
	}

	/// <summary>
	/// Grows InfoList to at least one row per record but never shrinks it, so rows past datas.Count
	/// keep their old values. The backing box is 100 plus 50 per record, e.g. 4 records give a
	/// height of 300.
	/// </summary>
	private void RefreshScuffleScore(List<ScufflePlaneRecord> datas)
	{
		int count = InfoList.Count;
		int boxHeight = 100;
		if (count < datas.Count)
		{
			for (int i = 0; i < datas.Count - count; i++)
			{
				PvpDetailItem item = new PvpDetailItem();
				InfoList.Add(item);
			}
		}
		for (int j = 0; j < datas.Count; j++)
		{
			PvpDetailItem detailItem = InfoList.GetItem(j);
			ScufflePlaneRecord scufflePlaneRecord = datas[j];
			// The name is matched by alias, while the friend sprite is chosen by id, so the two
			// checks are independent.
			if (scufflePlaneRecord.Alais == UserProfile.inst.UserAlias)
			{
				detailItem.Name = scufflePlaneRecord.Alais;
			}
			else
			{
				detailItem.Name = LocalizeUtils.GetEnemyPlaneName(scufflePlaneRecord.Alais);
			}
			detailItem.Dead = scufflePlaneRecord.Deaths;
			detailItem.Score = scufflePlaneRecord.Kills;
			detailItem.StateColor = Color.white;
			if (scufflePlaneRecord.Id == UserProfile.inst.id.ToString())
			{
				detailItem.BackSprite = sprite_friend;
			}
			else
			{
				detailItem.BackSprite = sprite_enemy;
			}
			boxHeight += 50;
		}
		scuffleBoxBack.height = boxHeight;
	}

	/// <summary>
	/// Depends on InfoList already holding a row at index 0, which only the duel branch of
	/// InitPlayerInfoItems adds. The enemy row is created on the first call and reused after. The
	/// title puts enemy deaths first: enemy killed twice and player once gives "2:1".
	/// </summary>
	private void RefreshDuelScore(DuelScoreData scoreData, string playerName)
	{
		PvpDetailItem item = InfoList.GetItem(0);
		item.Name = playerName;
		item.Score = scoreData.kills;
		item.Dead = scoreData.killedTimes;
		item.BackSprite = sprite_friend;
		item.StateColor = Color.white;
		PvpDetailItem pvpDetailItem = null;
		if (InfoListEnemy.Count == 0)
		{
			pvpDetailItem = new PvpDetailItem();
			InfoListEnemy.Add(pvpDetailItem);
		}
		else
		{
			pvpDetailItem = InfoListEnemy.GetItem(0);
		}
		pvpDetailItem.Name = LocalizeUtils.GetEnemyPlaneName(scoreData.enemyName);
		pvpDetailItem.Score = scoreData.enemyKills;
		pvpDetailItem.Dead = scoreData.enemyKilledTimes;
		pvpDetailItem.BackSprite = sprite_enemy;
		pvpDetailItem.StateColor = Color.white;
		Title = scoreData.enemyKilledTimes + ":" + scoreData.killedTimes;
	}

	/// <summary>
	/// For each row, scans every player for a matching UserID and updates that row. Rows with no
	/// matching player keep their old values, and death totals count only matched rows.
	/// </summary>
	private void RefreshPvpScore()
	{
		if (MonoSingleton<BeforeGameInfo>.inst.PvpMode && PvpController.Exist)
		{
			List<PlayerInfo> allBattlePlayer = PvpController.Inst.GetAllBattlePlayer();
			int enemyDeaths = 0;
			int friendDeaths = 0;
			for (int i = 0; i < InfoList.Count + InfoListEnemy.Count; i++)
			{
				foreach (PlayerInfo item in allBattlePlayer)
				{
					PvpDetailItem pvpDetailItem = null;
					// Indexes run through InfoList first and then InfoListEnemy: with 2 friend
					// rows, i = 2 maps to enemy row 0.
					pvpDetailItem = ((i >= InfoList.Count) ? InfoListEnemy.GetItem(i - InfoList.Count) : InfoList.GetItem(i));
					if (pvpDetailItem == null || !(pvpDetailItem.UserID == item.id))
					{
						continue;
					}
					pvpDetailItem.Score = item.killNum;
					pvpDetailItem.Dead = item.deadNum;
					if (item.camp == MonoSingleton<GameInfo>.inst.camp)
					{
						friendDeaths += item.deadNum;
						pvpDetailItem.BackSprite = sprite_friend;
					}
					else
					{
						enemyDeaths += item.deadNum;
						pvpDetailItem.BackSprite = sprite_enemy;
					}
					// Disconnected players' rows are dimmed with grayColor; all others are reset
					// to white.
					if (PhotonDataMgr.inst.IsDisconnectedPlayer(item.id))
					{
						pvpDetailItem.StateColor = grayColor;
					}
					else
					{
						pvpDetailItem.StateColor = Color.white;
					}
				}
			}
			Title = enemyDeaths + ":" + friendDeaths;
		}
	}

	public void OnTapClose()
	{
	}

	/// <summary>
	/// Scuffle and duel send a request message and update later, when the reply reaches the
	/// listeners added in Awake; 1v1 and 2v2 update at once. isBlook sets only whether the tap hint
	/// shows.
	/// </summary>
	public void OnBringInPvpResultDetailPage(bool isBlook)
	{
		if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.SCUFFLE)
		{
			Messenger.Broadcast("RequestRefreshScuffleScore");
		}
		else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.DUEL)
		{
			Messenger.Broadcast("RequestRefreshDuelScore");
		}
		else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1 || MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
		{
			RefreshPvpScore();
		}
		if (isBlook)
		{
			ShowTapText = true;
		}
		else
		{
			ShowTapText = false;
		}
	}

	/// <summary>
	/// Sets the title's visibility, color and text before playing the tween forward, so it starts
	/// with the new values; resultLabel must carry a UIPlayTween component.
	/// </summary>
	public void PlayResultTitle(string text, Color color)
	{
		VisableResultTitle = true;
		ResultTitleColor = color;
		ResultTitleText = text;
		resultLabel.GetComponent<UIPlayTween>().Play(true);
	}
}
