/*
 * Shows the equipped crane-type pod of a plane in a menu, under the child transform "DC". Init
 * stores the plane code and tries a refresh, and Start finds the mount and refreshes again. A
 * "SwitchPodInMenu" message triggers a refresh only when its plane code matches this plane. A
 * refresh reads the active crane equipment id, turns its level and effect index into a prefab
 * name, and replaces the previous pod instance, or removes it when nothing is equipped.
 */
using UnityEngine;
using MyDebug;

public class ChangePodInMenu : MonoBehaviour
{

    Transform pod;
    GameObject podObj;
    string planeCode;

    void Awake()
    {
        Messenger<string>.AddListener("SwitchPodInMenu", OnActiveCrane);
    }

    void Start()
    {
        RefreshMissileModel();
    }

    void OnDestroy()
    {
        Messenger<string>.RemoveListener("SwitchPodInMenu", OnActiveCrane);
    }

    public void Init(string planeCode)
    {
        this.planeCode = planeCode;
        // If Init runs before Start, pod is still null and this call returns early, so the refresh
        // in Start does the work.
        OnActiveCrane(planeCode);
    }

    void RefreshMissileModel()
    {
        pod = transform.Find("DC");
        OnActiveCrane(planeCode);
    }

    void OnActiveCrane(string planeCode)
    {
      
        // Messages that name another plane are ignored.
        if (planeCode != this.planeCode)
        {
            return;
        }
        if (pod==null)
        {
            return;
        }
        string ID = EquipRecordMgr.Inst.GetActiveEquipment(planeCode, EquipmentType.crane);
  
        // An empty equipment id means no crane is equipped, so any existing pod instance is
        // removed.
        if (string.IsNullOrEmpty(ID))

        {
            DestroyObj(podObj);
            return;
        }

        EquipmentRecordIndexDetail detail = EquipmentRecordIndexDetail.DissectToDetail(ID);
        string craneId = UIDataUtils.GetCranePrefabName(detail.level, detail.effectIdx);
        SwitchPod(craneId);
    }

    void DestroyObj(GameObject obj)
    {
        if (obj != null)
        {
            Destroy(obj);
        }
    }

    void SwitchPod(string podName)
    {
        MyDebug.Debug.LogWarning("SwitchPod:" + podName);
        if (string.IsNullOrEmpty(podName))
        {
            DestroyObj(podObj);
            return;
        }
        string prefabPath = "Prefabs/PodPrefab/" + podName;
        DestroyObj(podObj);
        podObj = Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource(
                prefabPath)) as GameObject;

        // This is the inverse of the root's x scale, so the pod keeps unit size: a root scaled 2
        // gives 0.5 on each axis.
        float localScale = 1 / transform.localScale.x;
        podObj.transform.parent = pod;
        podObj.transform.localPosition = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePodPosition(podName);
        podObj.transform.localEulerAngles = Vector3.zero;
        podObj.transform.localScale = new Vector3(localScale, localScale, localScale);
        NGUITools.SetLayer(gameObject, 10);
    }
}
