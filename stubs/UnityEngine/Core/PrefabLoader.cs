// Part of the engine stand-in: reads a prefab (Assets/Resources/<path>.prefab) from its JSON form
// (README.md, "Prefabs"): the root's name, its components with the fields Unity would fill from
// the inspector, and the child objects. A field that holds a GameObject, Transform or component
// is a path relative to the root ("" or "." is the root); "@<path>" is another Resources asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		internal static GameObject Load(string file)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), s_Options))
			{
				List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();
				GameObject root = Build(doc.RootElement, null, pending);
				foreach (KeyValuePair<object, JsonElement> p in pending) ApplyFields(p.Key, p.Value, root);
				return root;
			}
		}

		internal static Object LoadScriptableObject(string file, Type type, string name)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), s_Options))
			{
				JsonElement e = doc.RootElement;
				JsonElement t;
				if (e.TryGetProperty("type", out t)) type = ResolveType(t.GetString()) ?? type;
				Object o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				JsonElement fields;
				if (e.TryGetProperty("fields", out fields)) ApplyFields(o, fields, null);
				return o;
			}
		}

		static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<object, JsonElement>> pending)
		{
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true);
			if (e.TryGetProperty("active", out v) && v.ValueKind == JsonValueKind.False) go.m_ActiveSelf = false;
			if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			Transform t = go.m_Transform;
			if (e.TryGetProperty("position", out v)) t.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out v)) t.localRotation = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
			if (e.TryGetProperty("scale", out v)) t.localScale = (Vector3)Convert(v, typeof(Vector3), null);
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement ce in v.EnumerateArray())
				{
					string typeName = ce.GetProperty("type").GetString();
					Type type = ResolveType(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogError("Prefab " + go.name + ": unknown component type " + typeName);
						continue;
					}
					Component c = go.AddComponentWithoutLifecycle(type);
					JsonElement f;
					if (ce.TryGetProperty("enabled", out f) && f.ValueKind == JsonValueKind.False && c is Behaviour) ((Behaviour)c).m_Enabled = false;
					if (ce.TryGetProperty("fields", out f)) pending.Add(new KeyValuePair<object, JsonElement>(c, f.Clone()));
				}
			}
			if (e.TryGetProperty("children", out v))
			{
				foreach (JsonElement child in v.EnumerateArray()) Build(child, t, pending);
			}
			return go;
		}

		internal static Type ResolveType(string name)
		{
			Type type;
			if (s_Types.TryGetValue(name, out type)) return type;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = a.GetType(name);
				if (type != null) break;
			}
			if (type == null)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (a.IsDynamic || a.FullName.StartsWith("System") || a.FullName.StartsWith("Microsoft")) continue;
					Type[] types;
					try { types = a.GetTypes(); }
					catch (ReflectionTypeLoadException ex) { types = ex.Types; }
					foreach (Type t in types)
					{
						if (t != null && t.Name == name && !t.IsNested) { type = t; break; }
					}
					if (type != null) break;
				}
			}
			s_Types[name] = type;
			return type;
		}

		static void ApplyFields(object target, JsonElement fields, GameObject root)
		{
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo f = null;
				PropertyInfo prop = null;
				for (Type t = target.GetType(); t != null && f == null && prop == null; t = t.BaseType)
				{
					f = t.GetField(p.Name, Members | BindingFlags.DeclaredOnly);
					if (f == null)
					{
						prop = t.GetProperty(p.Name, Members | BindingFlags.DeclaredOnly);
						if (prop != null && !prop.CanWrite) prop = null;
					}
				}
				if (f == null && prop == null)
				{
					Debug.LogError("Prefab field " + target.GetType().Name + "." + p.Name + " not found");
					continue;
				}
				object value = Convert(p.Value, f != null ? f.FieldType : prop.PropertyType, root);
				if (f != null) f.SetValue(target, value);
				else prop.SetValue(target, value);
			}
		}

		static Transform FindPath(GameObject root, string path)
		{
			if (root == null) return null;
			if (string.IsNullOrEmpty(path) || path == ".") return root.m_Transform;
			Transform t = root.m_Transform.Find(path);
			if (t == null) Debug.LogError("Prefab " + root.name + ": no object at " + path);
			return t;
		}

		static object LoadAssetRef(string path, Type type)
		{
			if (type != typeof(Transform) && !typeof(Component).IsAssignableFrom(type)) return Resources.Load(path, type);
			GameObject g = Resources.Load(path, typeof(GameObject)) as GameObject;
			if (g == null) return null;
			return type == typeof(Transform) ? g.m_Transform : g.GetComponent(type);
		}

		static object Convert(JsonElement v, Type type, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type))
			{
				string s = v.GetString();
				if (s.StartsWith("@")) return LoadAssetRef(s.Substring(1), type);
				if (type == typeof(GameObject)) { Transform tr = FindPath(root, s); return tr == null ? null : tr.gameObject; }
				if (type == typeof(Transform)) return FindPath(root, s);
				if (typeof(Component).IsAssignableFrom(type)) { Transform tr = FindPath(root, s); return tr == null ? null : tr.gameObject.GetComponent(type); }
				return Resources.Load(s, type);
			}
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				Array a = Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement e in v.EnumerateArray()) a.SetValue(Convert(e, et, root), i++);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, type.GetGenericArguments()[0], root));
				return list;
			}
			if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
			if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), type);
			if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Quaternion))
			{
				float[] n = new float[4];
				int i = 0;
				foreach (JsonElement e in v.EnumerateArray()) n[i++] = e.GetSingle();
				if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
				if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
				// A Quaternion value is read as Euler angles from its first three numbers, and any
				// fourth number is ignored, while Unity serializes a quaternion as its four
				// components.
				if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
				return new Color(n[0], n[1], n[2], i > 3 ? n[3] : 1f);
			}
			object o = Activator.CreateInstance(type, true);
			ApplyFields(o, v, root);
			return o;
		}
	}
}
