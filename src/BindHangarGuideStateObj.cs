/*
 * Shows or hides an object according to the hangar guide state, and spawns a guide marker under an
 * anchor the first time the object is shown. Awake subscribes to state broadcasts and Start
 * applies the current state, so the object matches both the state already active and any later
 * change; OnDestroy removes the listener.
 */
using UnityEngine;

public class BindHangarGuideStateObj : MonoBehaviour {

    public HangarGuideState[] careState;

    public bool reverse = false; // ture :在其他状态下
    public bool controlVisibility = false;
    public string objTag = string.Empty;

    public GameObject guideObjPrefab = null;
    public GameObject guideObjAnchor = null;
    public GameObject guideObj = null;

    void Awake()
    {
        Messenger<HangarGuideState>.AddListener("HGEnterState", RefreshState);
    }

    void OnDestroy()
    {
        Messenger<HangarGuideState>.RemoveListener("HGEnterState", RefreshState);
    }


    void Start()
    {

        RefreshState(HangarGuider.Inst.CurHGState);

    }

    void RefreshState(HangarGuideState _newProccess)
    {
        if (controlVisibility)
        {
            bool result = IsCareState(_newProccess);
            gameObject.SetActive(result);
            // guideObj is created only once and reused on later visits, taking the anchor's
            // position, rotation and scale.
            if (result && guideObj == null && guideObjPrefab != null && guideObjAnchor != null)
            {
                guideObj = Object.Instantiate(guideObjPrefab) as GameObject;
                guideObj.transform.parent = guideObjAnchor.transform;
                guideObj.transform.localScale = Vector3.one;
                guideObj.transform.localPosition = Vector3.zero;
                guideObj.transform.localRotation = Quaternion.identity;
            }
        }
    }

    public bool IsCareState(HangarGuideState _state)
    {
        bool result = false;
        foreach (HangarGuideState s in careState)
        {
            if (s == _state)
            {
                result = true;
                break;
            }
        }
        // reverse flips the match, so the object shows in every state that is not listed.
        if (reverse)
            result = !result;
        return result;
    }
}
