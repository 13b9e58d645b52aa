// Part of the engine stand-in: Instantiate's deep copy. The object tree, its components and their
// serialized field values (public or [SerializeField], of types Unity serializes) are copied, with
// references into the copied tree pointing into the copy; then the copy wakes (Awake, OnEnable).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3 position, Quaternion rotation, bool setPositionRotation)
		{
			if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject source = original as GameObject ?? ((object)comp != null ? comp.m_GameObject : null);
			if ((object)source == null) return CloneAsset(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(source, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);

			Transform t = copy.m_Transform;
			Transform src = source.m_Transform;
			Vector3 worldPos = src.position;
			Quaternion worldRot = src.rotation;
			SetLive(copy);
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
				if (worldSpace)
				{
					t.position = worldPos;
					t.rotation = worldRot;
				}
			}
			else
			{
				Engine.RegisterRoot(copy);
			}
			if (setPositionRotation)
			{
				t.position = position;
				t.rotation = rotation;
			}
			if (copy.activeInHierarchy) Engine.OnHierarchyActiveChanged(copy, true);
			return map[original];
		}

		static void SetLive(GameObject go)
		{
			go.m_IsAsset = false;
			foreach (Transform child in go.m_Transform.m_Children) SetLive(child.m_GameObject);
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.m_ActiveSelf = source.m_ActiveSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			Transform st = source.m_Transform, ct = copy.m_Transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.m_Components)
			{
				if (c.m_Destroyed || c is Transform) continue;
				Component cc = copy.AddComponentWithoutLifecycle(c.GetType());
				if (c is Behaviour) ((Behaviour)cc).m_Enabled = ((Behaviour)c).m_Enabled;
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in st.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject cchild = CopyTree(child.m_GameObject, map, pairs);
				cchild.m_Transform.m_Parent = ct;
				ct.m_Children.Add(cchild.m_Transform);
			}
			return copy;
		}

		static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == s_EngineAssembly;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object value;
					if (TryCloneValue(f.GetValue(src), f.FieldType, map, 0, engineType, out value)) f.SetValue(dst, value);
				}
			}
		}

		static bool IsSerializableClass(Type t)
		{
			return !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsSerializable && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
		}

		static bool TryCloneValue(object value, Type type, Dictionary<Object, Object> map, int depth, bool anyType, out object result)
		{
			result = value;
			// A null field of a List or serializable class type is not copied, so the clone keeps
			// whatever its own fresh instance holds; Unity does not keep null for such fields and
			// gives an empty instance instead.
			if (value == null) return typeof(Object).IsAssignableFrom(type) || type == typeof(string) || type.IsArray;
			Object uo = value as Object;
			if ((object)uo != null)
			{
				Object mapped;
				if (map.TryGetValue(uo, out mapped)) result = mapped;
				return true;
			}
			Type vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || vt == typeof(string) || vt == typeof(decimal)) return true;
			if (vt.IsValueType) return anyType || vt.Assembly == s_EngineAssembly || vt.IsSerializable;
			// Containers nested deeper than depth 7 are left uncopied in this stub, which cuts off
			// sooner than Unity's serialization depth limit of 10.
			if (depth > 7) return false;
			if (vt.IsArray)
			{
				Array a = (Array)value;
				Type et = vt.GetElementType();
				Array copy = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object item;
					if (TryCloneValue(a.GetValue(i), et, map, depth + 1, anyType, out item)) copy.SetValue(item, i);
				}
				result = copy;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)value)
				{
					object item;
					copy.Add(TryCloneValue(e, et, map, depth + 1, anyType, out item) ? item : null);
				}
				result = copy;
				return true;
			}
			if (anyType) return true;
			if (IsSerializableClass(vt))
			{
				object copy = Activator.CreateInstance(vt, true);
				for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(Fields))
					{
						if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						object v;
						if (TryCloneValue(f.GetValue(value), f.FieldType, map, depth + 1, false, out v)) f.SetValue(copy, v);
					}
				}
				result = copy;
				return true;
			}
			return false;
		}
	}
}
