/*
 * Drives the equipment page. It keeps a one-based focus index and a button index as bindable
 * values, builds one switch entry per equipment type, and passes the focused type on to the Cre,
 * Rep and Ins sub-models. A tap on a switch comes back through OnSwitchEvt, which stores the new
 * focus and calls Refresh again, so the switch colours and the sub-models are rebuilt together.
 * The ClickButton methods change ButtonActiveIndex and replay the icon tween. The back and market
 * actions hide the general message dialog first.
 */
using UnityEngine;
using EZData;
using MyDebug;
using Debug = MyDebug.Debug;

public class EquipmentPageModel: BasePageModel
{	
    /// <summary>
    /// Used only on the first ClickButton2 call, to position the install page, so it must be
    /// assigned before that call.
    /// </summary>
    public EquipmentPage pageLogic;

    /// <summary>
    /// Switch entries are kept and rewritten on every refresh; GetSwitchItem appends a new one only
    /// when the index asked for is not yet in the list.
    /// </summary>
    private readonly Collection<UIEquipmentSwitch> _privateSwitchGroup = new Collection<UIEquipmentSwitch>(false);
    public Collection<UIEquipmentSwitch> SwitchGroup
    {
        get
        {
            return _privateSwitchGroup;
        }
    }

    /// <summary>
    /// Cre, Rep and Ins must all be assigned before Refresh runs, because Refresh calls each of
    /// them without a null check.
    /// </summary>
    public EquipmentPageModel_Create  Cre {get;set;}

    public EquipmentPageModel_Repository Rep { get; set; }

    public EquipmentPageModel_Install Ins { get; set; }

    /// <summary>
    /// One-based: 1 selects the first type in Refresh's list, while switch entries carry a
    /// zero-based bindIdx.
    /// </summary>
    private readonly Property<int> _privateFocusEquipIdxProperty = new Property<int>();
    public Property<int> FocusEquipIdxProperty 
    {
        get
        {
            return _privateFocusEquipIdxProperty;
        }   
    }
    public int FocusEquipIdx 
    {
        get
        {
            return FocusEquipIdxProperty.GetValue();
        }
        set
        {
            FocusEquipIdxProperty.SetValue(value);
        }   
    }

    public void Refresh() 
    {
        // The order here fixes the switch order and the meaning of FocusEquipIdx (1 is engine, 4
        // is crane). spriteName must stay in step with this order.
        EquipmentType[] realEquipTypes = new EquipmentType[]
        {
            EquipmentType.engine,
            EquipmentType.armor,
            EquipmentType.radar,
            EquipmentType.crane
        };

        string[] spriteName = new string[] { "an_niu_yin_qing", "an_niu_zhuang_jia", "an_niu_lei_da", "an_niu_diao_cang" };
        // Values below 1 are raised to 1. A value above 4 matches no switch, so none is
        // highlighted and focusEquip keeps its engine default.
        if (FocusEquipIdx < 1) FocusEquipIdx = 1;
        
        int tmpIdx = ButtonActiveIndex;
        if (tmpIdx < 1) tmpIdx = 1;

        // tmpIdx is at least 1, so writing -1 first makes the final write a real change even when
        // the index is the same as before. Anything watching the property therefore sees a new
        // value on each refresh.
        ButtonActiveIndex = -1;
        ButtonActiveIndex = tmpIdx;

        EquipmentType focusEquip = EquipmentType.engine;
        for (int i = 0; i < realEquipTypes.Length; ++i)
        {
            var uiItem = GetSwitchItem(i);
            if (uiItem == null)
            {
                Debug.LogError("装备切换装备部分错误"); continue;
            }
            uiItem.bindEquipType = realEquipTypes[i];
            uiItem.bindIdx = i;
            uiItem.Name = LanguageManager.inst.GetValue(realEquipTypes[i].ToString());
            uiItem.Icon = spriteName[i];
            // Example: after a tap on the third switch, FocusEquipIdx is 3, so only i = 2 passes
            // this test and radar becomes the focused type with the highlight colours.
            if (i + 1 == FocusEquipIdx)
			{
                focusEquip = realEquipTypes[i];
                uiItem.Color = Color.black;
                // Each colour channel is a raw number scaled by UIDataUtils.CX, and alpha stays 1.
                uiItem.BGColor = new Color(196 * UIDataUtils.CX, 193 * UIDataUtils.CX, 173 * UIDataUtils.CX, 1);
                uiItem.IsActive = true;
            }
            else
            {
                uiItem.Color = new Color(53 * UIDataUtils.CX, 53 * UIDataUtils.CX, 53 * UIDataUtils.CX, 1);
                uiItem.BGColor = new Color(125 * UIDataUtils.CX, 125 * UIDataUtils.CX, 110 * UIDataUtils.CX, 1);
                uiItem.IsActive = false;
            }
            // Assigned with =, not +=, so repeated refreshes leave exactly one handler per switch.
            uiItem.SwitchEvt = OnSwitchEvt;
        }
        // The sub-models run after the loop so that they receive the focus chosen there. Rep takes
        // no type.
        Cre.Refresh(focusEquip);
        Rep.Refresh();
        Ins.Refresh(focusEquip);
   }

