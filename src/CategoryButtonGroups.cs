/*
 * Parses this GameObject's name as a PlaneCategory and passes it to MainPageLogic; clicks are
 * ignored during tutorials.
 */
using UnityEngine;
using System;
using CYBEVIO;

public class CategoryButtonGroups : MonoBehaviour
{
    public MainPageLogic mainPageLogic;

    void OnClick()
    {
        if ( TutorialMgr.Inst.IsWork ) { return; }
        mainPageLogic.ClickCategory( (PlaneCategory)Enum.Parse( typeof( PlaneCategory ), this.gameObject.name ) );
    }
}
