/*
 * Init sets a radar unit up by grade. It sets the grade on the unit's RadarUnitAction, then copies
 * that grade's HP and missile-lock interference values into the unit's properties.
 */
using UnityEngine;

public class RadarUnitControl : MonoBehaviour
{
	private UnitManager unitManager;

	public Vector3 modelOffset = new Vector3(0, 0, 0);

	public void Init(int grade)
	{
		unitManager = gameObject.GetComponent<UnitManager>();
		// Init requires this object's UnitManager to hold a RadarUnitAction; otherwise the cast
		// throws.
		RadarUnitAction ruAction = (RadarUnitAction)unitManager.unitAction;

		ruAction.SetGrade(grade);
		RadarUnitAttr ruAttr = DataMgrSingleton<EtcUnitAttrMgr>.Inst.GetRadarUnitAttr(grade);

		UnitProperty unitProperty = ruAction.unitProperty;
		unitProperty.OriginalHP = ruAttr.hp;
		// HP starts full, equal to the grade's configured value.
		unitProperty.HP = unitProperty.OriginalHP;
		unitProperty.interferMLockRng = ruAttr.iMissileLockRange;
		unitProperty.interferMLockSpd = ruAttr.iMissileLockSpeed;
		unitProperty.interferMTraceAbility = ruAttr.iMissileTraceAbility;
	}
}
