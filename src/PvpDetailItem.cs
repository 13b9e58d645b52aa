/*
 * Holds one player's row of PvP match statistics as data-bindable values for an EZData view: user
 * id, nickname, kill count, death count, a state colour and a background sprite name. Each value
 * lives in a readonly Property<T> that a view binds to. A matching plain property reads and writes
 * it through GetValue and SetValue, so assigning Score or Name updates the bound Property rather
 * than a separate field.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Pvp内战细节 context类
/// </summary>
public class PvpDetailItem : Context
{
	/// <summary>
	/// Public reference to the player's PlayerInfo; nothing in this class reads or assigns it, so
	/// whoever fills the row has to set it.
	/// </summary>
	public PlayerInfo bindInfoPack;

	/// <summary>
	/// Readonly so the Property object a view binds to is never replaced; only its value changes.
	/// </summary>
	private readonly Property<string> _privateUserIDProperty = new Property<string>();
	/// <summary>
	/// 玩家Id.
	/// </summary>
	/// <value>The user identifier.</value>
	public Property<string> UserIDProperty
	{
		get
		{
			return this._privateUserIDProperty;
		}
	}
	public string UserID
	{
		get
		{
			return this.UserIDProperty.GetValue();
		}
		set
		{
			this.UserIDProperty.SetValue(value);
		}
	}


	private readonly Property<string> _privateNameProperty = new Property<string>();
	/// <summary>
	/// 昵称.
	/// </summary>
	/// <value>The name.</value>
	public Property<string> NameProperty
	{
		get
		{
			return this._privateNameProperty;
		}
	}
	public string Name
	{
		get
		{
			return this.NameProperty.GetValue();
		}
		set
		{
			this.NameProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Score holds the kill count, as the note below says, not a points total.
	/// </summary>
	private readonly Property<int> _privateScoreProperty = new Property<int>();
	/// <summary>
	/// 击杀数.
	/// </summary>
	/// <value>The score.</value>
	public Property<int> ScoreProperty
	{
		get
		{
			return this._privateScoreProperty;
		}
	}
	public int Score
	{
		get
		{
			return this.ScoreProperty.GetValue();
		}
		set
		{
			this.ScoreProperty.SetValue(value);
		}
	}

	private readonly Property<int> _privateDeadProperty = new Property<int>();
	/// <summary>
	/// 死亡数.
	/// </summary>
	/// <value>The dead.</value>
	public Property<int> DeadProperty
	{
		get
		{
			return this._privateDeadProperty;
		}
	}
	public int Dead
	{
		get
		{
			return this.DeadProperty.GetValue();
		}
		set
		{
			this.DeadProperty.SetValue(value);
		}
	}

	private readonly Property<Color> _privateStateColorProperty = new Property<Color>();
	/// <summary>
	/// 生存状态色值.
	/// </summary>
	/// <value>The color of the state.</value>
	public Property<Color> StateColorProperty
	{
		get
		{
			return this._privateStateColorProperty;
		}
	}
	public Color StateColor
	{
		get
		{
			return this.StateColorProperty.GetValue();
		}
		set
		{
			this.StateColorProperty.SetValue(value);
		}
	}

	private readonly Property<string> _privateBackSpriteProperty = new Property<string>();
	/// <summary>
	/// 背景图.
	/// </summary>
	/// <value>The back sprite.</value>
	public Property<string> BackSpriteProperty
	{
		get
		{
			return this._privateBackSpriteProperty;
		}
	}
	public string BackSprite
	{
		get
		{
			return this.BackSpriteProperty.GetValue();
		}
		set
		{
			this.BackSpriteProperty.SetValue(value);
		}
	}
}
