// Stand-in for NGUI's UIInput (a value whose change runs onChange; the Return key, sent as "OnKey", runs onSubmit) and UISlider/UIScrollBar (a value in 0..1).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	[SerializeField] string mValue = "";
	public string defaultText;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (value == mValue) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnKey(KeyCode key)
	{
		if (key == KeyCode.Return) EventDelegate.Execute(onSubmit);
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIScrollBar : UISlider { }
