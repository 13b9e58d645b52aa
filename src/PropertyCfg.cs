/*
 * Builds the runtime property objects for a plane, its air-to-air missile and its cannon from the
 * plane name, equipment list, technology levels, premium snapshot and plane level. ConfigPlane
 * builds the tech and equipment wrappers once and passes the same pair to three builders. Each
 * builder makes its own PlaneAttrCalc, sets plane, equipment, tech, premium and level bonuses (and
 * the weapon for missile and cannon), then reads totals through GetAttr. Some fields come from the
 * shared UtilArgs table or fixed constants instead of the calculator, and ConfigSpyPlane fills
 * movement and HP of an existing PlaneProperty from an AI grade table.
 */
using System.Collections.Generic;

/// <summary>
/// 属性配置工具类
/// </summary>
public class PropertyCfg
{
	/// <summary>
	/// 量化飞机/导弹/炮弹的属性
	/// </summary>
    public static void ConfigPlane(ref PlaneProperty planeProperty, ref MissileProperty missilePropertyToAir, ref CannonProperty cannonProperty,
					ref TechPropertyWrapper techWrapper, ref EquipmentAttrWrapper equipWrapper,
                    string planeName, string missileName, string cannonName,
                    List<string> equipList, Dictionary<int, int> technology, PremiumSnapshot premiumSnapshot, int planeLevel)
    {
		//TechPropertyWrapper csv配置
		techWrapper = new TechPropertyWrapper(planeName, technology);
		
		//EquipmentAttrWrapper csv配置
		equipWrapper = new EquipmentAttrWrapper(planeName, equipList);

		//plane属性量化
		planeProperty = ConfigPlaneProperty(planeName, equipWrapper, techWrapper, premiumSnapshot, planeLevel);
		//missile属性量化
		missilePropertyToAir = ConfigMissilePropertyToAir(planeName, equipWrapper, techWrapper, missileName, premiumSnapshot, planeLevel);
		//cannon属性量化
		cannonProperty = ConfigCannonProperty(planeName, equipWrapper, techWrapper, cannonName, premiumSnapshot, planeLevel);
    }
	
