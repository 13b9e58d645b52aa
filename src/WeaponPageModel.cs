/*
 * Holds the weapon shop page's bindable state: the selected tab, the two tab labels, the cannon
 * and missile item tables, and an index used to signal icon tweens. ClickButton1 and ClickButton2
 * select tab 1 or 2 and then call NotifyIconTween, which republishes the selected index through
 * IconTweenMsgIdx.
 */
using UnityEngine;
using EZData;

/// <summary>
/// 武器商店模型.
/// </summary>
public class WeaponPageModel : BasePageModel
{
    #region IndexSelect

    /// <summary>
    /// 1 means the cannon tab and 2 the missile tab; WeaponPageLogic listens to this property's
    /// OnChange to swap grids.
    /// </summary>
    private readonly EZData.Property<int> _privateButtonActiveIndexProperty = new EZData.Property<int>();
    /// <summary>
    /// 激活的按钮.
    /// </summary>
    /// <value>The button active index.</value>
    public EZData.Property<int> ButtonActiveIndexProperty
    {
        get
        {
            return this._privateButtonActiveIndexProperty;
        }
    }
    public int ButtonActiveIndex
    {
        get
        {
            return this.ButtonActiveIndexProperty.GetValue();
        }
        set
        {
            this.ButtonActiveIndexProperty.SetValue(value);
        }
    }


    private readonly EZData.Property<string> _privateButton1LabelProperty = new EZData.Property<string>();
    /// <summary>
    /// 按钮1文本.
    /// </summary>
    /// <value>The button1 label.</value>
    public EZData.Property<string> Button1LabelProperty
    {
        get
        {
            return this._privateButton1LabelProperty;
        }
    }
    public string Button1Label
    {
        get
        {
            return this.Button1LabelProperty.GetValue();
        }
        set
        {
            this.Button1LabelProperty.SetValue(value);
        }
    }


    private readonly EZData.Property<string> _privateButton2LabelProperty = new EZData.Property<string>();
    /// <summary>
    /// 按钮2文本.
    /// </summary>
    /// <value>The button2 label.</value>
    public EZData.Property<string> Button2LabelProperty
    {
        get
        {
            return this._privateButton2LabelProperty;
        }
    }
    public string Button2Label
    {
        get
        {
            return this.Button2LabelProperty.GetValue();
        }
        set
        {
            this.Button2LabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The index is set first so that NotifyIconTween publishes the new tab number.
    /// </summary>
    public void ClickButton1()
    {
        ButtonActiveIndex = 1;
        NotifyIconTween();
    }

    public void ClickButton2()
    {
        ButtonActiveIndex = 2;
        NotifyIconTween();
    }
    #endregion

    #region Tables
    /// <summary>
    /// Filled by WeaponPageLogic.OnCreate with one WeaponItemModel per cannon code.
    /// </summary>
    private readonly Collection<CommonItemModel> _privateTable = new Collection<CommonItemModel>(false);
    /// <summary>
    /// 炮弹表.
    /// </summary>
    /// <value>The table.</value>
    public Collection<CommonItemModel> Table
    {
        get
        {
            return this._privateTable;
        }
    }

    /// <summary>
    /// Filled the same way as Table, with missile codes.
    /// </summary>
    private readonly Collection<CommonItemModel> _privateTable2 = new Collection<CommonItemModel>(false);
    /// <summary>
    /// 导弹表.
    /// </summary>
    /// <value>The table2.</value>
    public Collection<CommonItemModel> Table2
    {
        get
        {
            return this._privateTable2;
        }
    }

    private readonly EZData.Property<int> _privateIconTweenMsgIdxProperty = new EZData.Property<int>();
    /// <summary>
    /// 动画消息消费者
    /// </summary>
    /// <value>The icon tween message index.</value>
    public EZData.Property<int> IconTweenMsgIdxProperty
    {
        get
        {
            return this._privateIconTweenMsgIdxProperty;
        }
    }
    public int IconTweenMsgIdx
    {
        get
        {
            return this.IconTweenMsgIdxProperty.GetValue();
        }
        set
        {
            this.IconTweenMsgIdxProperty.SetValue(value);
        }
    }

    /// <summary>
    /// 通知图片播放动画
    /// </summary>
    public void NotifyIconTween()
    {
        // Writing -1 before the real index makes the property always pass through a different
        // value, so a listener sees a change even when the same tab is notified twice; for
        // example, tab 2 goes 2, then -1, then 2.
        IconTweenMsgIdx = -1;
        IconTweenMsgIdx = ButtonActiveIndex;
    }
    #endregion
}