    /// <summary>
    /// Returns the entry at idx, or appends a new one. Refresh asks for 0, 1, 2, 3 in turn, so an
    /// appended entry lands at idx.
    /// </summary>
    UIEquipmentSwitch GetSwitchItem(int idx)
    {
        if (SwitchGroup.Count > idx) return SwitchGroup.GetItem(idx);
        else
        {
            var item = new UIEquipmentSwitch();
            SwitchGroup.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Turns the zero-based switch index back into the one-based focus (bindIdx 0 gives 1) and
    /// rebuilds the whole page from it.
    /// </summary>
    void OnSwitchEvt(int focusEquipmentIdx)
    {
        FocusEquipIdx = focusEquipmentIdx + 1;
        Refresh();
    }
     

    private readonly Property<int> _privateButtonActiveIndexProperty = new Property<int>();
    public Property<int> ButtonActiveIndexProperty 
    {
        get
        {
            return _privateButtonActiveIndexProperty;
        }   
    }
    public int ButtonActiveIndex 
    {
        get
        {
            return ButtonActiveIndexProperty.GetValue();
        }
        set
        {
            ButtonActiveIndexProperty.SetValue(value);
        }   
    }

    private readonly Property<string> _privateButton1LabelProperty = new Property<string>();
    public Property<string> Button1LabelProperty 
    {
        get
        {
            return _privateButton1LabelProperty;
        }   
    }
    public string Button1Label 
    {
        get
        {
            return Button1LabelProperty.GetValue();
        }
        set
        {
            Button1LabelProperty.SetValue(value);
        }   
    }
    
    private readonly Property<string> _privateButton2LabelProperty = new Property<string>();
    public Property<string> Button2LabelProperty 
    {
        get
        {
            return _privateButton2LabelProperty;
        }   
    }
    public string Button2Label 
    {
        get
        {
            return Button2LabelProperty.GetValue();
        }
        set
        {
            Button2LabelProperty.SetValue(value);
        }   
    }

    private readonly Property<string> _privateButton3LabelProperty = new Property<string>();
    public Property<string> Button3LabelProperty 
    {
        get
        {
            return _privateButton3LabelProperty;
        }   
    }
    public string Button3Label 
    {
        get
        {
            return Button3LabelProperty.GetValue();
        }
        set
        {
            Button3LabelProperty.SetValue(value);
        }   
    }

    private readonly Property<int> _privateIconTweenMsgIdxProperty = new Property<int>();
    public Property<int> IconTweenMsgIdxProperty 
    {
        get
        {
            return _privateIconTweenMsgIdxProperty;
        }   
    }
    public int IconTweenMsgIdx 
    {
        get
        {
            return IconTweenMsgIdxProperty.GetValue();
        }
        set
        {
            IconTweenMsgIdxProperty.SetValue(value);
        }   
    }



    public void OnTapBackground() 
    {
        HodeGeneralMsgDialog();
    }
    public override void ClickBack()
    {
        ClosePage();
    }
    public override void ShowMarketPage()
    {
        GeneralMsgDialog.Hide(); 
        base.ShowMarketPage();
    }
    private void ClosePage() 
    {
        GeneralMsgDialog.Hide();
        MonoSingleton<PageController>.inst.ShowBasePage("MainPage", null);
    }


    /// <summary>
    /// Per-instance flag, so InitInstallPagePos runs only on the first ClickButton2 for this model.
    /// </summary>
    bool firstEnterInstallPage = true;
    /// <summary>
    /// Each ClickButton sets its own index, replays the icon tween with that index, then hides the
    /// dialog.
    /// </summary>
    public void ClickButton1()
    {
        ButtonActiveIndex = 1;
        NotifyIconTween();
        HodeGeneralMsgDialog();
    }
    public void ClickButton2()
    {
        ButtonActiveIndex = 2;
        NotifyIconTween();
        HodeGeneralMsgDialog();

        if (firstEnterInstallPage)
        {
            pageLogic.InitInstallPagePos();
            firstEnterInstallPage = false;
        }
    }
    public void ClickButton3()
    {
        ButtonActiveIndex = 3;
        NotifyIconTween();
        HodeGeneralMsgDialog();
    }

    void HodeGeneralMsgDialog() 
    {
        GeneralMsgDialog.Hide(1);
    }

    /// <summary>
    /// Uses the same -1 round trip as Refresh: the final write always differs from the previous
    /// one, so tapping the button that is already active still produces a new value.
    /// </summary>
    public void NotifyIconTween()
    {
        IconTweenMsgIdx = -1;
        IconTweenMsgIdx = ButtonActiveIndex;
    }

    public void ShowInfoPage()
    {
        MonoSingleton<PageController>.inst.ShowPopPage("EquipmentIntroPage", null);
    }
}
