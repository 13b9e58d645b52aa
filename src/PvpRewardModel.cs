/*
 * Extends BaseRewardModel with the data-bound values of a PVP result screen: title background and
 * its visibility, score text, a one-versus-one flag, game-over flag and time text, rematch
 * availability and its time text, a gray rematch state, a received-rematch flag and a subtitle.
 * Each value follows one pattern: a readonly Property backing field, a getter that exposes that
 * field for binding, and a plain accessor that calls GetValue and SetValue on it. The class has no
 * logic of its own, so every value comes from whoever fills the model.
 */
using UnityEngine;
using EZData;

public class PvpRewardModel : BaseRewardModel {
	/// <summary>
	/// Exposing the Property object lets a binding attach to it once. Setting TitleBG then changes
	/// the value the binding already holds.
	/// </summary>
	public Property<string> TitleBGProperty
	{
		get
		{
			return _privateTitleBGProperty;
		}
	}

	public string TitleBG
	{
		get
		{
			return TitleBGProperty.GetValue();
		}
		set
		{
			TitleBGProperty.SetValue(value);
		}
	}
	public Property<bool> TitleBGVisibleProperty
	{
		get
		{
			return _privateTitleBGVisibleProperty;
		}
	}

	/// <summary>
	/// Visibility is a separate bool from the sprite name, so the background can be hidden without
	/// clearing TitleBG.
	/// </summary>
	public bool TitleBGVisible
	{
		get
		{
			return TitleBGVisibleProperty.GetValue();
		}
		set
		{
			TitleBGVisibleProperty.SetValue(value);
		}
	}
	public Property<string> ScoreProperty
	{
		get
		{
			return _privateScoreProperty;
		}
	}

	/// <summary>
	/// Score is stored as ready-made text. The model does no number formatting, so any layout such
	/// as "a : b" is decided by the caller.
	/// </summary>
	public string Score
	{
		get
		{
			return ScoreProperty.GetValue();
		}
		set
		{
			ScoreProperty.SetValue(value);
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
	public Property<bool> AllGameOverProperty
	{
		get
		{
			return _privateAllGameOverProperty;
		}
	}

	public bool AllGameOver
	{
		get
		{
			return AllGameOverProperty.GetValue();
		}
		set
		{
			AllGameOverProperty.SetValue(value);
		}
	}
	public Property<string> GameOverTimeProperty
	{
		get
		{
			return _privateGameOverTimeProperty;
		}
	}

	/// <summary>
	/// Like CantRematchTime, this holds display text rather than a numeric time, so nothing here
	/// counts down.
	/// </summary>
	public string GameOverTime
	{
		get
		{
			return GameOverTimeProperty.GetValue();
		}
		set
		{
			GameOverTimeProperty.SetValue(value);
		}
	}
	public Property<bool> CanRematchProperty
	{
		get
		{
			return _privateCanRematchProperty;
		}
	}

	/// <summary>
	/// CanRematch, ShowRematchGray and RecOthersRematchAction are independent bools. The model does
	/// not keep them consistent with each other.
	/// </summary>
	public bool CanRematch
	{
		get
		{
			return CanRematchProperty.GetValue();
		}
		set
		{
			CanRematchProperty.SetValue(value);
		}
	}
	public Property<string> CantRematchTimeProperty
	{
		get
		{
			return _privateCantRematchTimeProperty;
		}
	}

	public string CantRematchTime
	{
		get
		{
			return CantRematchTimeProperty.GetValue();
		}
		set
		{
			CantRematchTimeProperty.SetValue(value);
		}
	}
	public Property<bool> ShowRematchGrayProperty
	{
		get
		{
			return _privateShowRematchGrayProperty;
		}
	}

	public bool ShowRematchGray
	{
		get
		{
			return ShowRematchGrayProperty.GetValue();
		}
		set
		{
			ShowRematchGrayProperty.SetValue(value);
		}
	}

	public Property<bool> RecOthersRematchActionProperty
	{
		get
		{
			return _privateRecOthersRematchActionProperty;
		}
	}

	public bool RecOthersRematchAction
	{
		get
		{
			return RecOthersRematchActionProperty.GetValue();
		}
		set
		{
			RecOthersRematchActionProperty.SetValue(value);
		}
	}

    public Property<string> SubTitleProperty
    {
        get
        {
            return _privateSubTitleProperty;
        }
    }

    /// <summary>
    /// SubTitle is indented differently from the other members but follows the same getter/accessor
    /// pattern.
    /// </summary>
    public string SubTitle
    {
        get
        {
            return SubTitleProperty.GetValue();
        }
        set
        {
            SubTitleProperty.SetValue(value);
        }
    }

	#region Private
	/// <summary>
	/// All eleven backing fields are readonly and created with the object, so each Property getter
	/// returns a non-null instance.
	/// </summary>
	private readonly Property<string> _privateTitleBGProperty = new Property<string>();

	private readonly Property<bool> _privateTitleBGVisibleProperty = new Property<bool>();

	private readonly Property<string> _privateScoreProperty = new Property<string>();

	private readonly Property<bool> _privateIs1V1Property = new Property<bool>();

	private readonly Property<bool> _privateAllGameOverProperty = new Property<bool>();

	private readonly Property<string> _privateGameOverTimeProperty = new Property<string>();

	private readonly Property<bool> _privateCanRematchProperty = new Property<bool>();

	private readonly Property<string> _privateCantRematchTimeProperty = new Property<string>();

	private readonly Property<bool> _privateShowRematchGrayProperty = new Property<bool>();

	private readonly Property<bool> _privateRecOthersRematchActionProperty = new Property<bool>();

	private readonly Property<string> _privateSubTitleProperty = new Property<string>();
	#endregion
}
