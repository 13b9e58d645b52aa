/*
 * Dialog for entering or changing the player's alias. OnBringIn shows first-naming texts during
 * the tutorial; otherwise it shows change-name texts, with diamonds charged once the alias has
 * been changed at least once. The right button filters the alias and sends NewChangeAlias, going
 * through the purchase flow first when diamonds are needed.
 */
using EZData;
using MyDebug;
using UnityEngine;

using Debug = MyDebug.Debug;

public class InputPageLogic : InputFieldPage
{
    //玩家的别称
    public string UserAlias
    {
        get
        {
            return UserAliasProperty.GetValue();
        }
        set
        {
            UserAliasProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateUserAliasProperty = new Property<string>();
    public Property<string> UserAliasProperty
    {
        get
        {
            return _privateUserAliasProperty;
        }
    }
    //改名是否需消耗钻石
    public bool NeedDiamond
    {
        get
        {
            return NeedDiamondProperty.GetValue();
        }
        set
        {
            NeedDiamondProperty.SetValue(value);
        }
    }
    private readonly Property<bool> _privateNeedDiamondProperty = new Property<bool>();
    public Property<bool> NeedDiamondProperty
    {
        get
        {
            return _privateNeedDiamondProperty;
        }
    }
    //改名需消耗钻石的数量
    public int Diamond
    {
        get
        {
            return DiamondProperty.GetValue();
        }
        set
        {
            DiamondProperty.SetValue(value);
        }
    }
    private readonly Property<int> _privateDiamondProperty = new Property<int>();
    public Property<int> DiamondProperty
    {
        get
        {
            return _privateDiamondProperty;
        }
    }
    //改名扣除的钻石的文字颜色
    public Color DiamondTxtColor
    {
        get
        {
            return DiamondTxtColorProperty.GetValue();
        }
        set
        {
            DiamondTxtColorProperty.SetValue(value);
        }
    }
    private readonly Property<Color> _privateDiamondTxtColorProperty = new Property<Color>();
    public Property<Color> DiamondTxtColorProperty
    {
        get
        {
            return _privateDiamondTxtColorProperty;
        }
    }

    /// <summary>
    /// Registered once at creation, so OnSubmit runs on every submit of the input.
    /// </summary>
    public override void OnCreate(PageData param)
    {
        EventDelegate.Add(input.onSubmit, OnSubmit);
    }

    public override void OnBringIn(PageData data)
    {
        NeedDiamond = false;
        BtnNum = 2;
        //base.OnBringIn要放在设置NeedDiamond后面，因为OnBringIn里面会调用Refresh，而Refresh会根据NeedDiamond决定是否要刷新
        base.OnBringIn(data);
        if (TutorialMgr.Inst.IsWork)
        {
            Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("InputNameTitle");
            Message = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("InputNameMsg");
        }
        else
        {
            Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ChangeName");
            // ChangeTime 0 makes the change free and shows the one-time tip; from 1 on it costs
            // ChangeNameDiamond.
            if (Singleton<UserAliasRecordMgr>.inst.ChangeTime >= 1)
            {
                NeedDiamond = true;
                Diamond = DataMgrSingleton<UtilArgs>.Inst.ChangeNameDiamond;
                // Only colours the price red when the player cannot afford it; nothing is spent
                // here.
                DiamondTxtColor = CostHelper.IsMoneyEnough(new Cost(CostType.diamond, Diamond), false) ? Color.white : UIDataUtils.RED_TXT_COLOR;
                Message = string.Empty;
            }
            else
            {
                Message = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("InputNameOnlyOneTip");
            }
        }
        // Starts the field from the current alias, which OnTapRightBtn compares against to skip a
        // paid change to the same name.
        UserAlias = UserProfile.inst.UserAlias;
    }

    void OnSubmit()
    {
        // Removes "\r\n" before "\n" so Windows line ends vanish whole; a lone "\r" is kept.
        input.value = input.value.Replace("\r\n", string.Empty).Replace("\n", string.Empty);
    }

    public override void OnTapRightBtn()
    {
        // Empty input, or input that filters down to nothing, returns before base.OnTapRightBtn,
        // so the base handling does not run.
        if (string.IsNullOrEmpty(UserAlias))
        {
            return;
        }

        UserAlias = InputFilter.Filter(UserAlias, 24, true);
        if (UserAlias.Length <= 0)
        {
            return;
        }
        if (NeedDiamond)
        {
            if (UserAlias != UserProfile.inst.UserAlias)
            {
                // The price is read again from UtilArgs rather than taken from Diamond; the
                // request is sent only from the purchase callback.
                Cost confirmDiamond = new Cost(CostType.diamond, DataMgrSingleton<UtilArgs>.Inst.ChangeNameDiamond);
                Singleton<PurchaseWorkflow>.inst.StartPurchase(confirmDiamond, () =>
                {
                    // The second argument is 0 during the tutorial and 1 otherwise.
                    MonoSingleton<Client>.inst.Request("NewChangeAlias", UserAlias, TutorialMgr.Inst.IsWork ? 0 : 1);
                }
                );
            }
            else
            {
                Debug.LogWarning("新旧名字一样,不需要改名!");
            }
        }
        else
        {
            MonoSingleton<Client>.inst.Request("NewChangeAlias", UserAlias, TutorialMgr.Inst.IsWork ? 0 : 1);
        }

        // Reached on every path with a non-empty alias, including the same-name warning and before
        // any purchase callback has run.
        base.OnTapRightBtn();
    }
}
