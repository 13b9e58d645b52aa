/*
 * Holds the end-of-match reward figures as bindable properties for a result screen: the wave
 * reached, remaining armor, cannon hit rate, play time and the amounts of each reward kind. Each
 * value lives in a private EZData.Property that views bind to. The matching plain property is a
 * shortcut that calls GetValue or SetValue on it. The class adds no logic of its own.
 */
using UnityEngine;
using EZData;

public class RewardModel : CommonModel
{
	#region Binding Property

	/// <summary>
	/// Wave is kept as a string rather than an int, so it can carry already formatted text.
	/// </summary>
	private readonly EZData.Property<string> _privateWaveProperty = new EZData.Property<string>();
	public EZData.Property<string> WaveProperty { get { return _privateWaveProperty; } }
	public string Wave
	{
		get { return WaveProperty.GetValue(); }
		set { WaveProperty.SetValue(value); }
	}


	private readonly EZData.Property<int> _privateArmorRemainProperty = new EZData.Property<int>();
	public EZData.Property<int> ArmorRemainProperty { get { return _privateArmorRemainProperty; } }
	public int ArmorRemain
	{
		get { return ArmorRemainProperty.GetValue(); }
		set { ArmorRemainProperty.SetValue(value); }
	}


	/// <summary>
	/// An int with no stated scale. Whoever fills it decides what the number means.
	/// </summary>
	private readonly EZData.Property<int> _privateCannonHitRateProperty = new EZData.Property<int>();
	public EZData.Property<int> CannonHitRateProperty { get { return _privateCannonHitRateProperty; } }
	public int CannonHitRate
	{
		get { return CannonHitRateProperty.GetValue(); }
		set { CannonHitRateProperty.SetValue(value); }
	}


	/// <summary>
	/// SurvivalRewardPage fills this from the total fight time cast to int, which truncates. For
	/// example, 93.7 becomes 93.
	/// </summary>
	private readonly EZData.Property<int> _privateGameTimeProperty = new EZData.Property<int>();
	public EZData.Property<int> GameTimeProperty { get { return _privateGameTimeProperty; } }
	public int GameTime
	{
		get { return GameTimeProperty.GetValue(); }
		set { GameTimeProperty.SetValue(value); }
	}


	private readonly EZData.Property<int> _privateRewardExpProperty = new EZData.Property<int>();
	public EZData.Property<int> RewardExpProperty { get { return _privateRewardExpProperty; } }
	public int RewardExp
	{
		get { return RewardExpProperty.GetValue(); }
		set { RewardExpProperty.SetValue(value); }
	}


	/// <summary>
	/// The reward amounts below are plain ints. SurvivalRewardPage copies only experience and gold;
	/// the shard, fragment and crystal amounts are not set there.
	/// </summary>
	private readonly EZData.Property<int> _privateRewardGoldProperty = new EZData.Property<int>();
	public EZData.Property<int> RewardGoldProperty { get { return _privateRewardGoldProperty; } }
	public int RewardGold
	{
		get { return RewardGoldProperty.GetValue(); }
		set { RewardGoldProperty.SetValue(value); }
	}


	private readonly EZData.Property<int> _privateRewardShardProperty = new EZData.Property<int>();
	public EZData.Property<int> RewardShardProperty { get { return _privateRewardShardProperty; } }
	public int RewardShard
	{
		get { return RewardShardProperty.GetValue(); }
		set { RewardShardProperty.SetValue(value); }
	}


	private readonly EZData.Property<int> _privateRewardFragmentProperty = new EZData.Property<int>();
	public EZData.Property<int> RewardFragmentProperty { get { return _privateRewardFragmentProperty; } }
	public int RewardFragment
	{
		get { return RewardFragmentProperty.GetValue(); }
		set { RewardFragmentProperty.SetValue(value); }
	}

	private readonly EZData.Property<int> _privateRewardCrystalProperty = new EZData.Property<int>();
	public EZData.Property<int> RewardCrystalProperty { get { return _privateRewardCrystalProperty; } }
	public int RewardCrystal
	{
		get { return RewardCrystalProperty.GetValue(); }
		set { RewardCrystalProperty.SetValue(value); }
	}

	#endregion
}
