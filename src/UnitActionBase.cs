/*
 * Base class for combat units. InitUnitAction stores the camp and types, marks the unit Friend or
 * Enemy by comparing its camp with GameInfo's camp, and gives every non-player unit a pooled
 * target frame. Damage is handed to a Lua function, and cannon hits set a flag that
 * isBeCannonFired reads and clears. BeDestroy removes the unit from the friend and enemy lists,
 * returns its frame to the pool, and broadcasts result and destruction messages chosen by unit
 * type.
 */
using UnityEngine;

// 战斗单位行为基类: 阵营与类型, 属性, 受伤(由 Lua 结算), 被摧毁时通知战场
public abstract class UnitActionBase : NetMonoBehaviour
{
	public string id;
	public Camps camp;
	public UnitType unitType;
	public SpecificType specificType;
	public PlayerType playerType;
	public UnitProperty unitProperty;
	public AudioSource flyAudio;
	public string unitAlias;
	public string LastAttackerName;
	public Transform target;
	public TargetRect targetRect;
	protected Transform myTransform;
	private int grade;
	private bool beCannonFired;

	// 上次读取之后是否被机炮击中
	public bool isBeCannonFired
	{
		get
		{
			// Reading resets the flag, so only the first read after a cannon hit returns true.
			bool fired = beCannonFired;
			beCannonFired = false;
			return fired;
		}
	}

	protected override void MyAwake()
	{
	}

	protected virtual string GetAlias()
	{
		return string.Empty;
	}

	public virtual void InitUnitAction(Camps camp, UnitType unitType, SpecificType specificType)
	{
		this.camp = camp;
		this.unitType = unitType;
		this.specificType = specificType;
		// Must be set before InitTarget, which receives it.
		myTransform = transform;
		playerType = camp == MonoSingleton<GameInfo>.inst.camp ? PlayerType.Friend : PlayerType.Enemy;
		// Only the local player gets no target frame; every other unit type gets one.
		if (unitType != UnitType.Player)
		{
			targetRect = MonoSingleton<PoolManager>.inst.Spawn("TargetRectPool", Vector3.zero, Quaternion.identity).GetComponent<TargetRect>();
			targetRect.InitTarget(myTransform, playerType, GetAlias(), specificType, unitType);
		}
	}

	public virtual void SetGrade(int grade)
	{
		this.grade = grade;
	}

	public int GetGrade()
	{
		return grade;
	}

	public abstract float GetSpeed();

	public virtual bool IsSpeedUp()
	{
		return false;
	}

	public virtual float GetEnergyProgress()
	{
		return 0f;
	}

	public float GetHpProgress()
	{
		// The ratio of current to original HP, clamped to 0..1: 40 of 200 gives 0.2, and negative
		// HP gives 0.
		return Mathf.Clamp01(unitProperty.HP / unitProperty.OriginalHP);
	}

	public bool IsSpecialAttrActive(PlaneAttrType attrType)
	{
		// High means progress of at least 0.8 and low means at most 0.3. For example, HP 150 of
		// 200 is 0.75, which is neither. Attribute types not listed return false.
		switch (attrType)
		{
			case PlaneAttrType.HighArmor_EnergyRec:
				return GetHpProgress() >= 0.8f;
			case PlaneAttrType.LowArmor_DmgRdc:
				return GetHpProgress() <= 0.3f;
			case PlaneAttrType.HighEnergy_DmgRdc:
			case PlaneAttrType.HightEnergy_Atk:
				return GetEnergyProgress() >= 0.8f;
			case PlaneAttrType.LowEnergy_EnergyRec:
				return GetEnergyProgress() <= 0.3f;
		}
		return false;
	}

	public virtual void ApplyDamage(string attackerName, float damage, DamageSource damageSource, bool notifyRemote = true)
	{
		// The |= keeps a cannon hit flagged until it is read, even if later damage comes from
		// other sources.
		beCannonFired |= damageSource == DamageSource.Cannon;
		// The rest of damage handling, including the notifyRemote choice, is passed to the Lua
		// function.
		DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.UnitActionBaseApplyDamage(this, attackerName, damage, damageSource, notifyRemote);
	}

	public void RefreshBlood()
	{
		if (targetRect != null)
		{
			targetRect.SetBlood(GetHpProgress());
		}
	}

	// 离开战场: 不再是目标, 释放头顶框
	public void BeDestroyByDisconnection()
	{
		UnitManager unitManager = GetComponent<UnitManager>();
		// The unit is removed from both lists because its side isn't checked here; Remove does
		// nothing for an entry that isn't in the list.
		MonoSingleton<GameInfo>.inst.enemyUnitMangerList.Remove(unitManager);
		MonoSingleton<GameInfo>.inst.friendUnitMangerList.Remove(unitManager);
		if (targetRect != null)
		{
			MonoSingleton<PoolManager>.inst.Unspawn("TargetRectPool", targetRect.gameObject);
			// Setting this to null makes a second call skip the unspawn.
			targetRect = null;
		}
	}

	public virtual void BeDestroy()
	{
		BeDestroyByDisconnection();
		// Both result messages send LastAttackerName and then this object's name.
		Messenger<string, string>.Broadcast("ApplyResult", LastAttackerName, name);
		Messenger<string, string>.Broadcast("ApplyResultFinished", LastAttackerName, name);
		if (unitType == UnitType.Player)
		{
			Messenger.Broadcast("PlayerDestroy");
		}
		else if (unitType != UnitType.RemotePlayerPlane)
		{
			Messenger<GameObject>.Broadcast("AIDestroyForRadar", gameObject);
			Messenger<UnitManager>.Broadcast("AIDestroyByMission", GetComponent<UnitManager>());
			Messenger.Broadcast("AIDestroy");
		}
		// PlaneDestroy is sent for any unit that has an id, whatever its type.
		if (!string.IsNullOrEmpty(id))
		{
			Messenger<string>.Broadcast("PlaneDestroy", id);
		}
	}
}
