/*
 * Two-button dialog for entering a gift code, built on InputFieldPage. Bringing it in resets the
 * title, tip text, tip color and code. Submitting the input removes line breaks and restores the
 * green tip. The right button checks the code against a shared regex, then either shows a red
 * format error or sends a "ReceiveChannelGift" request and continues with the base right-button
 * behaviour.
 */
using EZData;
using UnityEngine;

public class GiftCodePageLogic : InputFieldPage
{
    private readonly Property<string> _privateGiftCodeProperty = new Property<string>();
    private readonly Property<Color> _privateTipColorProperty = new Property<Color>();
    public Property<string> GiftCodeProperty
    {
        get
        {
            return this._privateGiftCodeProperty;
        }
    }
    public string GiftCode
    {
        get
        {
            return this.GiftCodeProperty.GetValue();
        }
        set
        {
            this.GiftCodeProperty.SetValue(value);
        }
    }

    public Property<Color> TipColorProperty
    {
        get
        {
            return this._privateTipColorProperty;
        }
    }
    public Color TipColor
    {
        get
        {
            return this.TipColorProperty.GetValue();
        }
        set
        {
            this.TipColorProperty.SetValue(value);
        }
    }

    public override void OnCreate(PageData param)
    {
        // The handler is added once in OnCreate, so bringing the page in again does not stack up
        // duplicate submit handlers.
        EventDelegate.Add(input.onSubmit, OnSubmit);
    }

    public override void OnBringIn(PageData data)
    {
        BtnNum = 2;
        base.OnBringIn(data);
        Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("GiftCodeTitle");
        Message = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("GiftCodeTip");
        TipColor = Color.green;
        GiftCode = string.Empty;
    }

    void OnSubmit()
    {
        // CRLF is replaced before lone LF; in the other order, removing "\n" alone would leave a
        // stray "\r".
        input.value = input.value.Replace("\r\n", string.Empty).Replace("\n", string.Empty);
        Message = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("GiftCodeTip");
        TipColor = Color.green;
    }

    public override void OnTapRightBtn()
    {
        // An empty or non-matching code clears the field and keeps the dialog open. Only a valid
        // code is sent and lets the base handler run.
        if (string.IsNullOrEmpty(GiftCode) || !RegexPools.giftCodeRegex.IsMatch(GiftCode))
        {
            Message = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("GiftCodeFormatError");
            GiftCode = string.Empty;
            TipColor = Color.red;
        }
        else
        {
            MonoSingleton<Client>.inst.Request("ReceiveChannelGift", GiftCode);
            base.OnTapRightBtn();
        }
    }
}
