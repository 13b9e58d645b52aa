/*
 * Drives a gift-code redemption page whose code, tip text and tip colour are EZData properties for
 * binding. OnCreate resets all three, tapping the input restores the default tip in light cyan,
 * and the centre button either shows an error in red or sends a ReceiveGift request with the code
 * and channel id.
 */
using UnityEngine;

public class ReceiveGiftPageLogic : InputFieldPage
{
	public Color normalColor = Color.white;

	private readonly EZData.Property<string> _privateGiftCodeProperty = new EZData.Property<string>();
	public EZData.Property<string> GiftCodeProperty { get { return _privateGiftCodeProperty; } }
	public string GiftCode
	{
		get { return GiftCodeProperty.GetValue(); }
		set { GiftCodeProperty.SetValue(value); }
	}

	private readonly EZData.Property<string> _privateTipProperty = new EZData.Property<string>();
	public EZData.Property<string> TipProperty { get { return _privateTipProperty; } }
	public string Tip
	{
		get { return TipProperty.GetValue(); }
		set { TipProperty.SetValue(value); }
	}

	private readonly EZData.Property<Color> _privateTipColorProperty = new EZData.Property<Color>();
	public EZData.Property<Color> TipColorProperty { get { return _privateTipColorProperty; } }
	public Color TipColor
	{
		get { return TipColorProperty.GetValue(); }
		set { TipColorProperty.SetValue(value); }
	}

	public override void OnCreate (PageData data)
	{
		Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("GiftTitle");
		GiftCode = string.Empty;
		Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue ("GiftTip");
		TipColor = normalColor;
	}

	public void ClickInput(){
		Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("GiftTip");
		TipColor = new Color (111f / 255f, 234f / 255f, 1f, 1f);
	}

	public override void OnTapCenterBtn ()
	{
		// Codes must be exactly eight characters, so null, empty or a seven-character code shows
		// the GiftCodeIsNull message and sends nothing.
		if(string.IsNullOrEmpty(GiftCode)||GiftCode.Length!=8){
			Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("GiftCodeIsNull");
			TipColor = UIDataUtils.RED_TXT_COLOR;
		}else{
			MonoSingleton<Client>.inst.Request("ReceiveGift", GiftCode, MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId());
			// Base tap handling runs only after a request is sent.
			base.OnTapCenterBtn ();
		}
	}
}