	/// <summary>
	/// (量化)PlaneProperty
	/// </summary>
    private static PlaneProperty ConfigPlaneProperty(string planeCode, EquipmentAttrWrapper equip, TechPropertyWrapper tech, PremiumSnapshot premiumSnapshot, int planeLevel)
    {
        PlaneProperty pp = new PlaneProperty();
        // A fresh calculator per builder keeps bonuses from leaking between plane, missile and
        // cannon; all bonus sources are set before the first GetAttr read.
        PlaneAttrCalc attrCalc = new PlaneAttrCalc(planeCode);
        attrCalc.SetEquipment2(equip); //装备加成
        attrCalc.SetTech2(tech); //科技加成
		attrCalc.SetPremium(premiumSnapshot); //月卡加成
		// SetWeapon is not called here, so these plane totals carry no weapon bonuses.
		attrCalc.SetPlaneLevel(planeLevel);
		/*--设置Plane属性值(总)--*/
		pp.rotateSpeed = attrCalc.GetAttr(PlaneAttrType.Agility); //rotateSpeed
		pp.acceleration = attrCalc.GetAttr(PlaneAttrType.Acc); //加速度
		pp.OriginalHP = attrCalc.GetAttr(PlaneAttrType.Armor); //hp
		// The plane starts at full HP.
		pp.HP = pp.OriginalHP; //HP
		pp.normalSpeed = attrCalc.GetAttr(PlaneAttrType.Speed); //速度
		// With normalSpeed 50 and AccArg 1.5, maxSpeed is 75.
		pp.maxSpeed = pp.normalSpeed * DataMgrSingleton<UtilArgs>.Inst.AccArg;//正常速度 * 加速
		// minSpeed falls as normalSpeed rises: with SpeedDownBasic 2 and SpeedDownArg 100, a
		// normalSpeed of 50 gives 2 + 2 = 4.
		pp.minSpeed = DataMgrSingleton<UtilArgs>.Inst.SpeedDownBasic + DataMgrSingleton<UtilArgs>.Inst.SpeedDownArg / pp.normalSpeed;//0次方/速度减速 -(-7+(数值*0.8))/127
		pp.nowSpeed = pp.normalSpeed; //当前速度
		pp.energyAddPerSec = attrCalc.GetAttr(PlaneAttrType.EnergyRec); //energy recover speed
		pp.armorRecoverPerSec = attrCalc.GetAttr(PlaneAttrType.ArmorRec); //armor(hp) recover speed
		pp.missileDmgReduce = attrCalc.GetAttr(PlaneAttrType.MDmgRdc); //减伤（导弹）
		pp.cannonDmgReduce = attrCalc.GetAttr(PlaneAttrType.CDmgRdc); //减伤（火炮）
		pp.LowEnergy_EnergyRec = attrCalc.GetAttr(PlaneAttrType.LowEnergy_EnergyRec);
		pp.HighEnergy_DmgRdc = attrCalc.GetAttr(PlaneAttrType.HighEnergy_DmgRdc);
		pp.Aero_DmgRdc = attrCalc.GetAttr(PlaneAttrType.Aero_DmgRdc);
		pp.LowArmor_DmgRdc = attrCalc.GetAttr(PlaneAttrType.LowArmor_DmgRdc);
		pp.HightEnergy_Atk = attrCalc.GetAttr(PlaneAttrType.HightEnergy_Atk);
		pp.HighArmor_EnergyRec = attrCalc.GetAttr(PlaneAttrType.HighArmor_EnergyRec);
		pp.dodgeMotionSpd = attrCalc.GetAttr(PlaneAttrType.DodgeMotionSpd); //宙斯盾动作速度

        // Stall speed is a fixed 80 for every plane, not taken from the calculator or UtilArgs.
        pp.lostSpeedSpeed = 80; //失速速度

		// These dfm values come only from UtilArgs, so equipment, tech, premium and level do not
		// change them.
		pp.dfmStorageDistance = DataMgrSingleton<UtilArgs>.Inst.DfmDistance;
		pp.dfmStorageTime = DataMgrSingleton<UtilArgs>.Inst.DfmStorageEnergyTime;
		pp.dfmFollowTime = DataMgrSingleton<UtilArgs>.Inst.DfmMaxTraceTime;
		pp.dfmFollowAngle = DataMgrSingleton<UtilArgs>.Inst.DfmTraceAnglePerSecond;
		pp.dfmMissileAngleAdd = DataMgrSingleton<UtilArgs>.Inst.DfmMissileAngleAdd;
		// Flame tracer count and cooldown are fixed constants.
		pp.flameTracerAmount = 1;
		pp.flameTracerColdTime = 30;

		/*--设置Plane属性值(依赖其它--*/
		pp.maxEnergy = attrCalc.GetAttr(PlaneAttrType.Energy); //最大能量
		// Energy starts full.
		pp.nowEnergy = pp.maxEnergy; //当前能量

		// 干扰炸弹相关
		pp.interferMTraceAbility = attrCalc.GetAttr(PlaneAttrType.eMTraceAbilityRdc);
		pp.interferMLockRng = attrCalc.GetAttr(PlaneAttrType.eMLockRngRdc);
		pp.interferMLockSpd = attrCalc.GetAttr(PlaneAttrType.eMLockSpdRdc);

		return pp;
    }
	
