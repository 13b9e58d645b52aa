// Stand-in for EZData's binding base: a component whose Path (dotted, set in the prefab) names a member
// of the nearest context up the hierarchy ("Name" finds NameProperty or Name); it shows the value and
// follows its changes (and those of the properties on the way). Also BindingEvtNotify.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace EZData
{
	public abstract class Binding : MonoBehaviour
	{
		const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		public string Path;
		protected readonly List<Action> m_Unbind = new List<Action>();

		void Start() { if (m_Unbind.Count == 0) Bind(); }

		internal DataContext Holder()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				DataContext d = t.GetComponent<DataContext>();
				if (d != null) return d;
			}
			return null;
		}

		internal void Bind()
		{
			foreach (Action a in m_Unbind) a();
			m_Unbind.Clear();
			if (this == null || string.IsNullOrEmpty(Path)) return;
			object owner = Owner(true);
			Bind(owner == null ? null : Member(owner, Name));
		}

		protected string Name { get { return Path.Substring(Path.LastIndexOf('.') + 1); } }

		// The object that holds the path's last name.
		protected object Owner(bool watch)
		{
			DataContext d = Holder();
			object owner = d == null ? null : d.m_Data;
			string[] names = Path.Split('.');
			for (int i = 0; owner != null && i < names.Length - 1; i++)
			{
				owner = Member(owner, names[i]);
				Property p = owner as Property;
				if (p == null) continue;
				if (watch) Watch(p, Bind);
				owner = p.Value;
			}
			return owner;
		}

		static object Member(object owner, string name)
		{
			foreach (string n in new[] { name + "Property", name })
			{
				for (Type t = owner.GetType(); t != null; t = t.BaseType)
				{
					PropertyInfo p = t.GetProperty(n, Flags);
					if (p != null) return p.GetValue(owner);
					FieldInfo f = t.GetField(n, Flags);
					if (f != null) return f.GetValue(owner);
				}
			}
			return null;
		}

		protected void Watch(Property p, Action changed)
		{
			Action h = () => { if (this == null) Bind(); else changed(); };
			p.OnChange += h;
			m_Unbind.Add(() => p.OnChange -= h);
		}

		protected virtual void Bind(object member)
		{
			Property p = member as Property;
			if (p == null) return;
			Watch(p, () => Apply(p.Value));
			Apply(p.Value);
		}

		protected virtual void Apply(object value) { }

		protected static string Text(object value) { return Convert.ToString(value, CultureInfo.InvariantCulture); }
	}

	// Sends Message to its GameObject when the property changes (to Value, if Value is set).
	public class BindingEvtNotify : Binding
	{
		public string Value;
		public string Message;

		protected override void Bind(object member)
		{
			Property p = member as Property;
			if (p == null) return;
			Watch(p, () =>
			{
				if (string.IsNullOrEmpty(Value) || Value == Text(p.Value)) SendMessage(Message, SendMessageOptions.DontRequireReceiver);
			});
		}
	}
}
