/*
 * Destroys any plane that enters this trigger. It looks up the UnitManager on the collider's root
 * object and, for plane units, applies damage greater than both the original HP and the current
 * HP.
 */
using UnityEngine;

/// <summary>
/// 触发伤害
/// </summary>
public class PlaneCrashTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        GameObject hitObj = col.transform.root.gameObject;
        UnitManager unitManager = hitObj.GetComponent<UnitManager>();
        if (unitManager != null && unitManager.unitAction is PlaneActionBase)
        {
            // Damage is the larger HP value plus 10. For example, OriginalHP 100 and HP 120 give
            // 130 damage.
            float damageValue = Mathf.Max(unitManager.unitAction.unitProperty.OriginalHP, unitManager.unitAction.unitProperty.HP) + 10.0f;
            unitManager.ApplyDamage(string.Empty, damageValue, DamageSource.Unknown);
        }
    }
}
