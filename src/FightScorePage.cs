/*
 * Holds the data-bound view model for an in-battle scoreboard and fills it according to game mode.
 * FightScoreItem is one row of bindable fields; FightScorePage exposes left, right and center row
 * collections plus layout flags. Awake picks the layout and seeds rows: in PVP, battle players are
 * split by camp into left and right; duel creates one empty row on each side; scuffle starts with
 * no rows. Refresh either requests scores by message for scuffle and duel, with replies arriving
 * through the RefreshScuffleScore and RefreshDuelScore listeners, or reads PVP scores directly
 * from PvpController.
 */
using UnityEngine;
using System.Collections.Generic;
using EZData;

/// <summary>
/// One scoreboard row. Each value lives in an EZData property, and the plain accessors read and
/// write through that property.
/// </summary>
public class FightScoreItem : EZData.Context
{
	private readonly EZData.Property<string> _privateUserIDProperty
		= new EZData.Property<string>();
	public EZData.Property<string> UserIDProperty
	{
		get
		{
			return _privateUserIDProperty;
		}
	}

	public string UserID
	{
		get { return UserIDProperty.GetValue();}
		set { UserIDProperty.SetValue(value);}
	}

	private readonly EZData.Property<string> _privateNameProperty
		= new EZData.Property<string>();
	public EZData.Property<string> NameProperty
	{
		get
		{
			return _privateNameProperty;
		}
	}

	public string Name
	{
		get { return NameProperty.GetValue();}
		set { NameProperty.SetValue(value);}
	}

	private readonly EZData.Property<int> _privateKillCntProperty
		= new EZData.Property<int>();
	public EZData.Property<int> KillCntProperty
	{
		get
		{
			return _privateKillCntProperty;
		}
	}
	
	public int KillCnt
	{
		get { return KillCntProperty.GetValue();}
		set { KillCntProperty.SetValue(value);}
	}

	private readonly EZData.Property<int> _privateDeadCntProperty
		= new EZData.Property<int>();
	public EZData.Property<int> DeadCntProperty
	{
		get
		{
			return _privateDeadCntProperty;
		}
	}
	
	public int DeadCnt
	{
		get { return DeadCntProperty.GetValue();}
		set { DeadCntProperty.SetValue(value);}
	}

	private readonly EZData.Property<int> _privateKillPlaneCntProperty
		= new EZData.Property<int>();
	public EZData.Property<int> KillPlaneCntProperty
	{
		get
		{
			return _privateKillPlaneCntProperty;
		}
	}
	
	public int KillPlaneCnt
	{
		get { return KillPlaneCntProperty.GetValue();}
		set { KillPlaneCntProperty.SetValue(value);}
	}

	private readonly EZData.Property<int> _privateKillShipCntProperty
		= new EZData.Property<int>();
	public EZData.Property<int> KillShipCntProperty
	{
		get
		{
			return _privateKillShipCntProperty;
		}
	}
	
	public int KillShipCnt
	{
		get { return KillShipCntProperty.GetValue();}
		set { KillShipCntProperty.SetValue(value);}
	}

	private readonly EZData.Property<Color> _privateStateColorProperty
		= new EZData.Property<Color>();
	public EZData.Property<Color> StateColorProperty
	{
		get
		{
			return _privateStateColorProperty;
		}
	}
	
	public Color StateColor
	{
		get { return StateColorProperty.GetValue();}
		set { StateColorProperty.SetValue(value);}
	}

	private readonly EZData.Property<Color> _privateBackgroundColorProperty
		= new EZData.Property<Color>();
	public EZData.Property<Color> BackgroundColorProperty
	{
		get
		{
			return _privateBackgroundColorProperty;
		}
	}
	
	public Color BackgroundColor
	{
		get { return BackgroundColorProperty.GetValue();}
		set { BackgroundColorProperty.SetValue(value);}
	}

	private readonly EZData.Property<Color> _privateLabelColorProperty
		= new EZData.Property<Color>();
	public EZData.Property<Color> LabelColorProperty
	{
		get
		{
			return _privateLabelColorProperty;
		}
	}
	
