/*
 * Adds three survival-only bindings to RewardModel: the completed-wave text, whether a replay is
 * allowed and a TestFly flag. SurvivalRewardPage sets CanPlayAgain to the inverse of TestFly. All
 * three use the same Property-plus-wrapper pattern as the base model.
 */
using EZData;

public class SurvivalRewardModel : RewardModel
{
	#region Binding Property

	private readonly EZData.Property<string> _privateWaveCompleteProperty = new EZData.Property<string>();
	public EZData.Property<string> WaveCompleteProperty { get { return _privateWaveCompleteProperty; } }
	public string WaveComplete
	{
		get { return WaveCompleteProperty.GetValue(); }
		set { WaveCompleteProperty.SetValue(value); }
	}

	private readonly EZData.Property<bool> _privateCanPlayAgainProperty = new EZData.Property<bool>();
	public EZData.Property<bool> CanPlayAgainProperty { get { return _privateCanPlayAgainProperty; } }
	public bool CanPlayAgain
	{
		get { return CanPlayAgainProperty.GetValue(); }
		set { CanPlayAgainProperty.SetValue(value); }
	}

	private readonly EZData.Property<bool> _privateTestFlyProperty = new EZData.Property<bool>();
	public EZData.Property<bool> TestFlyProperty { get { return _privateTestFlyProperty; } }
	public bool TestFly
	{
		get { return TestFlyProperty.GetValue(); }
		set { TestFlyProperty.SetValue(value); }
	}
	
	#endregion
}
