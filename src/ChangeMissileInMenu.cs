/*
 * Shows the active missile model on both wing mounts of a plane in a menu. At Start, and whenever
 * a "SwitchMissileInMenu" message arrives, it looks up the missile's properties and its prefab
 * path for this plane code. It then destroys the previous pair of instances and creates two new
 * copies under the child transforms "ML0" and "MR0". Init should set the plane code before Start
 * runs, because the prefab path lookup uses it.
 */
using UnityEngine;
using MyDebug;

public class ChangeMissileInMenu : MonoBehaviour
{
    Transform leftMissile;
    Transform rightMissile;
    GameObject leftMissileObj;
    GameObject rightMissileObj;
    string planeCode;

    void Awake()
    {
        // The listener is added in Awake and removed in OnDestroy, so the messenger never calls
        // back into a destroyed component.
        Messenger<string>.AddListener("SwitchMissileInMenu", SwitchMissile);
    }

    void Start()
    {
        RefreshMissileModel();
    }

    void OnDestroy()
    {
        Messenger<string>.RemoveListener("SwitchMissileInMenu", SwitchMissile);
    }

    public void Init(string planeCode)
    {
        this.planeCode = planeCode;
    }

    void RefreshMissileModel()
    {
        leftMissile = transform.Find("ML0");
        rightMissile = transform.Find("MR0");
        // The mount transforms are found before the first switch, because SwitchMissile parents
        // the new instances to them.
        SwitchMissile(BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetActiveWeapon());
    }

    void SwitchMissile(string missile)
    {
        WeaponProperty wp = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(missile);
        string prefabName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetMissilPrefabPathWithPlaneCode(planeCode, missile);
        // If the id is unknown or is not a missile-type weapon, the current models stay in place
        // and only the layer is reset.
        if (wp != null && wp.weaponType == WeaponType.Missile)
        {
            DestroyObj(leftMissileObj);
            DestroyObj(rightMissileObj);
            leftMissileObj = Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(
                    prefabName)) as GameObject;
            rightMissileObj = Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(
                    prefabName)) as GameObject;

            Vector3 localScale = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneMissileScale(missile);

            leftMissileObj.transform.parent = leftMissile;
            leftMissileObj.transform.localPosition = leftMissileObj.transform.localEulerAngles = Vector3.zero;
            // Dividing by the root's x scale cancels the parent scaling, so the missile shows at
            // its configured size: a configured scale of 2 under a root scaled 4 gives a local
            // scale of 0.5.
            leftMissileObj.transform.localScale = localScale / transform.localScale.x;

            rightMissileObj.transform.parent = rightMissile;
            rightMissileObj.transform.localPosition = rightMissileObj.transform.localEulerAngles = Vector3.zero;
            rightMissileObj.transform.localScale = localScale / transform.localScale.x;
        }
        // This runs even when no model changed, and it moves the whole hierarchy, new instances
        // included, onto layer 10.
        NGUITools.SetLayer(gameObject, 10);
    }

    void DestroyObj(GameObject obj)
    {
        if (obj != null)
        {
            Destroy(obj);
        }
    }
}
