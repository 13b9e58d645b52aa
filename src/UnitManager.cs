/*
 * Front component for a unit. InitUnitManager finds the sibling UnitActionBase and initializes it.
 * For units other than the player, it also adds a MissileTargetManager, copies the lock
 * interference values into it and broadcasts AIUnitInit. Damage, HP rate and speed are passed
 * straight through to the unit action.
 */
using UnityEngine;

// 战斗单位的入口: 初始化单位行为, 转发伤害, 供导弹锁定
public class UnitManager : MonoBehaviour
{
	public UnitActionBase unitAction;
	private MissileTargetManager missileTargetManager;

	public bool IsDied
	{
		// The unit counts as dead once HP reaches zero or goes below it.
		get { return unitAction.unitProperty.HP <= 0f; }
	}

	public void InitUnitManager(UnitType unitType, SpecificType specificType, Camps camp, string alias = "")
	{
		unitAction = GetComponent<UnitActionBase>();
		unitAction.unitAlias = alias;
		unitAction.InitUnitAction(camp, unitType, specificType);
		if (unitType == UnitType.Player)
		{
			return;
		}
		missileTargetManager = gameObject.AddComponent<MissileTargetManager>();
		UpdateMissileTargetManagerAttr();
		Messenger<UnitManager, PlayerType>.Broadcast("AIUnitInit", this, unitAction.playerType);
	}

	public void UpdateMissileTargetManagerAttr()
	{
		UnitProperty property = unitAction.unitProperty;
		// Can be called again after the properties change. It does nothing for the player, which
		// has no manager, or while unitProperty is unset.
		if (missileTargetManager != null && property != null)
		{
			missileTargetManager.interferMLockRng = property.interferMLockRng;
			missileTargetManager.interferMLockSpd = property.interferMLockSpd;
		}
	}

	public bool CanBeLockedBy(TargetType attackerCareType)
	{
		// The player has no MissileTargetManager, so it can never be locked.
		return missileTargetManager != null && missileTargetManager.CanBeLockedBy(attackerCareType);
	}

	public void ApplyDamage(string attackerName, float damage, DamageSource damageSource)
	{
		unitAction.ApplyDamage(attackerName, damage, damageSource);
	}

	public float GetHpRate()
	{
		return unitAction.GetHpProgress();
	}

	public float GetSpeed()
	{
		return unitAction.GetSpeed();
	}
}
