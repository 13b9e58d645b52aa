/*
 * Moves a pooled cannon shell straight ahead and resolves what it hits. InitBullet copies speed,
 * range, damage and collider size from a CannonProperty and records the attacker. MoveForward then
 * resets the flight, and Update advances the shell until its flight time is spent and returns it
 * to "CannonPool". Only shells marked local react to triggers: they create a water, terrain or
 * unit explosion and, for enemy units, hand damage to a Lua-side function. The shell also goes
 * back to the pool whenever LevelManager.IsInLevel4 is false, and after any hit that passes the
 * filters.
 */
using UnityEngine;
using CYBEVIO;
using XLua;
using Utils = CYBEVIO.Utils;

/// <summary>
/// 弹管-炸弹的运动，轨迹。
/// </summary>
[Hotfix]
public class BulletMove : MonoBehaviour
{
    public Transform myTransform;
    public BoxCollider myCollider;
    public float bulletSpeed = 2000f;
    public float damage = 5f;
    /// <summary>
    /// 炸弹伤害的发出者的对象（角色对象）
    /// </summary>
    public Transform attackerTrans;
    /// <summary>
    /// 炸弹伤害的发出者的名字
    /// </summary>
    public string damageName;
    public float flyTime;
    public float distance = 1500;
    public bool isLocal = false;
    private bool move = true;
    // 碰撞半径
    public float colliderSize = 20;
    /// <summary>
    /// 炮口
    /// </summary>
    public string alias = string.Empty;

    /// <summary>
    /// The attacker's tag, copied in InitBullet. Utils.IsEnemyTag compares it with the hit
    /// collider's tag to decide whether to deal damage.
    /// </summary>
    private string damagerTag = string.Empty;
    private CannonProperty cannonProperty;
    /// <summary>
    /// Set by the first trigger that passes the filters, so a shell explodes or deals damage at
    /// most once. It also stops translation in Update.
    /// </summary>
    private bool isHit;

    // 发射该子弹的单位
    private UnitManager attackerUnitManger;


    void Awake()
    {
        Messenger<string>.AddListener(EventName.PreLoadLevel, OnPreLoadLevel);
    }

    void OnDestroy()
    {
        Messenger<string>.RemoveListener(EventName.PreLoadLevel, OnPreLoadLevel);
    }

    /// <summary>
    /// Must be called after InitBullet. Flight time is range divided by speed, e.g. distance 1500
    /// at speed 2000 gives 0.75 s. isHit and move are reset here because shells are reused from the
    /// pool.
    /// </summary>
    public void MoveForward()
    {
        myCollider.size = Vector3.one * colliderSize;
        flyTime = distance / bulletSpeed;
        isHit = false;
        move = true;
    }

    void Update()
    {
        // A shell is returned to the pool as soon as this check fails, even in mid-flight.
        if (!LevelManager.IsInLevel4())
        {
            EndMoveForward();
            return;
        }
        if (move)
        {
            // The check comes before the move, so the last frame can overshoot the range. Example:
            // flyTime 0.01 with deltaTime 0.02 still moves the shell 0.02 × speed.
            if (flyTime > 0)
            {
                if (!isHit)
                {
                    myTransform.Translate(0, 0, bulletSpeed * Time.deltaTime);
                }
                flyTime -= Time.deltaTime;
            }
            else
            {
                move = false;
                EndMoveForward();
            }
        }
    }

    /// <summary>
    /// 释放
    /// </summary>
    private void Release()
    {
        cannonProperty = null;
        attackerTrans = null;
        attackerUnitManger = null;
    }

    void OnPreLoadLevel(string levelName)
    {
        // Once "Level2_3D" starts loading, pooled shells no longer refer to the attacker, its
        // UnitManager or its cannon data.
        if (levelName == "Level2_3D")
        {
            Release();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Shells that are not local ignore triggers entirely and just fly until their time runs
        // out.
        if (!isLocal)
        {
            return;
        }

        if (BattleManager.IsGameOver)
        {
            return;
        }

        // A shell never reacts to its own attacker, whether the hit collider is the attacker
        // itself or something under the attacker as root.
        if (col.transform.root == attackerTrans
            || col.transform == attackerTrans)
        {
            return;
        }
        if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.LABS_NAVAL_BATTLE)
        {
            //海战时，子弹不应碰到自己阵营的物体
            if (col.gameObject.layer == 9)
            {
                return;
            }

            //碰撞到敌方舰船时，如果是加农炮或面炮，应该忽略碰撞
            if (col.gameObject.layer == 10)
            {
                // Layer-10 colliders that share the attacker's tag are skipped only when their
                // UnitManager is a cannon or missile battery. Other units on that layer fall
                // through to the hit logic.
                if (col.CompareTag(damagerTag))
                {
                    UnitManager unitMgr = col.GetComponent<UnitManager>();
                    if (unitMgr != null)
                    {
                        if (unitMgr.unitAction.specificType == SpecificType.CannonBattery
                            || unitMgr.unitAction.specificType == SpecificType.MissileBattery)
                        {
                            return;
                        }
                    }
                }
            }
        }

        if (!isHit)
        {
            isHit = true;
            if (col.gameObject.layer == 4)
            {
                Vector3 pos = myTransform.position;
                // The water explosion keeps the shell's x and z but sits one unit above the water
                // collider. Example: a shell at (10,-3,5) hitting water at y 0 explodes at
                // (10,1,5).
                pos.y = col.transform.position.y + 1;
                ExplosionManager.inst.CannonToWaterExplosion(pos);
            }
            else if (col.gameObject.layer == 11)
            {
                ExplosionManager.inst.CannonToTerrainExplosion(myTransform.position);
            }
            else
            {
                bool isDamageUnit = false;
                // The collider's own tag is checked first, then its root's tag. This way a hit on
                // an untagged child collider still counts when the root carries an enemy tag.
                isDamageUnit = Utils.IsEnemyTag(damagerTag, col.tag);
                if (!isDamageUnit && col.transform.root != null)
                {
                    isDamageUnit = Utils.IsEnemyTag(damagerTag, col.transform.root.tag);
                }

                if (isDamageUnit)
                {
                    // Damage is applied only while LocalNetWorkUnblock returns true. Otherwise the
                    // shell is still consumed, with no damage and no explosion.
                    if (MonoSingleton<PhotonOpMgr>.inst.LocalNetWorkUnblock())
                    {
                        ApplyDamage(col.transform);
                        if (col.transform.root.gameObject != MonoSingleton<GameInfo>.inst.Player)
                        {
                            // The explosion is placed randomly within 8 units of the target's
                            // position. It is skipped when the target is the local player.
                            ExplosionManager.inst.CannonExplosion(col.transform.position + Random.insideUnitSphere * 8, base.transform.rotation);
                        }
                    }
                }
            }
            EndMoveForward();
        }
    }

