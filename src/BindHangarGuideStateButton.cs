/*
 * Sends this object's tag to the hangar guider when clicked while a tutorial is running.
 */
using UnityEngine;

public class BindHangarGuideStateButton : BindHangarGuideStateObj {

    public void OnClick()
    {
        if (TutorialMgr.Inst.IsWork)
            HangarGuider.Inst.OnActiveUIObjClick(objTag);
    }
}
