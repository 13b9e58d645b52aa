/*
 * Data context for one sub-task row: the star icon, intro text, reward text and icon, the
 * background color, plus new and completed flags and a tween signal. Each value sits in a private
 * EZData.Property that a view binds to. The plain property is a shortcut that calls GetValue or
 * SetValue on it. The class derives from Context rather than a component, so it can be created as
 * a plain object and filled by whatever builds the list.
 */
using UnityEngine;
using EZData;

public class SubtaskStatusItem : Context
{
	#region Binding Property

	private readonly EZData.Property<string> _privateStarIconProperty = new EZData.Property<string>();
	public EZData.Property<string> StarIconProperty { get { return _privateStarIconProperty; } }
	public string StarIcon
	{
		get { return StarIconProperty.GetValue(); }
		set { StarIconProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privateSubtaskIntroProperty = new EZData.Property<string>();
	public EZData.Property<string> SubtaskIntroProperty { get { return _privateSubtaskIntroProperty; } }
	public string SubtaskIntro
	{
		get { return SubtaskIntroProperty.GetValue(); }
		set { SubtaskIntroProperty.SetValue(value); }
	}


	/// <summary>
	/// Flags are bools, so a view can bind them straight to visibility or state toggles.
	/// </summary>
	private readonly EZData.Property<bool> _privateIsNewProperty = new EZData.Property<bool>();
	public EZData.Property<bool> IsNewProperty { get { return _privateIsNewProperty; } }
	public bool IsNew
	{
		get { return IsNewProperty.GetValue(); }
		set { IsNewProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privateRewardProperty = new EZData.Property<string>();
	public EZData.Property<string> RewardProperty { get { return _privateRewardProperty; } }
	public string Reward
	{
		get { return RewardProperty.GetValue(); }
		set { RewardProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privateRewardIconProperty = new EZData.Property<string>();
	public EZData.Property<string> RewardIconProperty { get { return _privateRewardIconProperty; } }
	public string RewardIcon
	{
		get { return RewardIconProperty.GetValue(); }
		set { RewardIconProperty.SetValue(value); }
	}


	/// <summary>
	/// A Unity Color rather than a sprite name, so the row background can be tinted directly.
	/// </summary>
	private readonly EZData.Property<Color> _privateBackgroundColorProperty = new EZData.Property<Color>();
	public EZData.Property<Color> BackgroundColorProperty { get { return _privateBackgroundColorProperty; } }
	public Color BackgroundColor
	{
		get { return BackgroundColorProperty.GetValue(); }
		set { BackgroundColorProperty.SetValue(value); }
	}


	private readonly EZData.Property<bool> _privateIsCompletedProperty = new EZData.Property<bool>();
	public EZData.Property<bool> IsCompletedProperty { get { return _privateIsCompletedProperty; } }
	public bool IsCompleted
	{
		get { return IsCompletedProperty.GetValue(); }
		set { IsCompletedProperty.SetValue(value); }
	}


	/// <summary>
	/// A bool that a view can bind to. Changing it through SetValue gives bound listeners a change
	/// to react to.
	/// </summary>
	private readonly EZData.Property<bool> _privateTweenSignalProperty = new EZData.Property<bool>();
	public EZData.Property<bool> TweenSignalProperty { get { return _privateTweenSignalProperty; } }
	public bool TweenSignal
	{
		get { return TweenSignalProperty.GetValue(); }
		set { TweenSignalProperty.SetValue(value); }
	}

	#endregion
}
