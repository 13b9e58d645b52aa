/*
 * A unit that does not move: GetSpeed returns zero. InitUnitAction swaps in the property that the
 * overridable NewProperty creates. On destruction it plays a ground explosion at its position and
 * destroys its GameObject.
 */
using UnityEngine;

// 雷达站(也是不会动、不攻击的单位的基类): 被摧毁时爆炸消失
public class RadarUnitAction : UnitActionBase
{
	protected virtual UnitProperty NewProperty()
	{
		return new UnitProperty();
	}

	public override void InitUnitAction(Camps camp, UnitType unitType, SpecificType specificType)
	{
		base.InitUnitAction(camp, unitType, specificType);
		unitProperty = NewProperty();
	}

	public override float GetSpeed()
	{
		return 0f;
	}

	public override void BeDestroy()
	{
		base.BeDestroy();
		ExplosionManager.inst.GroundUnitExplosion(myTransform.position);
		Destroy(gameObject);
	}
}
