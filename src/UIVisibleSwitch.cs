/*
 * Enables or disables a fixed set of NGUI widgets so they follow visibleControl.Visible, which is
 * polled every frame. The set is every UIWidget found on this object and its children at Awake,
 * minus those listed in exclude.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIVisibleSwitch : MonoBehaviour
{
    public VisibleControl visibleControl;
    public List<UIWidget> exclude = new List<UIWidget>();
    private List<UIWidget> include = new List<UIWidget>();
    private bool visible = true;
    private void Awake()
    {
        UIWidget[] array = gameObject.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < array.Length; i++)
        {
            if (!exclude.Contains(array[i]))
            {
                include.Add(array[i]);
            }
        }
    }
    private void SetVisible(bool newValue)
    {
        // Widgets are touched only when the value changes; because visible starts true, the
        // widgets are assumed to be enabled at start.
        if (visible != newValue)
        {
            visible = newValue;
            for (int i = 0;i < include.Count; ++i)
            {
                include[i].enabled = visible;
            }
        }
    }
    private void Update()
    {
        if (visibleControl != null)
        {
            SetVisible(visibleControl.Visible);
        }
    }
    
}
