/*
 * Handles a floating bomb. Start gives it a random material, and Init loads armor and damage for
 * its grade into the bomb property. When a plane from another camp touches it, the plane takes the
 * damage and the bomb destroys itself.
 */
using UnityEngine;

public class BalloonBombControl: MonoBehaviour
{
	private UnitManager unitManager;
	
	public MeshRenderer meshRender;
	
	public Material[] matArr;
	
	void Start()
	{
		SetRandomMat();
	}

	void SetRandomMat()
	{
		if(meshRender != null && matArr != null)
		{
			// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
			// Length-1. An empty array has no valid index.
			meshRender.material = matArr[Random.Range(0, matArr.Length)];
		}
	}
	
	public void Init(int grade)
	{
		this.unitManager = this.gameObject.GetComponent<UnitManager>();
		
		var action = (BalloonBombAction)this.unitManager.unitAction;
		action.SetGrade(grade);
		
		BalloonBombAttr balloonBombAttr = DataMgrSingleton<EtcUnitAttrMgr>.Inst.GetBalloonBombAttr(grade);
		
		var balloonBombProperty = action.BombProperty;
		balloonBombProperty.OriginalHP = balloonBombAttr.armor;
		// The bomb starts at full health.
		balloonBombProperty.HP = balloonBombProperty.OriginalHP;
        
		balloonBombProperty.Damage = balloonBombAttr.damage;
	}

	void OnTriggerEnter(Collider col)
	{
		// Using the root lets a hit on any child collider of a plane reach that plane's
		// UnitManager.
		Transform rootTransform = col.transform.root;
		UnitManager otherUnitManager = rootTransform.GetComponent<UnitManager>();

		if (otherUnitManager != null)
		{
			if(otherUnitManager.unitAction.unitType == UnitType.PlayerPlane || otherUnitManager.unitAction.unitType == UnitType.RemotePlayerPlane)
			{
				//collision with an object
				BalloonBombProperty balloonBombProperty = (BalloonBombProperty)this.unitManager.unitAction.unitProperty;
				float damageAmount = (float)balloonBombProperty.Damage;
				
				// Planes in the bomb's own camp pass through without effect.
				if (otherUnitManager.unitAction.camp != this.unitManager.unitAction.camp)
				{
					otherUnitManager.ApplyDamage(string.Empty, damageAmount, DamageSource.Bomb);
					// The damage is the bomb's remaining HP plus one, so its health always ends
					// below zero. For example, with HP 30 the damage is 31.
					this.unitManager.ApplyDamage(string.Empty, this.unitManager.unitAction.unitProperty.HP + 1, DamageSource.Bomb);
                    
					// The explosion effect plays only for the local player plane, not for a remote
					// one.
					if(otherUnitManager.unitAction.unitType == UnitType.PlayerPlane)
					{
						ExecuteOrder executeOrder = otherUnitManager.transform.GetComponent<ExecuteOrder>();
						if (executeOrder != null)
						{
							ExplosionManager.inst.MissileExplosionShort(executeOrder.FightRotate);
						}
					}
            	}
			}
		}
	}
}
