/*
 * Holds one player's row on the PVP scoreboard as data-bound values. The constructor copies a
 * PlayerInfo's alias, level, kill and death counts, team name, team avatar and tag, and starts
 * with the info dialog closed. OnTapInfo toggles that dialog and advances a counter on each
 * opening. PVPScorePage creates these rows, later overwrites only Kill and Death on reused rows,
 * and clears DisplayInfoDialog when it is dismissed.
 */
using UnityEngine;
using EZData;

public class PvpScoreItem : CommonItemModel {

	public Property<string> NameProperty
	{
		get
		{
			return _privateNameProperty;
		}
	}

	/// <summary>
	/// Each accessor reads and writes the readonly Property returned by the matching getter, so
	/// bound views hold one instance for the row's life.
	/// </summary>
	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}
		set
		{
			NameProperty.SetValue(value);
		}
	}
	public Property<int> LVProperty
	{
		get
		{
			return _privateLVProperty;
		}
	}

	public int LV
	{
		get
		{
			return LVProperty.GetValue();
		}
		set
		{
			LVProperty.SetValue(value);
		}
	}
	public Property<int> KillProperty
	{
		get
		{
			return _privateKillProperty;
		}
	}

	public int Kill
	{
		get
		{
			return KillProperty.GetValue();
		}
		set
		{
			KillProperty.SetValue(value);
		}
	}
	public Property<int> DeathProperty
	{
		get
		{
			return _privateDeathProperty;
		}
	}

	public int Death
	{
		get
		{
			return DeathProperty.GetValue();
		}
		set
		{
			DeathProperty.SetValue(value);
		}
	}
	public Property<bool> ShowAvatarProperty
	{
		get
		{
			return _privateShowAvatarProperty;
		}
	}

	public bool ShowAvatar
	{
		get
		{
			return ShowAvatarProperty.GetValue();
		}
		set
		{
			ShowAvatarProperty.SetValue(value);
		}
	}
	public Property<string> TeamNameProperty
	{
		get
		{
			return _privateTeamNameProperty;
		}
	}

	public string TeamName
	{
		get
		{
			return TeamNameProperty.GetValue();
		}
		set
		{
			TeamNameProperty.SetValue(value);
		}
	}
	public Property<string> TeamAvatarProperty
	{
		get
		{
			return _privateTeamAvatarProperty;
		}
	}

	public string TeamAvatar
	{
		get
		{
			return TeamAvatarProperty.GetValue();
		}
		set
		{
			TeamAvatarProperty.SetValue(value);
		}
	}
	public Property<bool> DisplayInfoDialogProperty
	{
		get
		{
			return _privateDisplayInfoDialogProperty;
		}
	}

	/// <summary>
	/// DisplayInfoDialog is set from three places: false in the constructor, toggled by OnTapInfo,
	/// and forced to false by PVPScorePage on dismiss.
	/// </summary>
	public bool DisplayInfoDialog
	{
		get
		{
			return DisplayInfoDialogProperty.GetValue();
		}
		set
		{
			DisplayInfoDialogProperty.SetValue(value);
		}
	}
	public Property<string> PlayerTagProperty
	{
		get
		{
			return _privatePlayerTagProperty;
		}
	}

	public string PlayerTag
	{
		get
		{
			return PlayerTagProperty.GetValue();
		}
		set
		{
			PlayerTagProperty.SetValue(value);
		}
	}

    public Property<int> TweenDialgMsgProperty
    {
        get
        {
            return _privateTweenDialgMsgProperty;
        }
    }

    /// <summary>
    /// TweenDialgMsg is never reset here, so it only grows with each opening of the dialog.
    /// </summary>
    public int TweenDialgMsg
    {
        get
        {
            return TweenDialgMsgProperty.GetValue();
        }
        set
        {
            TweenDialgMsgProperty.SetValue(value);
        }
    }

	

	/// <summary>
	/// The tag gets a "#" prefix: a playerTag of 123 gives "#123". A null tag gives just "#",
	/// because concatenating null in C# adds nothing.
	/// </summary>
	public PvpScoreItem(PlayerInfo playerInfo) {
		Name = playerInfo.alias;
		LV = playerInfo.level;
		Kill = playerInfo.killNum;
		Death = playerInfo.deadNum;
		TeamName = playerInfo.teamName;
		TeamAvatar = playerInfo.teamAvatar;
		// ShowAvatar is computed once here. If TeamName is changed later, ShowAvatar does not
		// follow.
		ShowAvatar = !string.IsNullOrEmpty (TeamName); // 有队伍名称的显示
		DisplayInfoDialog = false;
		PlayerTag = "#" + playerInfo.playerTag;
	}

    /// <summary>
    /// The new value is always the opposite of oldV, so the check passes only on a closed-to-open
    /// change. Starting closed with counter 0, tap gives open and 1, tap gives closed and still 1,
    /// tap gives open and 2.
    /// </summary>
    public void OnTapInfo()
    {
        bool oldV = this.DisplayInfoDialog;
        this.DisplayInfoDialog = !oldV;
        if (!oldV && this.DisplayInfoDialog)
        {
            TweenDialgMsg++;
        }
    }

	#region Private
	/// <summary>
	/// The backing fields are readonly and created before the constructor body runs, so the setters
	/// used there already have a Property to write to.
	/// </summary>
	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<int> _privateLVProperty = new Property<int>();

	private readonly Property<int> _privateKillProperty = new Property<int>();

	private readonly Property<int> _privateDeathProperty = new Property<int>();

	private readonly Property<bool> _privateShowAvatarProperty = new Property<bool>();

	private readonly Property<string> _privateTeamNameProperty = new Property<string>();

	private readonly Property<string> _privateTeamAvatarProperty = new Property<string>();

	private readonly Property<bool> _privateDisplayInfoDialogProperty = new Property<bool>();

	private readonly Property<string> _privatePlayerTagProperty = new Property<string>();

	private readonly Property<int> _privateTweenDialgMsgProperty = new Property<int>();
	#endregion
}
