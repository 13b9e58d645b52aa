/*
 * Spawns a capped number of cosmetic bullets from "FakeBulletPool" that fly from a start point
 * toward a target and return to the pool when they arrive. Spawn checks the active count against a
 * configured limit, points the bullet at the target and calls Init. Init reads the configured
 * speed and skins the bullet through BulletDisplay.
 */
using UnityEngine;

/// <summary>
/// 假的炸弹，要多少能多少
/// </summary>
public class FakeBullet : MonoBehaviour
{
    private float speed;
    private float sqrDis;
    // 起始点
    private Vector3 initPos;
    // 终点
    private Vector3 targetPos;
    private Transform myTransform;

    /// <summary>
    /// 生成
    /// </summary>
    public static void Spawn(string code, Vector3 initPos, Vector3 targetPos)
    {
        int cnt = MonoSingleton<PoolManager>.inst.GetActiveCount("FakeBulletPool");
        // When the pool already has FakeBulletCnt active bullets, the request is dropped without a
        // message.
        if (cnt < DataMgrSingleton<GameEtcCfgMgr>.Inst.FakeBulletCnt)
        {
            Quaternion initRot = Quaternion.LookRotation(targetPos - initPos);
            GameObject obj = MonoSingleton<PoolManager>.inst.Spawn("FakeBulletPool", initPos, initRot);
            obj.GetComponent<FakeBullet>().Init(code, initPos, targetPos);
        }
    }

    void Awake()
    {
        myTransform = transform;
    }

    void Update()
    {
        if (!LevelManager.IsInLevel4())
        {
            Finish();
            return;
        }
        
        myTransform.Translate(Vector3.forward * speed * Time.deltaTime);
        // 走到了终点
        if (Vector3.SqrMagnitude(myTransform.position - initPos) >= sqrDis)
        {
            Finish();
        }
    }

    void Init(string code, Vector3 initPos, Vector3 targetPos)
    {
        this.initPos = initPos;
        this.targetPos = targetPos;

        this.speed = DataMgrSingleton<GameEtcCfgMgr>.Inst.FakeBulletSpeed;
        // If the two points coincide, sqrDis is 0 and the bullet is returned on its first Update.
        this.sqrDis = Vector3.SqrMagnitude(this.targetPos - initPos);

        // 设置要用的精灵
        BulletDisplay display = GetComponent<BulletDisplay>();
        display.BindCannon(code);
    }

    void Finish()
    {
        MonoSingleton<PoolManager>.inst.Unspawn("FakeBulletPool", gameObject);
    }
}
