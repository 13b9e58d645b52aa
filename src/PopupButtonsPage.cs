/*
 * Base popup of action buttons shown next to a list item. Visibility is held in a bindable
 * property, and the popup hides on a tap or click outside itself and tagged items, while its
 * scroll view is dragged, when a "HidePopupPage" broadcast arrives, and when it is disabled. Awake
 * caches the transform and the sprite's starting position, which AdjustPosition uses to keep the
 * sprite within the screen's height. When the play tween finishes, the panel is marked dirty.
 */
using UnityEngine;
using MiniJSON;
using MyDebug;

/// <summary>
/// 小红旗弹窗界面
/// </summary>
public abstract class PopupButtonsPage : EZData.MonoBehaviourContext
{
    public int baseHeigh = 610;//基础高度
    public int addHeigh = 110;//增加高度
    public Transform anchor;
    public UIGrid grid;
    public UISprite sprite;
    public int id;
    public int teamId;
    public ServerRegion region;
    public string fromPage;
    public string fromSubPage;
    public UIScrollView scrollView;
    public Collider2D myCollider;
    public UISimplePlayTween playTween;
    public UIPanel panel;
    public string checkTag = "ChatItem";
    public PanelDepthController depthController;

    /// <summary>
    /// Keeping visibility in a property lets bound views react when it changes.
    /// </summary>
    readonly EZData.Property<bool> _privatePopupButtonVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> PopupButtonVisibleProperty //弹窗界面可见状态属性，主要用于处理非脚本调用
    {
        get
        {
            return _privatePopupButtonVisibleProperty;
        }
    }

    //通过隐藏特性隐藏界面
    public bool PopupButtonVisible
    {
        get
        {
            return PopupButtonVisibleProperty.GetValue();
        }
        set
        {
            PopupButtonVisibleProperty.SetValue(value);
        }
    }

    public void ClickSprite()
    {
        PopupButtonVisible = false;
    }

    void OnEnable()
    {
        // These handlers are removed in OnDisable, and disabling also hides the popup, so it never
        // reappears visible.
        ExtFingerGestures.OnTapEvt += OnTapEvt;
        UICamera.onClick += onClick;
        Messenger.AddListener("HidePopupPage", HidePopupPage);
    }
    void OnDisable()
    {
        ExtFingerGestures.OnTapEvt -= OnTapEvt;
        UICamera.onClick -= onClick;
        Messenger.RemoveListener("HidePopupPage", HidePopupPage);
        PopupButtonVisible = false;
    }
    /// <summary>
    /// 当触碰事件时处理隐藏按钮
    /// </summary>
    /// <param name="gesture"></param>
    void OnTapEvt(TapGesture gesture)
    {
        var hitCheck = CheckHit(gesture.Position, myCollider, checkTag);
        if (hitCheck == true)
        {
            return;
        }
        PopupButtonVisible = false;
    }

    /// <summary>
    /// 当点击事件时处理隐藏按钮 
    /// </summary>
    /// <param name="go"></param>
    void onClick(GameObject go)
    {
        // Clicks on the popup's own collider or on tagged items keep it open.
        if (go.CompareTag(checkTag) || go.GetComponent<BoxCollider2D>() == myCollider)
        {
            return;
        }
       PopupButtonVisible = false;
    }

    /// <summary>
    /// 检测射线
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="myCollider"></param>
    /// <param name="checkTag"></param>
    /// <returns></returns>
    protected bool CheckHit(Vector2 startPos, Collider2D myCollider, string checkTag)
    {
        // Converts the tap's screen position to a world point with the current UI camera, so the
        // 2D overlap test runs in world space.
        Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(startPos.x, startPos.y, -100f));
        Vector2 rayPos = new Vector3(pos.x, pos.y);
        //使用Physics2D.OverlapPointAll检测物体碰撞
        Collider2D[] hits = Physics2D.OverlapPointAll(rayPos, 256);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i] != null)
            {
                GameObject go = hits[i].gameObject;
                UIWidget widget = go.GetComponent<UIWidget>();
                if (widget != null)
                {
                    // Hidden widgets and widgets whose hitCheck rejects the point don't count as
                    // hits, so taps through them still close the popup.
                    if (!widget.isVisible) continue;
                    if (widget.hitCheck != null && !widget.hitCheck(pos)) continue;
                }
                else
                {
                    UIRect rect = NGUITools.FindInParents<UIRect>(go);
                    // A collider without a widget is skipped when its nearest parent rect is
                    // nearly transparent (alpha under 0.001).
                    if (rect != null && rect.finalAlpha < 0.001f) continue;
                }

                if (hits[i] == myCollider)
                {
                    return true;
                }
                else
                {
                    if (hits[i].CompareTag(checkTag))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private Transform myTrans;
    private Vector3 spriteLocalPosition;
    void Awake()
    {
        EventDelegate.Add(playTween.onFinished, OnTweenFinished);
        // AdjustPosition always starts from this cached position, so its shifts never add up over
        // repeated calls.
        spriteLocalPosition = sprite.transform.localPosition;
        myTrans = transform;
    }

	void Update()
	{
		if (scrollView != null) {
			if(scrollView.isDragging)
			{
				PopupButtonVisible = false;
			}
		}
	}
	
	public void HidePopupPage(){
		PopupButtonVisible = false;		
	}

    protected void AdjustPosition()
    {
        if (sprite != null)
        {
            // Resetting first makes the clamp work from the sprite's original position each time.
            sprite.transform.localPosition = spriteLocalPosition;
            // GetSides gives the left, top, right and bottom sides in myTrans space; index 1 is
            // the top and index 3 is the bottom.
            Vector3[] corners = sprite.GetSides(myTrans);
            int height = MonoSingleton<UIRootManager>.inst.ActiveHeight;
            float bottom = height * -0.5f + 10f;
            float top = height * 0.5f - 10f;
            // With ActiveHeight 720, the limits are 350 and -350; a top at 380 moves the sprite
            // down 30. Only one side is corrected, and the top wins if both are outside.
            if (corners[1].y > top)
            {
                sprite.transform.localPosition += new Vector3(0f, (top - corners[1].y), 0f);
            }
            else if (corners[3].y < bottom)
            {
                sprite.transform.localPosition += new Vector3(0f, (bottom - corners[3].y), 0f);
            }
        }
    }

    private void OnTweenFinished()
    {
        panel.SetDirty();
    }
}