	/// <summary>
	/// (量化)PlaneProperty中的MissileProperty - toAir
	/// </summary>
	public static MissileProperty ConfigMissilePropertyToAir(string planeCode, 
													EquipmentAttrWrapper equip, 
													TechPropertyWrapper tech, 
													string missileCode, 
													PremiumSnapshot premiumSnapshot, 
													int planeLevel)
	{
		MissileProperty mp = new MissileProperty();
        PlaneAttrCalc attrCalc = new PlaneAttrCalc(planeCode);
        attrCalc.SetEquipment2(equip); //装备加成
        attrCalc.SetTech2(tech); //科技加成
		// Adds the missile's own bonuses on top of the plane, equipment and tech ones; WeaponProp
		// is read below only when it is non-null.
		attrCalc.SetWeapon(missileCode); //武器加成
		attrCalc.SetPremium(premiumSnapshot); //月卡加成
		attrCalc.SetPlaneLevel(planeLevel);
		/*--设置Missile属性值--*/
		mp.targetType = TargetType.AIR;
		mp.name = missileCode;
        mp.damage = attrCalc.GetAttr(PlaneAttrType.MDmg); //伤害
        mp.traceAbility = attrCalc.GetAttr(PlaneAttrType.MTraceAbility); //跟踪能力
        mp.lockDistance = attrCalc.GetAttr(PlaneAttrType.MLockRng); //锁定距离

		// Overwrites the distance read above with the PvP-scaled value.
		mp.lockDistance = ModifyMissileLockDisByGameMode(mp.lockDistance);
        // 电磁伤害的放到这里来量化

        if (attrCalc.WeaponProp != null)
        {
            // Probability comes straight from the weapon's extra attribute, while damage is the
            // calculator total; both keep their defaults when WeaponProp is null.
            mp.elecDamageProb = attrCalc.WeaponProp.GetExtraAttrValue(WeaponPropertyType.MElecDmg).prob;
            mp.elecDamage = attrCalc.GetAttr(PlaneAttrType.MElecDmg);
        }

		float lockspd = attrCalc.GetAttr(PlaneAttrType.MLockSpd);
		// Turns a per-second rate into a duration: a lock speed of 0.5 gives a 2 second lock time;
		// reloadTime below works the same way.
		mp.lockTime = 1.0f / lockspd;
		float reloadspd = attrCalc.GetAttr(PlaneAttrType.MReloadSpd);
        mp.reloadTime = 1.0f / reloadspd;

        mp.x2DamageProbability = attrCalc.GetAttr(PlaneAttrType.CritProb); //暴击率
        mp.speed = attrCalc.GetAttr(PlaneAttrType.MSpd); //速度
        mp.speedup = attrCalc.GetAttr(PlaneAttrType.MAcc); //加速度
        mp.colliderSize = attrCalc.GetAttr(PlaneAttrType.MPrecision); //精度
        
		// Loadout values are fixed: one lock target, two hang points split one left and one right,
		// and a 7 second life.
		mp.canLockCount = 1;
		mp.maxHangCount = 2;
        mp.liveTime = 7;
		mp.forecastRate = 1f;		
		// The missile count comes from the missile record manager for this code, not from the
		// calculator.
		mp.count = BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetAmountLeftWithConsume(missileCode);
		mp.leftHangCount = 1;
        mp.rightHangCount = 1;
		mp.maxRotateAngle = attrCalc.GetAttr(PlaneAttrType.MTraceAngMax);
		if (attrCalc.WeaponProp != null)
		{
			// Read directly from WeaponProp rather than through GetAttr.
			mp.paramY = attrCalc.WeaponProp.GetAttrValue(WeaponPropertyType.MParamY);

			mp.traceAbilityAdd = attrCalc.WeaponProp.GetAttrValue(WeaponPropertyType.MTraceAbilityAdd);
		}

        return mp;
	}



