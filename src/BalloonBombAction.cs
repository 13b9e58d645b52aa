// 气球炸弹: 撞上敌方飞机时爆炸(见 BalloonBombControl)
public class BalloonBombAction : RadarUnitAction
{
	/// <summary>
	/// The cast holds only if unitProperty came from NewProperty below; any other UnitProperty
	/// throws InvalidCastException.
	/// </summary>
	public BalloonBombProperty BombProperty
	{
		get { return (BalloonBombProperty)unitProperty; }
	}

	protected override UnitProperty NewProperty()
	{
		return new BalloonBombProperty();
	}
}
