/*
 * Backs a versus lobby screen. VersusItemModel is one player row with bindable fields, and
 * VersusModel holds the screen-wide fields plus two row collections, Table and Table2.
 * BindPlayerInfo fills a row from a PlayerInfo and works out readiness, rematch status, host
 * marker and kick permission from Photon state. ClickBack, BeKickOut and DisconnetFromPhoton first
 * reset every row's Readying flag, then hand the leave handling to the IVersusAction in
 * versusAction, and broadcast "QuitMatch" only when it returns true. The three IVersusAction
 * classes supply that handling for auto-match, rematch and team play.
 */
using EZData;
using UnityEngine;
using System;
using MyDebug;
using Debug = MyDebug.Debug;

/// <summary>
/// One row of the lobby list; each field wraps a readonly EZData.Property, so the wrapper and the
/// ...Property getter always share one value.
/// </summary>
public class VersusItemModel: CommonItemModel
{
    /// <summary>
    /// Kept as a string, but KickOut and BindPlayerInfo parse it with int.Parse, so for a non-robot
    /// player it must hold a whole number.
    /// </summary>
    public string PhotonId
    {
        get
        {
            return this.PhotonIdProperty.GetValue();
        }
        set
        {
            this.PhotonIdProperty.SetValue(value);
        }
    }
    public EZData.Property<string> PhotonIdProperty
    {
        get
        {
            return this._privatePhotonIdProperty;
        }
    }

    public string Avatar
    {
        get
        {
            return this.AvatarProperty.GetValue();
        }
        set
        {
            this.AvatarProperty.SetValue(value);
        }
    }
    public EZData.Property<string> AvatarProperty
    {
        get
        {
            return this._privateAvatarProperty;
        }
    }

    public string Alias
    {
        get
        {
            return this.AliasProperty.GetValue();
        }
        set
        {
            this.AliasProperty.SetValue(value);
        }
    }
    public EZData.Property<string> AliasProperty
    {
        get
        {
            return this._privateAliasProperty;
        }
    }

    public int VSPoint
    {
        get
        {
            return this.VSPointProperty.GetValue();
        }
        set
        {
            this.VSPointProperty.SetValue(value);
        }
    }
    public EZData.Property<int> VSPointProperty
    {
        get
        {
            return this._privateVSPointProperty;
        }
    }

    public string MedalSprite
    {
        get
        {
            return this.MedalSpriteProperty.GetValue();
        }
        set
        {
            this.MedalSpriteProperty.SetValue(value);
        }
    }
    public EZData.Property<string> MedalSpriteProperty
    {
        get
        {
            return this._privateMedalSpriteProperty;
        }
    }

    public string Cannon
    {
        get
        {
            return this.CannonProperty.GetValue();
        }
        set
        {
            this.CannonProperty.SetValue(value);
        }
    }
    public EZData.Property<string> CannonProperty
    {
        get
        {
            return this._privateCannonProperty;
        }
    }

    public string CannonName
    {
        get
        {
            return this.CannonNameProperty.GetValue();
        }
        set
        {
            this.CannonNameProperty.SetValue(value);
        }
    }
    public EZData.Property<string> CannonNameProperty
    {
        get
        {
            return this._privateCannonNameProperty;
        }
    }

    public string Missile
    {
        get
        {
            return this.MissileProperty.GetValue();
        }
        set
        {
            this.MissileProperty.SetValue(value);
        }
    }
    public EZData.Property<string> MissileProperty
    {
        get
        {
            return this._privateMissileProperty;
        }
    }

    public string MissileName
    {
        get
        {
            return this.MissileNameProperty.GetValue();
        }
        set
        {
            this.MissileNameProperty.SetValue(value);
        }
    }
    public EZData.Property<string> MissileNameProperty
    {
        get
        {
            return this._privateMissileNameProperty;
        }
    }

    public string Plane1
    {
        get
        {
            return this.Plane1Property.GetValue();
        }
        set
        {
            this.Plane1Property.SetValue(value);
        }
    }
    public EZData.Property<string> Plane1Property
    {
        get
        {
            return this._privatePlane1Property;
        }
    }

