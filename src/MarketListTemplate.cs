/*
 * Instantiates market list items and wires each copy to shared scene objects before binding it to
 * its data context. Nested templates whose Template points at the new root are pointed back at the
 * prefab. Drag-scroll components that lack a scroll view get ScrollView, and empty slide hints get
 * the hint object and scroll bar.
 */
using UnityEngine;
using EZData;

public class MarketListTemplate : ListItemTemplate
{
    public UIScrollView ScrollView;
    public UIScrollBar ScrollBar;
    public GameObject storeHintObject;

    public override GameObject Instantiate(Context itemContext, int index)
    {
        if (Template == null)
            return null;

        var go = Instantiate(Template, Vector3.up * -2000, Quaternion.identity) as GameObject;
        var templates = go.GetComponentsInChildren<ListItemTemplate>();
        foreach (var template in templates)
        {
            if (template.Template == go) //因为最外层模板节点会被重复创建，所以原始Template丢失，手动恢复
                template.Template = Template;
        }

        foreach(var dragScroll in go.GetComponentsInChildren<UIDragScrollView>())
        {
            if (dragScroll.scrollView == null && ScrollView != null)
            {
                dragScroll.scrollView = ScrollView;
            }
                
        }


        foreach(var hint in go.GetComponentsInChildren<StorePageSlideHint>())
        {
            if(hint.slideHint == null && storeHintObject != null && ScrollBar != null)
            {
                hint.slideHint = storeHintObject;
                hint.scrollBar = ScrollBar;
            }
        }

        var tgo = go.AddComponent<ItemDataContext>();
        // The item is parented only while SetContext runs and is detached afterwards, so the
        // caller receives an unparented object.
        go.transform.parent = transform;
        tgo.SetContext(itemContext, index);
        go.transform.parent = null;
        return go;
    }

}
