/*
 * Extends RewardModel with three data-bound fields for a race level's result screen: a reward
 * hint, a race status text, and whether playing again is offered. Each field is held in an EZData
 * property, and the plain accessors read and write through that property so bound views see the
 * same value.
 */
using UnityEngine;
using EZData;

public class LevelRaceRewardModel : RewardModel
{
	#region EZData Context

	private readonly EZData.Property<string> _privateRewardHintProperty
		= new EZData.Property<string>();
	public EZData.Property<string> RewardHintProperty
	{
		get
		{
			return _privateRewardHintProperty;
		}
	}

	public string RewardHint
	{
		get { return RewardHintProperty.GetValue();}
		set { RewardHintProperty.SetValue(value);}
	}

	private readonly EZData.Property<string> _privateRaceStatusProperty
		= new EZData.Property<string>();
	public EZData.Property<string> RaceStatusProperty
	{
		get
		{
			return _privateRaceStatusProperty;
		}
	}
	
	public string RaceStatus
	{
		get { return RaceStatusProperty.GetValue();}
		set { RaceStatusProperty.SetValue(value);}
	}
	
	private readonly EZData.Property<bool> _privateCanPlayAgainProperty
		= new EZData.Property<bool>();
	public EZData.Property<bool> CanPlayAgainProperty
	{
		get
		{
			return _privateCanPlayAgainProperty;
		}
	}
	
	public bool CanPlayAgain
	{
		get { return CanPlayAgainProperty.GetValue();}
		set { CanPlayAgainProperty.SetValue(value);}
	}
	#endregion
}
