/*
 * Holds inspector references to a scroll bar and a slide-hint object.
 */
using UnityEngine;
public class StorePageSlideHint : MonoBehaviour
{
    public UIScrollBar scrollBar;
    public GameObject slideHint;
}