    /// <summary>
    /// Uses the collider's own UnitManager if it has one, otherwise the root's. After damage, a hit
    /// on the player shakes the camera and broadcasts PlayerBeHitByCannon, which BulletHoleControl
    /// listens for. A shell fired by the player broadcasts PlayerCannonHitTarget.
    /// </summary>
    void ApplyDamage(Transform target)
    {
        Transform bulletTarget;
        // 如果当前目标上有UnitManger的话
        if (target.GetComponent<UnitManager>() != null)
        {
            bulletTarget = target;
        }
        else
        {
            bulletTarget = target.root;
        }
        UnitManager targetUnitManger = bulletTarget.GetComponent<UnitManager>();
        // 找不到target的目标
        if (targetUnitManger == null)
        {
            MyDebug.Debug.LogWarning("bullet hit null target : " + target.gameObject.name + "       tran :" + target +
                bulletTarget.gameObject.name + "   " + bulletTarget.gameObject.GetInstanceID());
            return;
        }

        ApplyDamage(targetUnitManger);

        if (targetUnitManger.gameObject == MonoSingleton<GameInfo>.inst.Player)
        {
            Messenger<ShakeType>.Broadcast(EventName.ShakeCameraBegin, ShakeType.ShootByCannon);
            Messenger.Broadcast(EventName.PlayerBeHitByCannon);
        }
        if (attackerTrans != null && attackerTrans.gameObject == MonoSingleton<GameInfo>.inst.Player)
        {
            Messenger.Broadcast(EventName.PlayerCannonHitTarget);
        }
    }

    void ApplyDamage(UnitManager targetUnitManger)
    {
        // The damage itself is worked out and applied by the Lua function manager, which receives
        // this shell and the target.
        LuaFuncMgr funcMgr = DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr;
        funcMgr.CannonApplyDamage(this, targetUnitManger);
    }

    void EndMoveForward()
    {
        move = false;
        MonoSingleton<PoolManager>.inst.Unspawn("CannonPool", gameObject);
    }

    /// <summary>
    /// 获取伤害
    /// </summary>
    /// <returns></returns>
    public float GetDamage()
    {
        // Starts from the base damage. The pierce bonus is added with probability
        // pierceDamageProb, and an active HightEnergy_Atk attribute adds base damage times its
        // factor. Example: damage 5 with a pierce bonus of 3 rolled in and a factor of 0.2 gives 5
        // + 3 + 1 = 9. Needs InitBullet to have set cannonProperty.
        float dmg = damage;

        if (cannonProperty.pierceDamage != 0 && Random.Range(0.0f, 1.0f) < cannonProperty.pierceDamageProb)
        {
            dmg += cannonProperty.pierceDamage;
        }

        if (attackerUnitManger != null && attackerUnitManger.unitAction != null && attackerUnitManger.unitAction.unitProperty != null && attackerUnitManger.unitAction.IsSpecialAttrActive(PlaneAttrType.HightEnergy_Atk))
        {
            dmg += damage * attackerUnitManger.unitAction.unitProperty.HightEnergy_Atk;
        }
        return dmg;
    }

    /// <summary>
    /// Run before MoveForward on every spawn. attackerTrans must not be null, since its name, tag
    /// and UnitManager are read here. alias is cleared so a reused shell keeps no old value.
    /// </summary>
    public void InitBullet(Transform attackerTrans, CannonProperty cannonProperty, bool isLocal)
    {
        this.cannonProperty = cannonProperty;
        this.damage = cannonProperty.damage;
        this.isLocal = isLocal;
        this.bulletSpeed = cannonProperty.speed;
        this.attackerTrans = attackerTrans;
        this.distance = cannonProperty.distance;
        this.colliderSize = cannonProperty.colliderSize;
        this.damageName = attackerTrans.name;
        this.damagerTag = attackerTrans.tag;
        alias = string.Empty;

        attackerUnitManger = attackerTrans.GetComponent<UnitManager>();
    }
}
