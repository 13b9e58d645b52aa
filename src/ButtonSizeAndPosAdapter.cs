/*
 * Sizes a row of equal-width buttons and places one of them, the button at index, along x. It runs
 * once on Start and can be rerun from the component's context menu. The row width comes from
 * UIRootManager's ActiveWidth unless fixedTotalWidth is set. The width is written to every sprite.
 * The x offset goes either onto spritesParent or onto each sprite directly.
 */
using UnityEngine;
//此脚本挂载于释翻按钮页面的父物体上 用于按钮的大小与位置的动态调整
public class ButtonSizeAndPosAdapter : MonoBehaviour {

    /// <summary>
    /// 是否保持总宽度固定
    /// </summary>
    public bool fixedTotalWidth = false;
    /// <summary>
    /// /屏幕总宽度
    /// </summary>  
    public float totalWidth = 1920f;
    /// <summary>
    /// 容器左侧Margin
    /// </summary>  
    public float marginLeft = 15f;
    /// <summary>
    /// 容器右侧Margin
    /// </summary>
    public float marginRight = 15f;
    /// <summary>
    /// 按钮中心线横坐标
    /// </summary>
    public float rootCenter = 0f;
    /// <summary>
    /// 按钮间隙宽度
    /// </summary>
    public float gap = 5f;
    /// <summary>
    /// 按钮的总数（默认为五个按键）
    /// </summary>
    public int totalMember = 5;
    /// <summary>
    /// 从左往右的第几个按钮（从0开始计数）
    /// </summary>
    public int index;
    public UISprite[] sprites = null;
    public Transform spritesParent = null;

    // Use this for initialization
    void Start () {
        UpdateWidthAndPos();
	}
	
    /// <summary>
    /// 调整容器里按钮的大小与位置
    /// </summary>
    [ContextMenu("UpdateWidthAndPos")]
	public void UpdateWidthAndPos() {
        // 非定宽模式下，获得屏幕的realWith，也就是当前屏幕分辨率下实际宽度
        if (!fixedTotalWidth) {
            // ActiveWidth overwrites the serialized totalWidth, so the inspector value only
            // matters in fixed mode.
            totalWidth = MonoSingleton<UIRootManager>.inst.ActiveWidth;
        }
        // 设定左右为15，中间间隔5*5，算出来所有按钮加起来平均长度
        float buttonEntireWidth = totalWidth - totalMember * gap - marginLeft - marginRight;
        // 得到每个按钮的大小和初始起点
        int buttonWidth = Mathf.CeilToInt(buttonEntireWidth / totalMember);
        float rootX = 0f;
        // rootX is the first button's centre, chosen so the row is centred on rootCenter. For 4
        // buttons it sits 1.5 pitches left of centre.
        if (totalMember % 2 == 0) {
            rootX = rootCenter - (totalMember / 2.0f - 0.5f) * (buttonWidth + gap);
        }else {
            // The division is integer before the cast, so 5 buttons give 2. With width 373 and gap
            // 5, rootX = -2 * 378 = -756, and index 2 lands exactly on rootCenter.
            rootX = rootCenter - Mathf.CeilToInt((float)(totalMember / 2)) * (buttonWidth + gap);
        }
        float buttonX = rootX + index * (buttonWidth + gap);
        
        if (spritesParent != null)
        {
            Vector3 pos = spritesParent.localPosition;
            pos.x = buttonX;
            spritesParent.localPosition = pos;
        }

        for (var i = 0; i < sprites.Length; i++)
        {
            sprites[i].width = buttonWidth;
            // With a parent present the parent carries the offset, so each child's x is zeroed to
            // avoid applying it twice.
            if (spritesParent == null)
            {
                Vector3 pos = sprites[i].transform.localPosition;
                pos.x = buttonX;
                sprites[i].transform.localPosition = pos;

            }
            else
            {
                Vector3 pos = sprites[i].transform.localPosition;
                pos.x = 0;
                sprites[i].transform.localPosition = pos;
            }
        }
	}
}