	public Color LabelColor
	{
		get { return LabelColorProperty.GetValue();}
		set { LabelColorProperty.SetValue(value);}
	}
}

public class FightScorePage : EZData.MonoBehaviourContext
{
	#region EZData Context
	
	private readonly EZData.Property<string> _privateResultTitleProperty
		= new EZData.Property<string>();
	public EZData.Property<string> ResultTitleProperty
	{
		get
		{
			return _privateResultTitleProperty;
		}
	}

	public string ResultTitle
	{
		get { return ResultTitleProperty.GetValue();}
		set { ResultTitleProperty.SetValue(value);}
	}

	/// <summary>
	/// Played by SetResultTitle after the title text and color have been set.
	/// </summary>
	[UnityEngine.SerializeField]
	private UIPlayTween resultTitleTween;

	private readonly EZData.Property<Color> _privateResultTitleColorProperty
		= new EZData.Property<Color>();
	public EZData.Property<Color> ResultTitleColorProperty
	{
		get
		{
			return _privateResultTitleColorProperty;
		}
	}
	
	public Color ResultTitleColor
	{
		get { return ResultTitleColorProperty.GetValue();}
		set { ResultTitleColorProperty.SetValue(value);}
	}

    private readonly EZData.Property<bool> _privateShowTapTextProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ShowTapTextProperty
    {
        get { return _privateShowTapTextProperty; }
    }
    public bool ShowTapText
    {
        get { return ShowTapTextProperty.GetValue(); }
        set { ShowTapTextProperty.SetValue(value); }
    }

	/// <summary>
	/// In PVP, rows for players whose camp matches the local camp; in duel, the single row for the
	/// player named in RefreshDuelScore.
	/// </summary>
	private readonly EZData.Collection<FightScoreItem> _privateLeftItemList
		= new EZData.Collection<FightScoreItem>(false);
	public EZData.Collection<FightScoreItem> LeftItemList
	{
		get
		{
			return _privateLeftItemList;
		}
	}

	/// <summary>
	/// In PVP, rows for the other camps; in duel, the single enemy row.
	/// </summary>
	private readonly EZData.Collection<FightScoreItem> _privateRightItemList
		= new EZData.Collection<FightScoreItem>(false);
	public EZData.Collection<FightScoreItem> RightItemList
	{
		get
		{
			return _privateRightItemList;
		}
	}

	/// <summary>
	/// Scuffle rows, one per record. RefreshScuffleScore creates them on demand and fills them by
	/// index.
	/// </summary>
	private readonly EZData.Collection<FightScoreItem> _privateCenterItemList
		= new EZData.Collection<FightScoreItem>(false);
	public EZData.Collection<FightScoreItem> CenterItemList
	{
		get
		{
			return _privateCenterItemList;
		}
	}

	/// <summary>
	/// IsSingleList1 is set only for scuffle and selects the center-list layout, while
	/// IsDoubleList1 is set for PVP and duel. Both are set once in InitFightScoreItems.
	/// </summary>
	private readonly EZData.Property<bool> _privateIsSingleList1Property
		= new EZData.Property<bool>();
	public EZData.Property<bool> IsSingleList1Property
	{
		get
		{
			return _privateIsSingleList1Property;
		}
	}
	
	public bool IsSingleList1
	{
		get { return IsSingleList1Property.GetValue();}
		set { IsSingleList1Property.SetValue(value);}
	}
	
	private readonly EZData.Property<bool> _privateIsDoubleList1Property
		= new EZData.Property<bool>();
	public EZData.Property<bool> IsDoubleList1Property
	{
		get
		{
			return _privateIsDoubleList1Property;
		}
	}
	
	public bool IsDoubleList1
	{
		get { return IsDoubleList1Property.GetValue();}
		set { IsDoubleList1Property.SetValue(value);}
	}

	#endregion

