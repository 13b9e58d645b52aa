/*
 * Drives the same bobbing guide arrow from hangar guide states. The arrow appears and loops while
 * the current state is in careState; in any other state it is hidden and its tween is stopped.
 */
using UnityEngine;

public class GuideArrow : GuideArrowBase
{

    public HangarGuideState[] careState;
    void Awake()
    {
        Messenger<HangarGuideState>.AddListener("HGEnterState", RefreshState);
    }


    void OnDestroy()
    {
        Messenger<HangarGuideState>.RemoveListener("HGEnterState", RefreshState);
    }
    // Use this for initialization
    void Start()
    {

        RefreshState(HangarGuider.Inst.CurHGState);

    }

    void RefreshState(HangarGuideState _newProccess)
    {
        if (!initPos)
        {
            InitTweenPoint();
        }
        bool result = false;
        if (careState != null)
        {
            foreach (HangarGuideState s in careState)
            {
                if (s == _newProccess)
                {
                    result = true;
                    break;
                }
            }
        }
        // Each entry into a cared state restarts the loop from the tail point. A null or empty
        // careState keeps the arrow hidden.
        if (result)
        {
            if(!gameObject.activeSelf)
                gameObject.SetActive(true);
            transform.localPosition = tailPoint;
            JumpToTarget();
        }

        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            iTween.Stop(gameObject);
        }
    }
}
