/*
 * Shows a bobbing guide arrow only while the fight tutorial is in one of careState's states; in
 * any other state it hides the arrow and stops its tween. It listens for fight tutorial state
 * broadcasts between Awake and OnDestroy, and applies the current state in Start.
 */
using UnityEngine;

public class FightGuideArrow :GuideArrowBase{
    public FightTutorialState[] careState;
    void Awake() {
        Messenger<FightTutorialState>.AddListener("FTEnterState", RefreshState);
    }


    void OnDestroy() {
        Messenger<FightTutorialState>.RemoveListener("FTEnterState", RefreshState);
    }
    // Use this for initialization
    void Start() {

        RefreshState(TutorialController.CurFTState);

    }
    void RefreshState(FightTutorialState _newProccess) {
        // The resting spot is captured once, before any tween has moved the arrow, so later calls
        // keep the same target.
        if (!initPos) {
            InitTweenPoint();
        }
        
        bool result = false;
        if (careState != null)
        {
            foreach (FightTutorialState s in careState)
            {
                if (s == _newProccess)
                {
                    result = true;
                    break;
                }
            }
        }
        if (result)
        {
            if (!gameObject.activeSelf)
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
