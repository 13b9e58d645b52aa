/*
 * Owns a warship's child batteries and its destruction sequence. Awake gathers the cannon and
 * missile controls. Init grades as many of each as the warship code allows, hides the rest,
 * registers the ship on radar and starts a half-second check that shows either one ship marker or
 * the child unit markers, depending on player distance. Each child destroyed by mission is removed
 * from childrenUnitList. When the last one goes, the ship broadcasts its destruction, leaves its
 * group, swaps to a ruined material and, after sinkDelay, sinks and is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Warship : MonoBehaviour
{
    public const string MSG_WarshipDestroy = "WarshipDestroy";

    [SerializeField]
    private float sinkDelay = 2f;

    [SerializeField]
    private float sinkSpeed = 3f;

    [SerializeField]
    private float height = 20;

    /// <summary>
    /// Only graded batteries are added, and the ship counts as destroyed when this list empties.
    /// </summary>
    private List<UnitManager> childrenUnitList = new List<UnitManager>();

    private CannonBatteryControl[] cannonAiArr;
    private MissileBatteryControl[] missileAiArr;

    private string warshipCode;

    private bool sinking;
    /// <summary>
    /// Measured on realtimeSinceStartup, not Time.time.
    /// </summary>
    private float disappearTime;

    [SerializeField]
    private GameObject waterWave;

    private ShipTargetRect shipTargetRect;
    private readonly float switchRadarDisSqr = 16000000;//4000m

    private enum DisplayRadar
    {
        None = 0,
        ShipRadar = 1,
        UnitRadar = 2,
    }
    private DisplayRadar displayRadar;
    private List<TargetRect> childTargetRectList = new List<TargetRect>();
    private void SwitchDisplayRadar(DisplayRadar radarType)//测试需求，只检测玩家
    {
        // Visibility is only touched when the mode actually changes, so the half-second poll does
        // no work while the player stays on one side of the threshold.
        if (radarType != displayRadar)
        {
            displayRadar = radarType;
            // The two marker kinds are exclusive: the ship marker shows at long range and the
            // child markers at short range.
            bool swhipVisiable = (radarType == DisplayRadar.ShipRadar);
            shipTargetRect.SetVisiable(swhipVisiable);

            for (int i = 0; i < childTargetRectList.Count; i++)
            {
                TargetRect childTargetRect = childTargetRectList[i];
                // Entries can be destroyed objects, which Unity's null comparison skips.
                if (childTargetRect != null)
                {
                    childTargetRect.SetVisiable(!swhipVisiable);
                }
            }
        }
    }

    

    private void DetectRadar()
    {
        if (!this.sinking)
        {
            if (MonoSingleton<GameInfo>.inst.Player != null)
            {
                float playerDisSqr = Vector3.SqrMagnitude(MonoSingleton<GameInfo>.inst.Player.transform.position - transform.position);
                // At exactly the threshold distance, the unit markers are shown.
                if (playerDisSqr > switchRadarDisSqr) 
                {
                    SwitchDisplayRadar(DisplayRadar.ShipRadar);
                }
                else
                {
                    SwitchDisplayRadar(DisplayRadar.UnitRadar);
                }
            }
        }
    }

    void Awake()
    {
        cannonAiArr = GetComponentsInChildren<CannonBatteryControl>();
        missileAiArr = GetComponentsInChildren<MissileBatteryControl>();
        gameObject.tag = "Enemy";

        // The listener added here is removed in OnDestroy, so a destroyed ship stops receiving the
        // message.
        Messenger<UnitManager>.AddListener("AIDestroyByMission", OnAIDestroyByMission);
    }

    void OnDestroy()
    {
        Messenger<UnitManager>.RemoveListener("AIDestroyByMission", OnAIDestroyByMission);
    }

    void Update()
    {
        if (sinking)
        {
            transform.Translate(-Vector3.up * sinkSpeed * Time.deltaTime);
            // Destroy takes effect at the end of the frame. Clearing sinking stops further
            // movement and any repeated Destroy call before then.
            if (Time.realtimeSinceStartup > disappearTime)
            {
                Destroy(gameObject);
                sinking = false;
            }
        }
    }

    /// <summary>
    /// Must run after Awake, which fills the battery arrays. The marker list is cleared first
    /// because each graded battery appends its marker to it.
    /// </summary>
    public void Init(string warshipCode, int cannonLev, int missileLev)
    {
        this.warshipCode = warshipCode;
        childTargetRectList.Clear();

        InitCannonBattery(cannonLev);
        InitMissileBattery(missileLev);

        Radar.AddOtherUnitInRadar(this.gameObject, PlayerType.Enemy);

        GameObject objTargetRect = PoolManager.inst.Spawn("ShipTargetRectPool", Vector3.zero, Quaternion.identity);
        shipTargetRect = objTargetRect.GetComponent<ShipTargetRect>();
        shipTargetRect.InitTarget(transform);

        InvokeRepeating("DetectRadar",0,0.5f);//提高雷达检测频率
    }

    private void InitCannonBattery(int grade)
    {
        int amount = DataMgrSingleton<LabWeaponAttrMgr>.Inst.GetCannonAmount(warshipCode);
        int count = 0;

        if (cannonAiArr != null) {
            foreach (CannonBatteryControl obj in cannonAiArr) {
                // The first amount controls, in GetComponentsInChildren order, are graded. For
                // example, an amount of 3 with 5 controls grades the first 3 and deactivates the
                // last 2.
                if (count < amount) {
                    obj.Init(grade);
                    childTargetRectList.Add(obj.BingUnitManager.unitAction.targetRect);
                    childrenUnitList.Add(obj.BingUnitManager);
                }
                else {
                    obj.gameObject.SetActive(false);
                }

                count++;
            }
        }
    }

    private void InitMissileBattery(int grade) {
        int amount = DataMgrSingleton<LabWeaponAttrMgr>.Inst.GetMissileAmount(warshipCode);
        int count = 0;

        if (missileAiArr != null) {
            foreach (MissileBatteryControl obj in missileAiArr) {
                if (count < amount) {
                    obj.Init(grade);
                    childTargetRectList.Add(obj.BingUnitManager.unitAction.targetRect);
                    childrenUnitList.Add(obj.BingUnitManager);
                }
                else {
                    obj.gameObject.SetActive(false);
                }

                count++;
            }
        }
    }

    private void OnAIDestroyByMission(UnitManager unitManager)
    {
        // Remove returns false for units that do not belong to this ship, so messages about other
        // ships' units are ignored.
        if (childrenUnitList.Remove(unitManager))
        {
            if (childrenUnitList.Count == 0)
            {
                // The destroyed ship is credited to the last child's LastAttackerName.
                Messenger<string>.Broadcast(MSG_WarshipDestroy,unitManager.unitAction.LastAttackerName);
                Messenger<Transform>.Broadcast("RemoveWarshipFromGroup", transform);

                Invoke("DelaySinking", sinkDelay);

                Radar.RemoveOtherUnitInRadar(this.gameObject);

                ChangeToDestroyMaterial();
            }
        }
    }

    private void DelaySinking()
    {
        sinking = true;
        // Sinking lasts height / sinkSpeed seconds. With the defaults 20 / 3, that is about 6.7 s,
        // moving the ship down about 20 units before it is destroyed.
        disappearTime = Time.realtimeSinceStartup + height / sinkSpeed;

    }

    private void ChangeToDestroyMaterial()
    {
        if (waterWave != null)
        {
            waterWave.SetActive(false);
        }
        
        // The loaded material is assigned as sharedMaterial to every child renderer.
        Material shipDestroyMaterial = Resources.Load("Material/ShipRuined") as Material;
        Renderer[] rendererArr = this.gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rendererArr.Length; i++)
        {
            rendererArr[i].sharedMaterial = shipDestroyMaterial;
        }
        // DetectRadar is stopped before the marker goes back to the pool. The sinking flag is only
        // set sinkDelay later, so without this the poll would keep toggling the returned marker.
        CancelInvoke("DetectRadar");
        PoolManager.inst.Unspawn("ShipTargetRectPool", shipTargetRect.gameObject, 0);
    }
}
