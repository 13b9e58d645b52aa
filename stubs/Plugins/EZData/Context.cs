// Stand-in for EZData's contexts: Context (a model whose Property members bindings find by name), the
// components that give bindings below them their context (NguiRootContext, ItemDataContext,
// MonoBehaviourContext), and the [Transform] mark some models carry.
using System;
using UnityEngine;

namespace EZData
{
	public class Context { }

	public class TransformAttribute : Attribute { }

	public abstract class DataContext : MonoBehaviour
	{
		internal object m_Data;

		protected void Set(object data)
		{
			m_Data = data;
			foreach (Binding b in GetComponentsInChildren<Binding>(true))
			{
				if (b.Holder() == this) b.Bind();
			}
		}
	}

	public class MonoBehaviourContext : DataContext
	{
		public MonoBehaviourContext() { m_Data = this; }
	}

	public class ItemDataContext : DataContext
	{
		public void SetContext(Context context, int index) { Set(context); }
	}
}

public class NguiRootContext : EZData.DataContext
{
	public void SetContext(EZData.Context context) { Set(context); }
}