	/// <summary>
	/// （量化）PlaneProperty中的CannonProperty
	/// </summary>
	public static CannonProperty ConfigCannonProperty(string planeCode, 
													EquipmentAttrWrapper equip, 
													TechPropertyWrapper tech, 
													string cannonCode, 
													PremiumSnapshot premiumSnapshot, 
													int planeLevel)
    {
        CannonProperty cp = new CannonProperty();
        PlaneAttrCalc attrCalc = new PlaneAttrCalc(planeCode);
        attrCalc.SetEquipment2(equip); //装备加成
        attrCalc.SetTech2(tech); //科技加成
		// Adds the cannon's own bonuses before any cannon value is read.
		attrCalc.SetWeapon(cannonCode); //武器加成
		attrCalc.SetPremium(premiumSnapshot); //月卡加成
		attrCalc.SetPlaneLevel(planeLevel);
		/*--设置Cannon属性值--*/
		cp.damage = attrCalc.GetAttr(PlaneAttrType.CDmg); //伤害
        cp.colliderSize = attrCalc.GetAttr(PlaneAttrType.CPrecision); //精度
        cp.hotTime = attrCalc.GetAttr(PlaneAttrType.CHotThreshold); //过热风险时间

		if (attrCalc.WeaponProp != null)
		{
			// Pierce values are set only when WeaponProp is non-null, otherwise they keep their
			// defaults.
			cp.pierceDamageProb = attrCalc.WeaponProp.GetExtraAttrValue(WeaponPropertyType.CPierceDmg).prob; //穿透概率
            cp.pierceDamage = attrCalc.GetAttr(PlaneAttrType.CPierceDmg); //穿透伤害   
		}

		float coldSpd = attrCalc.GetAttr(PlaneAttrType.CColdSpd);
		// A cooling speed of 0.25 gives a coldTime of 4 seconds.
		cp.coldTime = 1.0f / coldSpd;
        cp.distance = attrCalc.GetAttr(PlaneAttrType.CFireRng); //射击距离
        cp.speed = attrCalc.GetAttr(PlaneAttrType.CSpd); //速度
        cp.name = cannonCode; //cannon的名字

		// The cannon count comes from the cannon record manager for this code.
		cp.count = BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetAmountLeftWithConsume(cannonCode);
		// A fire frequency of 10 gives 0.1 seconds between shots.
		cp.sparkInterval = 1.0f / attrCalc.GetAttr(PlaneAttrType.CFreq);

		return cp;
	}

	/// <summary>
	/// 是否是对人模式，导弹索敌距离有调整
	/// </summary>
	private static float ModifyMissileLockDisByGameMode(float sourceDis)
	{
		float resultValue = sourceDis;
		// With no BeforeGameInfo instance the game counts as not PvP and the distance is returned
		// unchanged; in PvP a scale of 0.8 turns 1000 into 800.
		if (MonoSingleton<BeforeGameInfo>.inst != null && MonoSingleton<BeforeGameInfo>.inst.PvpMode)
		{
			resultValue *= DataMgrSingleton<UtilArgs>.Inst.PvpMissileLockDisScale;
		}

		return resultValue;
	}

	/// <summary>
	/// 配置敌方侦察机
	/// </summary>
	public static void ConfigSpyPlane(int grade, PlaneProperty planeProperty)
	{
		// Only rotation, HP, and the speed fields are overwritten; every other field keeps what
		// the caller set, and attributes missing for the grade fall back to defaults.
		AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr(grade);
		planeProperty.rotateSpeed = aiAttr.GetAttrValueOrDefault(PlaneAttrType.Agility); //rotateSpeed
        planeProperty.OriginalHP = aiAttr.GetAttrValueOrDefault(PlaneAttrType.Armor); //hp
		planeProperty.HP = planeProperty.OriginalHP; //HP
		planeProperty.normalSpeed = aiAttr.GetAttrValueOrDefault(PlaneAttrType.Speed); //速度
		// Same speed formulas as ConfigPlaneProperty, but fed from the grade table.
		planeProperty.maxSpeed = planeProperty.normalSpeed * DataMgrSingleton<UtilArgs>.Inst.AccArg;//正常速度 * 加速
		planeProperty.minSpeed = DataMgrSingleton<UtilArgs>.Inst.SpeedDownBasic + DataMgrSingleton<UtilArgs>.Inst.SpeedDownArg / planeProperty.normalSpeed;//0次方/速度减速 -(-7+(数值*0.8))/127
		planeProperty.nowSpeed = planeProperty.normalSpeed; //当前速度
	}
}