	#region 单例及访问
	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy. Nothing is created on access, so Inst is null
	/// while no page exists.
	/// </summary>
	private static FightScorePage _inst;
	
	public static FightScorePage Inst
	{
		get
		{
			return _inst;
		}
	}
	#endregion

	/// <summary>
	/// Background colors for friendly and enemy rows, editable in the Inspector; they default to
	/// white and red.
	/// </summary>
	public Color blueColor = Color.white;
	public Color redColor = Color.red;

	#region 消息处理
	/// <summary>
	/// InitFightScoreItems reads the game mode and, in PVP, the battle player list at this point,
	/// so that data must already be ready when the page wakes.
	/// </summary>
	void Awake()
	{
		_inst = this;
		Messenger<List<ScufflePlaneRecord>>.AddListener("RefreshScuffleScore", RefreshScuffleScore);
		Messenger<DuelScoreData, string>.AddListener("RefreshDuelScore", RefreshDuelScore);
		InitFightScoreItems();

	}

	void OnDestroy()
	{
		Messenger<List<ScufflePlaneRecord>>.RemoveListener("RefreshScuffleScore", RefreshScuffleScore);
		Messenger<DuelScoreData, string>.RemoveListener("RefreshDuelScore", RefreshDuelScore);
		_inst = null;
	}
	#endregion

	/// <summary>
	/// Updates scores for the current mode and sets ShowTapText from isBlock. In PVP the rows
	/// change at once; in scuffle and duel they change only when a RefreshScuffleScore or
	/// RefreshDuelScore message comes back.
	/// </summary>
	public void Refresh( bool isBlock )
	{
		if( MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.SCUFFLE )
		{
			Messenger.Broadcast("RequestRefreshScuffleScore");
		}
        else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.DUEL)
        {
            Messenger.Broadcast("RequestRefreshDuelScore");
        }
		else if( MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1 ||
				MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2 )
		{
			RefreshPvpScore();
		}

