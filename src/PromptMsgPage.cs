/*
 * On every bring-in, sets Text from "text" and TextColor from "color" (white if absent), then
 * schedules Close after "sustain" seconds, or 2 seconds when absent.
 */
using System;
using UnityEngine;

// 提示消息: PageData 的 "text" 以 "color" 显示 "sustain" 秒后关闭
public class PromptMsgPage : BasePage
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
	public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	private readonly EZData.Property<Color> _privateTextColorProperty = new EZData.Property<Color>();
	public EZData.Property<Color> TextColorProperty { get { return _privateTextColorProperty; } }
	public Color TextColor
	{
		get { return TextColorProperty.GetValue(); }
		set { TextColorProperty.SetValue(value); }
	}

	public override void OnCreate(PageData data)
	{
	}

	public override void OnBringIn(PageData data)
	{
		Text = Convert.ToString(data["text"]);
		TextColor = data.ContainsKey("color") ? (Color)data["color"] : Color.white;
		// Cancelling first means a new prompt that arrives while one is showing gets a fresh full
		// duration, and the older timer cannot hide it early.
		CancelInvoke("Close");
		Invoke("Close", data.ContainsKey("sustain") ? Convert.ToSingle(data["sustain"]) : 2f);
	}

	void Close()
	{
		Hide();
	}
}
