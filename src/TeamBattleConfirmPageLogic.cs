/*
 * Two-button popup for starting a friendly battle with an editable message. Show passes a callback
 * in the page data, and OnBringIn stores it and fills the localized texts. The left and right taps
 * invoke the callback with the message and the 1V1 or 2V2 mode, then run the base tap handling.
 */
using EZData;
using System;

public class TeamBattleConfirmPageLogic : InputFieldPage 
{
    public TeamBattleConfirmPageLogic()
    {

    }

    private readonly Property<string> _privateBattleMsgProperty = new Property<string>();
    public Property<string> BattleMsgProperty
    {
        get {
            return this._privateBattleMsgProperty;
        }
    }
    public string BattleMsg
    {
        get
        {
            return this.BattleMsgProperty.GetValue();
        }

        set
        {
            this.BattleMsgProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Callback taken from the page data of the latest bring-in; it receives the message and the
    /// chosen mode.
    /// </summary>
    private Action<string, GameModes> btnEvtHandle;
    public override void OnCreate(PageData data)
    {
        Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TeamBattleTitle");
        EventDelegate.Add(input.onSubmit, OnSubmit);
    }

    public override void OnBringIn(PageData data)
    {
        BtnNum = 2;
        base.OnBringIn(data);
        BattleMsg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BattleWithMe");
        LeftBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("1V1");
        RightBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("2V2");
        btnEvtHandle = (Action<string, GameModes>)data["btnEvtHandle"];
    }

    public static void Show(Action<string, GameModes> evtHandle)
    {
        PageData data = PageData.Hash("btnEvtHandle", evtHandle);
        MonoSingleton<PageController>.inst.ShowPopPage("TeamBattleConfirmPage", data);
    }

    private void OnSubmit()
    {
        // "\r\n" is removed before lone "\n" so that each line break disappears whole; a lone "\r"
        // stays.
        input.value = input.value.Replace("\r\n", string.Empty).Replace("\n", string.Empty);
    }

    public override void OnTapLeftBtn()
    {
        CreateFriendlyBattle(GameModes.PHOTON_VER_1V1);
        base.OnTapLeftBtn();
    }

    public override void OnTapRightBtn()
    {
        CreateFriendlyBattle(GameModes.PHOTON_VER_2V2);
        base.OnTapRightBtn();
    }

    private void CreateFriendlyBattle(GameModes mode)
    {
        // Without a callback the tap does nothing here, though the base handler still runs.
        if (btnEvtHandle != null)
        {
            string battleMsg = BattleMsg ?? string.Empty;
            // An unedited default message goes out as the key "BattleWithMe" rather than its
            // localized text.
            if (battleMsg == MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BattleWithMe"))	
			{
                battleMsg = "BattleWithMe";
            }
            // The handler receives InputFilter's result, not the raw message.
            battleMsg = InputFilter.Filter(battleMsg, 96, true);
            btnEvtHandle.Invoke(battleMsg, mode);
        }
    }
}
