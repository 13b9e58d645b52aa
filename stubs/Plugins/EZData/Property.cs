// Stand-in for EZData's observable values: Property<T> over Variant<T> (GetValue, SetValue, OnChange on a change), the typed properties and Collection<T>.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZData
{
	/// <summary>
	/// Observable values: SetValue raises OnChange only when the new value differs by the default
	/// equality comparer, while Collection's Add, Remove and Clear raise it after every edit.
	/// </summary>
	public abstract class Property
	{
		public event Action OnChange;
		internal abstract object Value { get; }
		protected void Changed() { if (OnChange != null) OnChange(); }
	}

	public class Property<T> : Variant<T> { }

	public class Variant<T> : Property
	{
		T m_Value;
		internal override object Value { get { return m_Value; } }
		public T GetValue() { return m_Value; }
		public void SetValue(T value)
		{
			if (EqualityComparer<T>.Default.Equals(m_Value, value)) return;
			m_Value = value;
			Changed();
		}
	}

	public class IntProperty : Property<int> { }
	public class StringProperty : Property<string> { }
	public class BoolProperty : Property<bool> { }
	public class ColorProperty : Property<Color> { }

	public abstract class Collection : Property
	{
		internal readonly List<object> m_Items = new List<object>();
		internal event Action<int, float> Centered;
		internal override object Value { get { return this; } }
		public int Count { get { return m_Items.Count; } }
		public void Remove(int index) { m_Items.RemoveAt(index); Changed(); }
		public void Clear() { m_Items.Clear(); Changed(); }
		public void Center(int index, float time) { if (Centered != null) Centered(index, time); }
	}

	public class Collection<T> : Collection
	{
		public Collection(bool autoSelect = false) { }
		public void Add(T item) { m_Items.Add(item); Changed(); }
		public T GetItem(int index) { return index >= 0 && index < m_Items.Count ? (T)m_Items[index] : default(T); }
	}
}
