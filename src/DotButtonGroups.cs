/*
 * Forwards a click to MainPageLogic.ClickDot, passing this object's name parsed as an integer.
 */
using UnityEngine;

public class DotButtonGroups : MonoBehaviour
{
    public MainPageLogic mainPageLogic;
    private void OnClick()
    {
        int i = int.Parse(gameObject.name);
        mainPageLogic.ClickDot(i);
    }
}