    public string Plane1Name
    {
        get
        {
            return this.Plane1NameProperty.GetValue();
        }
        set
        {
            this.Plane1NameProperty.SetValue(value);
        }
    }
    public EZData.Property<string> Plane1NameProperty
    {
        get
        {
            return this._privatePlane1NameProperty;
        }
    }

    /// <summary>
    /// Set by BindPlayerInfo, and when it is false BindPlayerInfo leaves the row's player fields
    /// untouched; Clear sets it false on every row.
    /// </summary>
    public bool Readying
    {
        get
        {
            return this.ReadyingProperty.GetValue();
        }
        set
        {
            this.ReadyingProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> ReadyingProperty
    {
        get
        {
            return this._privateReadyingProperty;
        }
    }

    public bool Rematch
    {
        get
        {
            return this.RematchProperty.GetValue();
        }
        set
        {
            this.RematchProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> RematchProperty
    {
        get
        {
            return this._privateRematchProperty;
        }
    }

    /// <summary>
    /// Set true by BindPlayerInfo in a rematch when no player info is given or when the player is
    /// not in the rematch list.
    /// </summary>
    public bool RematchMemLeave
    {
        get
        {
            return this.RematchMemLeaveProperty.GetValue();
        }
        set
        {
            this.RematchMemLeaveProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> RematchMemLeaveProperty
    {
        get
        {
            return this._privateRematchMemLeaveProperty;
        }
    }

    /// <summary>
    /// BindPlayerInfo sets this true only when the local client is master, the room was not
    /// auto-joined and it is not a team battle; ClickStart forces it false on the first rows.
    /// </summary>
    public bool CanbeKickOut
    {
        get
        {
            return this.CanbeKickOutProperty.GetValue();
        }
        set
        {
            this.CanbeKickOutProperty.SetValue(value);
        }
    }
    public EZData.Property<bool> CanbeKickOutProperty
    {
        get
        {
            return this._privateCanbeKickOutProperty;
        }
    }

	public bool HostVivible
	{
		get
		{
			return this.HostVivibleProperty.GetValue();
		}
		set
		{
			this.HostVivibleProperty.SetValue(value);
		}
	}
	public EZData.Property<bool> HostVivibleProperty
	{
		get
		{
			return this._privateHostVivibleProperty;
		}
	}

    public Color DisplayColor
    {
        get
        {
            return this.DisplayColorProperty.GetValue();
        }
        set
        {
            this.DisplayColorProperty.SetValue(value);
        }
    }
    public EZData.Property<Color> DisplayColorProperty
    {
        get
        {
            return this._privateDisplayColorProperty;
        }
    }

	public bool Offline
	{
		get
		{
			return this.OfflineProperty.GetValue();
		}
		set
		{
			this.OfflineProperty.SetValue(value);
		}
	}
	public EZData.Property<bool> OfflineProperty
	{
		get
		{
			return this._privateOfflineProperty;
		}
	}

	/// <summary>
	/// Asks for confirmation first. The OK handler reads PhotonId when OK is pressed, not when the
	/// dialog opens, so a row rebound in between kicks the newly bound player. Cancel passes no
	/// handler.
	/// </summary>
	public void KickOut()
	{
		Debug.Log("KickOut");

        DialogPage.Show("KickOutTitle", "KickOutMsg", "Cancel", null, "OK", () =>
        {
			// int.Parse needs PhotonId to be an integer string; a value such as one starting with
			// "Robot_" makes it throw FormatException.
			MonoSingleton<PhotonOpMgr>.inst.ServerKickOutPlayer(int.Parse(this.PhotonId));

        });
	}   

    private readonly EZData.Property<string> _privatePhotonIdProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateAvatarProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateAliasProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privateVSPointProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateMedalSpriteProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateCannonProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCannonNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateMissileProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateMissileNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privatePlane1Property = new EZData.Property<string>();
    private readonly EZData.Property<string> _privatePlane1NameProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateReadyingProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateRematchProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateRematchMemLeaveProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateCanbeKickOutProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateHostVivibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<Color> _privateDisplayColorProperty = new EZData.Property<Color>();
	private readonly EZData.Property<bool> _privateOfflineProperty = new EZData.Property<bool>();
}

/// <summary>
/// Screen-wide state for the lobby. versusAction must be set for the leave methods to do anything;
/// while it is null they return without clearing rows or broadcasting.
/// </summary>
public class VersusModel : EZData.Context
{
    /// <summary>
    /// Chooses how leaving is handled, using one of the auto-match, rematch or team classes below;
    /// while it is null, the three leave methods do nothing.
    /// </summary>
    public IVersusAction versusAction = null;

    /// <summary>
    /// Plain auto-property that this class only reads, as the payload of the "QuitMatch" broadcast.
    /// </summary>
    public GameModes GameMode
    {
        get;
        set;
    }

    public string Title
    {
        get
        {
            return this.TitleProperty.GetValue();
        }
        set
        {
            this.TitleProperty.SetValue(value);
        }
    }
    public EZData.Property<string> TitleProperty
    {
        get
        {
            return this._privateTitleProperty;
        }
    }

    /// <summary>
    /// Returns the same collection every time; ClickStart expects at least one row here.
    /// </summary>
    public EZData.Collection<VersusItemModel> Table
    {
        get
        {
            return this._privateTable;
        }
    }

    /// <summary>
    /// ClickStart expects at least three rows here.
    /// </summary>
    public EZData.Collection<VersusItemModel> Table2
    {
        get
        {
            return this._privateTable2;
        }
    }


    public bool IsBeginning
    {
        get
        {
            return this.IsBeginningProperty.GetValue();
        }
        set
        {
            this.IsBeginningProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsBeginningProperty
    {
        get
        {
            return this._privateIsBeginningProperty;
        }
    }

    public string UserAlias
    {
        get
        {
            return this.UserAliasProperty.GetValue();
        }
        set
        {
            this.UserAliasProperty.SetValue(value);
        }
    }
    public EZData.Property<string> UserAliasProperty
    {
        get
        {
            return this._privateUserAliasProperty;
        }
    }

    public string UserAvatar
    {
        get
        {
            return this.UserAvatarProperty.GetValue();
        }
        set
        {
            this.UserAvatarProperty.SetValue(value);
        }
    }
    public EZData.Property<string> UserAvatarProperty
    {
        get
        {
            return this._privateUserAvatarProperty;
        }
    }

    public int SubClassMedal
    {
        get
        {
            return this.SubClassMedalProperty.GetValue();
        }
        set
        {
            this.SubClassMedalProperty.SetValue(value);
        }
    }
    public EZData.Property<int> SubClassMedalProperty
    {
        get
        {
            return this._privateSubClassMedalProperty;
        }
    }
    
    public string MedalSprite
    {
        get
        {
            return this.MedalSpriteProperty.GetValue();
        }
        set
        {
            this.MedalSpriteProperty.SetValue(value);
        }
    }
    public EZData.Property<string> MedalSpriteProperty
    {
        get
        {
            return this._privateMedalSpriteProperty;
        }
    }

    public string CannonSprite
    {
        get
        {
            return this.CannonSpriteProperty.GetValue();
        }
        set
        {
            this.CannonSpriteProperty.SetValue(value);
        }
    }
    public EZData.Property<string> CannonSpriteProperty
    {
        get
        {
            return this._privateCannonSpriteProperty;
        }
    }

    public string CannonName
    {
        get
        {
            return this.CannonNameProperty.GetValue();
        }
        set
        {
            this.CannonNameProperty.SetValue(value);
        }
    }
    public EZData.Property<string> CannonNameProperty
    {
        get
        {
            return this._privateCannonNameProperty;
        }
    }

    public string MissileSprite
    {
        get
        {
            return this.MissileSpriteProperty.GetValue();
        }
        set
        {
            this.MissileSpriteProperty.SetValue(value);
        }
    }
    public EZData.Property<string> MissileSpriteProperty
    {
        get
        {
            return this._privateMissileSpriteProperty;
        }
    }

    public string MissileName
    {
        get
        {
            return this.MissileNameProperty.GetValue();
        }
        set
        {
            this.MissileNameProperty.SetValue(value);
        }
    }
    public EZData.Property<string> MissileNameProperty
    {
        get
        {
            return this._privateMissileNameProperty;
        }
    }

    public string PlaneSprite1
    {
        get
        {
            return this.PlaneSprite1Property.GetValue();
        }
        set
        {
            this.PlaneSprite1Property.SetValue(value);
        }
    }
    public EZData.Property<string> PlaneSprite1Property
    {
        get
        {
            return this._privatePlaneSprite1Property;
        }
    }

    public string Plane1Name
    {
        get
        {
            return this.Plane1NameProperty.GetValue();
        }
        set
        {
            this.Plane1NameProperty.SetValue(value);
        }
    }
    public EZData.Property<string> Plane1NameProperty
    {
        get
        {
            return this._privatePlane1NameProperty;
        }
    }

    public string MatchBeginText
    {
        get
        {
            return this.MatchBeginTextProperty.GetValue();
        }
        set
        {
            this.MatchBeginTextProperty.SetValue(value);
        }
    }
    public EZData.Property<string> MatchBeginTextProperty
    {
        get
        {
            return this._privateMatchBeginTextProperty;
        }
    }

    public string RoomName
    {
        get
        {
            return this.RoomNameProperty.GetValue();
        }
        set
        {
            this.RoomNameProperty.SetValue(value);
        }
    }
    public EZData.Property<string> RoomNameProperty
    {
        get
        {
            return this._privateRoomNameProperty;
        }
    }

    public bool RightButtonVisible
    {
        get
        {
            return this.RightButtonVisibleProperty.GetValue();
        }
        set
        {
            this.RightButtonVisibleProperty.SetValue(value);
        }
    }
    public EZData.Property<bool> RightButtonVisibleProperty
    {
        get
        {
            return this._privateRightButtonVisibleProperty;
        }
    }

    public string RightButtonLabel
    {
        get
        {
            return this.RightButtonLabelProperty.GetValue();
        }
        set
        {
            this.RightButtonLabelProperty.SetValue(value);
        }
    }
    public EZData.Property<string> RightButtonLabelProperty
    {
        get
        {
            return this._privateRightButtonLabelProperty;
        }
    }

	public bool IsButton
	{
		get
		{
			return this.IsButtonProperty.GetValue();
		}
		set
		{
			this.IsButtonProperty.SetValue(value);
		}
	}
	public EZData.Property<bool> IsButtonProperty
	{
		get
		{
			return this._privateIsButtonProperty;
		}
	}

    /// <summary>
    /// Clears Readying on every row before delegating, so no row shows as ready even when the
    /// action keeps the player on this screen; the broadcast follows only when ClickBack returns
    /// true.
    /// </summary>
    public void ClickBack()
    {
        if (this.versusAction != null)
        {
            this.Clear();
            if (this.versusAction.ClickBack())
            {
                // The broadcast carries GameMode, which this class never sets itself, so it must
                // be assigned before any leave path runs.
                Messenger<GameModes>.Broadcast("QuitMatch", this.GameMode);
            }
        }
    }

    /// <summary>
    /// Uses the same order as ClickBack: clear rows, run the action's kick handling, broadcast only
    /// on true. The auto-match and rematch actions return false here, so only the team action leads
    /// to "QuitMatch".
    /// </summary>
    public void BeKickOut()
    {
        if (this.versusAction != null)
        {
            this.Clear();
            if (this.versusAction.BeKickOut())
            {
                Messenger<GameModes>.Broadcast("QuitMatch", this.GameMode);
            }
        }
    }

    /// <summary>
    /// Broadcasts for the team action, and for auto-match only outside offline mode; the rematch
    /// action always returns false.
    /// </summary>
    public void DisconnetFromPhoton()
    {
        if (this.versusAction != null)
        {
            this.Clear();
            if (this.versusAction.DisconnetFromPhoton())
            {
                Messenger<GameModes>.Broadcast("QuitMatch", this.GameMode);
            }
        }
    }

    /// <summary>
    /// Fills one row from info. Readying decides whether the player fields get written: when it
    /// ends false, the row keeps its previous avatar, name and loadout. The rematch flag selects
    /// how Readying is worked out.
    /// </summary>
    public void BindPlayerInfo(VersusItemModel item, PlayerInfo info, bool rematch)
    {
		// Reset on every bind; nothing in this method sets it true.
		item.Offline = false;

        item.Rematch = rematch;

        if (item.Rematch)
        {
            // With no info in a rematch, the row gets RematchMemLeave true and Readying false, so
            // the field updates below are skipped.
            if (info == null)
            {
                Debug.Log("info == null");

                item.RematchMemLeave = true;
                item.Readying = false;
            }
            else
            {
                // For a player not in the rematch list, RematchMemLeave becomes true and Readying
                // is then set true, so the player fields below are still filled.
                item.RematchMemLeave = !PhotonDataMgr.inst.IsRematchPlayer(info.photonId);

                if (item.RematchMemLeave)
                {
                   item.Readying = true;              
                }
                else
                {
                   // For a player still in the rematch, readiness comes from their stored rematch
                   // state.
                   item.Readying = PhotonDataMgr.inst.GetRematchState(info.photonId);
                }

            }

            Debug.Log("RematchMemLeave:" + item.RematchMemLeave + "  Readying:" + item.Readying);

        }
        else
        {
             // Outside a rematch, any present player counts as ready.
             item.Readying = info == null ? false : true;
        }

        // Whenever this is true, info is non-null, because both branches above set Readying false
        // when info is null.
        if (item.Readying)
        {
            int avatarId = 1;
            bool valid = false;

            // Accepts a parsed id up to 45; for example "12" is kept, while "50" or a non-numeric
            // string falls back to "1".
            if (int.TryParse(info.avatar, out avatarId)
                && avatarId <= 45)
            {
                valid = true;
            }

            item.Avatar = valid ? info.avatar : "1";
            item.PhotonId = info.photonId;
            item.Alias = info.alias;
            item.VSPoint = info.vspoint;
            // Sprite paths and localized names come from the helper classes, keyed by the plane
            // and weapon names in info.
            item.Plane1 = UIDataUtils.GetPlaneTexturePath(info.plane1);
            item.Plane1Name = LocalizeUtils.GetPlaneName(info.plane1);
            item.Cannon = UIDataUtils.GetWeaponSprite(info.cannonName);
            item.CannonName = LocalizeUtils.GetWeaponName(info.cannonName);
            item.Missile = UIDataUtils.GetWeaponSprite(info.missileName);
            item.MissileName = LocalizeUtils.GetWeaponName(info.missileName);

            // The medal icon follows the plane's category name rather than any field of info
            // directly.
            PlaneCategory planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(info.plane1);
            item.MedalSprite = UIDataUtils.GetMedalIcon(planeCategory.ToString());


			// host visible
			if (PhotonDataMgr.inst.getIsAutoJoinRoom()) {
				// In an auto-joined room no row shows the host marker.
				item.HostVivible = false;
			} else if (!info.photonId.StartsWith("Robot_")) {			
				// Ids starting with "Robot_" skip this lookup and leave HostVivible as it was;
				// other ids must parse as integers. The marker shows only when the found player is
				// the master client.
				PhotonPlayer pl = MonoSingleton<PhotonOpMgr>.inst.FindPlayer(int.Parse(info.photonId));
				if (pl != null && MonoSingleton<PhotonOpMgr>.inst.IsMasterClient (pl)) {
					item.HostVivible = true;
				} else {
					item.HostVivible = false;
				}
			} 

            
            // is master
            if (MonoSingleton<PhotonOpMgr>.inst.IsMasterClient())
            {
                // Only the master may kick, and only in a room it did not auto-join.
                if (PhotonDataMgr.inst.getIsAutoJoinRoom())
                {
                    item.CanbeKickOut = false;
                }
                else
                {
                    item.CanbeKickOut = true;

                    Debug.Log("CanbeKickOut");
                }
            }
            else
            {
                item.CanbeKickOut = false;
            }

            // Team battles override the result above, so no row can be kicked.
            if (MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle)
            {
                item.CanbeKickOut = false;
            }           
        }     
    }

    /// <summary>
    /// Resets Readying on every row of both tables and leaves the other row fields as they are.
    /// </summary>
    protected void Clear()
    {
        for (int index = 0; index < this.Table.Count; ++index)
        {
            VersusItemModel item = this.Table.GetItem(index);
            item.Readying = false;
        }
        for (int index = 0; index < this.Table2.Count; ++index)
        {
            VersusItemModel item = this.Table2.GetItem(index);
            item.Readying = false;
        }
    }

    /// <summary>
    /// Asks Photon to start the game, then hides the right button and blocks kicking on the first
    /// row of Table and the first three rows of Table2, so those collections must hold at least one
    /// and three rows.
    /// </summary>
    public void ClickStart()
    {
        MonoSingleton<PhotonOpMgr>.inst.StartGame();

        this.RightButtonVisible = false;
        this.Table.GetItem(0).CanbeKickOut = false;
        this.Table2.GetItem(0).CanbeKickOut = false;
        this.Table2.GetItem(1).CanbeKickOut = false;
        this.Table2.GetItem(2).CanbeKickOut = false;
    }

    readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    /// <summary>
    /// Both collections are created with false passed to the EZData.Collection constructor and are
    /// never replaced.
    /// </summary>
    readonly EZData.Collection<VersusItemModel> _privateTable = new EZData.Collection<VersusItemModel>(false);
    readonly EZData.Collection<VersusItemModel> _privateTable2 = new EZData.Collection<VersusItemModel>(false);
    readonly EZData.Property<bool> _privateIsBeginningProperty = new EZData.Property<bool>();

    readonly EZData.Property<string> _privateUserAliasProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateUserAvatarProperty = new EZData.Property<string>();
    readonly EZData.Property<int> _privateSubClassMedalProperty = new EZData.Property<int>();
    readonly EZData.Property<string> _privateMedalSpriteProperty = new EZData.Property<string>();

    readonly EZData.Property<string> _privateCannonSpriteProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateCannonNameProperty = new EZData.Property<string>();

    readonly EZData.Property<string> _privateMissileSpriteProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateMissileNameProperty = new EZData.Property<string>();

    readonly EZData.Property<string> _privatePlaneSprite1Property = new EZData.Property<string>();
    readonly EZData.Property<string> _privatePlane1NameProperty = new EZData.Property<string>();

    readonly EZData.Property<string> _privateMatchBeginTextProperty = new EZData.Property<string>();
    readonly EZData.Property<string> _privateRoomNameProperty = new EZData.Property<string>();

    readonly EZData.Property<bool> _privateRightButtonVisibleProperty = new EZData.Property<bool>();
    readonly EZData.Property<string> _privateRightButtonLabelProperty = new EZData.Property<string>();
	readonly EZData.Property<bool> _privateIsButtonProperty = new EZData.Property<bool>();
}

/// <summary>
/// Leave handling for auto-matched games; a true return makes VersusModel broadcast "QuitMatch".
/// </summary>
public class VersusModelAutoMatch: IVersusAction
{
    /// <summary>
    /// Always disconnects and returns true. In offline mode it also resets Photon state, stops
    /// adding virtual players and goes back a page.
    /// </summary>
    public bool ClickBack()
    {
        MonoSingleton<PhotonOpMgr>.inst.Disconnect();

        if (PhotonDataMgr.inst.getIsOfflineMode())
        {
            MonoSingleton<PhotonOpMgr>.inst.Reset();
            MonoSingleton<PhotonOpMgr>.inst.StopAutoAddVirtualPlayers();
            MonoSingleton<PageController>.inst.ClickBaseBack();
        }

        return true;
    }

    /// <summary>
    /// Does nothing and returns false, so no "QuitMatch" is broadcast.
    /// </summary>
    public bool BeKickOut()
    {
        return false;
    }

    /// <summary>
    /// In offline mode the disconnect is ignored and false is returned; otherwise state is reset,
    /// virtual players are stopped, the page is backed out and true is returned.
    /// </summary>
    public bool DisconnetFromPhoton()
    {
        if (PhotonDataMgr.inst.getIsOfflineMode())
        {
            return false;
        }

        MonoSingleton<PhotonOpMgr>.inst.Reset();
        MonoSingleton<PhotonOpMgr>.inst.StopAutoAddVirtualPlayers();
        MonoSingleton<PageController>.inst.ClickBaseBack();

        return true;
    }
}

/// <summary>
/// Leave handling for rematches; every method returns false, so VersusModel never broadcasts
/// "QuitMatch" with this action.
/// </summary>
public class VersusModelRematch: IVersusAction
{
    public bool ClickBack()
    {
        // Read before Disconnect so that the check reflects the connection as it was when back was
        // pressed.
        bool connected = MonoSingleton<PhotonOpMgr>.inst.IsConnected();

        MonoSingleton<PhotonOpMgr>.inst.Disconnect();

        // Only when there was no connection does this method itself reset, stop virtual players,
        // show the mask page and load "Level2_3D"; when connected, it only disconnects.
        if (!connected)
        {
            MonoSingleton<PhotonOpMgr>.inst.Reset();
            MonoSingleton<PhotonOpMgr>.inst.StopAutoAddVirtualPlayers();
            MonoSingleton<PageController>.inst.ClickMaskPage();
            CYBEVIO.Utils.LoadLevel("Level2_3D");
        }
            
        return false;
    }

    /// <summary>
    /// Only disconnects; no reset or scene change happens here.
    /// </summary>
    public bool BeKickOut()
    {
        MonoSingleton<PhotonOpMgr>.inst.Disconnect();


        return false;
    }

    /// <summary>
    /// Resets Photon state, stops virtual players, shows the mask page and loads "Level2_3D"
    /// whatever the connection state.
    /// </summary>
    public bool DisconnetFromPhoton()
    {
        MonoSingleton<PhotonOpMgr>.inst.Reset();
        MonoSingleton<PhotonOpMgr>.inst.StopAutoAddVirtualPlayers();
        MonoSingleton<PageController>.inst.ClickMaskPage();
        CYBEVIO.Utils.LoadLevel("Level2_3D");

        return false;
    }

}

/// <summary>
/// Leave handling for team rooms; every method returns to the chat and PVP room page and returns
/// true, so "QuitMatch" is always broadcast.
/// </summary>
public class VersusModelTeam: IVersusAction
{
    public bool ClickBack()
    {
        // Only ClickBack leaves the room explicitly; the kick and disconnect paths go straight to
        // Reset.
        MonoSingleton<PhotonOpMgr>.inst.LeftRoom();
        MonoSingleton<PhotonOpMgr>.inst.Reset();
        BackToChatAndPVPRoomPage();
        return true;		
    }

    public bool BeKickOut()
    {
        MonoSingleton<PhotonOpMgr>.inst.Reset();
        BackToChatAndPVPRoomPage();
        return true;		
    }

    public bool DisconnetFromPhoton()
    {
        MonoSingleton<PhotonOpMgr>.inst.Reset();
        BackToChatAndPVPRoomPage();
        return true;		
    }

    /// <summary>
    /// Backs out of the current page first, then opens "ChatAndPVPRoomPage" as a pop-up with no
    /// page data.
    /// </summary>
    private void BackToChatAndPVPRoomPage()
    {
        MonoSingleton<PageController>.inst.ClickBaseBack();
       	MonoSingleton<PageController>.inst.ShowPopPage("ChatAndPVPRoomPage", null);	
    }
}