		ShowTapText = isBlock;
		
	}
	
	public void SetResultTitle( string text, Color color )
	{
		ResultTitle = text;
		ResultTitleColor = color;

		resultTitleTween.Play(true);
	}
	
	#region 积分变更
	/// <summary>
	/// Runs once, from Awake. The PVP check comes first, so a PVP match takes the two-column layout
	/// whatever its game mode. PVP rows start with zero kills and get their counts later from
	/// RefreshPvpScore.
	/// </summary>
	private void InitFightScoreItems()
	{
		if( (MonoSingleton<BeforeGameInfo>.inst.PvpMode) && PvpController.Exist )  // 生存赛模式，pvp
		{
			IsDoubleList1 = true;

			var playersInfo = PvpController.Inst.GetAllBattlePlayer();
			
			foreach( var player in playersInfo )
			{
				FightScoreItem item = new FightScoreItem
				{
					UserID = player.id,
					Name = player.alias,
					KillCnt = 0,
					KillPlaneCnt = 0,
					KillShipCnt = 0
				};

				// Players sharing the local camp go left; all others go right.
				if( player.camp == MonoSingleton<GameInfo>.inst.camp )
				{
					LeftItemList.Add(item);

				}
				else
				{
					RightItemList.Add(item);
				}
				
			}

		}
		else if( MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.SCUFFLE )
		{
			IsSingleList1 = true;
		}
        else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.DUEL)
        {
            // Duel uses exactly one placeholder row per side, which RefreshDuelScore later fills
            // by reading index 0 of each list.
            IsDoubleList1 = true;
            FightScoreItem item1 = new FightScoreItem
            {
                UserID = string.Empty,
                Name = string.Empty,
                KillCnt = 0,
                KillPlaneCnt = 0,
                KillShipCnt = 0
            };
            LeftItemList.Add(item1);
            FightScoreItem item2 = new FightScoreItem
            {
                UserID = string.Empty,
                Name = string.Empty,
                KillCnt = 0,
                KillPlaneCnt = 0,
                KillShipCnt = 0
            };
            RightItemList.Add(item2);
        }
	}
	
	
	/// <summary>
	/// Grows the center list to the record count, then overwrites rows by index; rows beyond the
	/// record count are left as they are. With 3 rows and 5 records, the first loop runs 5 - 3 = 2
	/// times, adding rows 3 and 4, and then all 5 rows are written in record order.
	/// </summary>
	private void RefreshScuffleScore( List<ScufflePlaneRecord> datas)
	{
		int centerListCount = CenterItemList.Count;
		if( centerListCount < datas.Count )
		{
			for( int i=0; i<datas.Count - centerListCount; i++ )
			{
				var item = new FightScoreItem();
				CenterItemList.Add( item );
			}
		}
		
		for( int i=0; i<datas.Count; i++ )
		{
			var item = CenterItemList.GetItem( i );
			var record = datas[i];
			// Rows are matched to the local player by alias. Only that row keeps the raw alias
			// with blue text on blueColor; every other row shows a localized enemy name on
			// redColor.
			if( record.Alais == UserProfile.inst.UserAlias )
			{
				item.Name = record.Alais;
				item.LabelColor = Color.blue;
				item.BackgroundColor = blueColor;
			}
            else
			{
                item.Name = LocalizeUtils.GetEnemyPlaneName(record.Alais);
				item.LabelColor = Color.white;
				item.BackgroundColor = redColor; 
			}
			item.DeadCnt = record.Deaths;
			item.KillCnt = record.Kills;
		}
	}


    /// <summary>
    /// Writes the two placeholder rows created for duel mode: the left row gets the passed player
    /// name, and the right row gets the localized enemy name.
    /// </summary>
    private void RefreshDuelScore(DuelScoreData scoreData, string playerName)
    {
        var item1 = LeftItemList.GetItem(0);
        item1.Name = playerName;
        item1.KillCnt = scoreData.kills;
        item1.DeadCnt = scoreData.killedTimes;
        item1.LabelColor = Color.blue;
        item1.BackgroundColor = blueColor;

        var item2 = RightItemList.GetItem(0);
        item2.Name = LocalizeUtils.GetEnemyPlaneName(scoreData.enemyName);
        item2.KillCnt = scoreData.enemyKills ;
        item2.DeadCnt = scoreData.enemyKilledTimes;
        item2.LabelColor = Color.white;
        item2.BackgroundColor = redColor;
    }

	/// <summary>
	/// Matches each existing row to a battle player by user ID and copies kill and death counts. No
	/// rows are added or removed here; only those built in InitFightScoreItems are updated. In the
	/// friendly list the local user's label is blue and teammates' labels are white, and every
	/// enemy row is white on redColor.
	/// </summary>
	private void RefreshPvpScore()
	{
		if( (MonoSingleton<BeforeGameInfo>.inst.PvpMode) && PvpController.Exist )
		{
			var playersInfo = PvpController.Inst.GetAllBattlePlayer();
			
			for( int i=0; i<LeftItemList.Count; i++ )  // 我方
			{
				var item = LeftItemList.GetItem(i);
				foreach( var player in playersInfo )
				{
					if(item.UserID == player.id)
					{
						item.KillCnt = player.killNum;
						item.DeadCnt = player.deadNum;

						if( item.UserID == Identifys.UserId )
						{
							item.LabelColor = Color.blue;
						}
						else
						{
							item.LabelColor = Color.white;
						}
						
						item.BackgroundColor = blueColor;
						// The first player with a matching ID wins; later entries are not
						// examined.
						break;
					}
				}	
			}

			for( int i=0; i<RightItemList.Count; i++ )  // 敌方
			{
				var item = RightItemList.GetItem(i);
				foreach( var player in playersInfo )
				{
					if(item.UserID == player.id)
					{
						item.KillCnt = player.killNum;
						item.DeadCnt = player.deadNum;
						item.LabelColor = Color.white;
						item.BackgroundColor = redColor;
						break;
					}
				}	
			}
		}
	}
	#endregion
}
