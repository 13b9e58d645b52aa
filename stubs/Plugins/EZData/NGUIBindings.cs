// Stand-in for EZData's NGUI bindings: each shows its property on the widget or transform of its
// GameObject; NGUIOnClickBinding calls the model's method (the path) when NGUI sends it "OnClick";
// NGUIInputBinding also sets the property from what is typed in its UIInput; NGUIPositionBinding sets its
// property to its GameObject's world position (or its Target's, if set) when tapped (before an NGUIOnClickBinding after it).
using System;
using System.Reflection;
using UnityEngine;

public class NGUITextBinding : EZData.Binding
{
	protected override void Apply(object value) { ApplyNewValue(Text(value)); }

	protected virtual void ApplyNewValue(string newValue)
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = newValue;
	}
}

// Shows the value on the widget W of its GameObject.
public abstract class NGUIWidgetBinding<W> : EZData.Binding where W : Component
{
	protected override void Apply(object value)
	{
		W widget = GetComponent<W>();
		if (widget != null) Show(widget, value);
	}

	protected abstract void Show(W widget, object value);
}

public class NGUISpriteBinding : NGUIWidgetBinding<UISprite>
{
	protected override void Show(UISprite widget, object value) { widget.spriteName = (string)value; }
}

public class NGUIColorBinding : NGUIWidgetBinding<UIWidget>
{
	protected override void Show(UIWidget widget, object value) { widget.color = (Color)value; }
}

public class NGUIAlphaBinding : NGUIWidgetBinding<UIWidget>
{
	protected override void Show(UIWidget widget, object value) { widget.alpha = (float)value; }
}

public class NGUISliderBinding : NGUIWidgetBinding<UISlider>
{
	protected override void Show(UISlider widget, object value) { widget.value = (float)value; }
}

// Shows its GameObject while the value is true, or (CheckType) equal to or greater than Reference.
public class NGUIVisibilityBinding : EZData.Binding
{
	public enum CHECK_TYPE { BOOLEAN, EQUAL_TO_REFERENCE, GREATER_THAN_REFERENCE }
	public CHECK_TYPE CheckType;
	public double Reference;
	public bool Invert;

	protected override void Apply(object value)
	{
		bool shown = CheckType == CHECK_TYPE.BOOLEAN ? Equals(value, true)
			: CheckType == CHECK_TYPE.EQUAL_TO_REFERENCE ? Convert.ToDouble(value) == Reference : Convert.ToDouble(value) > Reference;
		gameObject.SetActive(shown != Invert);
	}
}

public class NGUITransformBinding : EZData.Binding
{
	public enum Kind { Position, Angle, Scale }
	public Kind Target;

	protected override void Apply(object value)
	{
		Vector3 v = (Vector3)value;
		if (Target == Kind.Position) transform.localPosition = v;
		else if (Target == Kind.Angle) transform.localEulerAngles = v;
		else transform.localScale = v;
	}
}

public class NGUIPositionBinding : EZData.Binding
{
	public Transform Target;
	EZData.Property<Vector3> m_Property;

	protected override void Bind(object member) { m_Property = member as EZData.Property<Vector3>; }

	void OnClick() { if (m_Property != null) m_Property.SetValue((Target != null ? Target : transform).position); }
}

public class NGUIOnClickBinding : EZData.Binding
{
	public bool block;

	void OnClick()
	{
		if (block) return;
		object owner = Owner(false);
		MethodInfo m = owner == null ? null : owner.GetType().GetMethod(Name, Type.EmptyTypes);
		if (m != null) m.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}

public class NGUIInputBinding : EZData.Binding
{
	EZData.Property<string> m_Property;

	void Awake() { EventDelegate.Add(GetComponent<UIInput>().onChange, Typed); }

	void Typed() { if (m_Property != null) m_Property.SetValue(GetComponent<UIInput>().value); }

	protected override void Bind(object member)
	{
		m_Property = member as EZData.Property<string>;
		base.Bind(member);
	}

	protected override void Apply(object value) { GetComponent<UIInput>().value = Text(value); }
}
