// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject. Assets/Resources/<path>.prefab
// (JSON, see PrefabLoader) gives a prefab, .txt/.json/.xml/.bytes/.lua/.csv a TextAsset, .asset
// (JSON fields) a ScriptableObject; art asked for by type is a blank placeholder of that type,
// and an untyped load of art takes its type from the placeholder file's extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];

		public TextAsset() { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }

		public string text
		{
			get
			{
				int offset = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, offset, m_Bytes.Length - offset);
			}
		}
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}

	public sealed class Resources
	{
		static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".lua", ".csv", ".html", ".htm", ".yaml" };
		static readonly Dictionary<string, string> s_ArtExtensions = new Dictionary<string, string>
		{
			{ ".mat", "UnityEngine.Material" }, { ".png", "UnityEngine.Texture2D" }, { ".jpg", "UnityEngine.Texture2D" },
			{ ".anim", "UnityEngine.AnimationClip" }, { ".wav", "UnityEngine.AudioClip" }, { ".ogg", "UnityEngine.AudioClip" },
			{ ".mp3", "UnityEngine.AudioClip" }
		};
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		internal static void ClearCache() { s_Cache.Clear(); }

		static string FindFile(string path, IEnumerable<string> extensions)
		{
			string basePath = Path.Combine(Root, path);
			foreach (string ext in extensions)
			{
				if (File.Exists(basePath + ext)) return basePath + ext;
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			path = path.TrimEnd('/');
			string key = path + "|" + systemTypeInstance.FullName;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
			Object result = LoadUncached(path, systemTypeInstance);
			if ((object)result != null) s_Cache[key] = result;
			return result;
		}

		static Object LoadUncached(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				string prefab = FindFile(path, new[] { ".prefab" });
				if (prefab != null) return PrefabLoader.Load(prefab);
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = FindFile(path, s_TextExtensions);
				if (file != null) return new TextAsset { name = name, m_Bytes = File.ReadAllBytes(file) };
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				string file = FindFile(path, new[] { ".asset" });
				if (file != null) return PrefabLoader.LoadScriptableObject(file, type, name);
				return null;
			}
			if (type == typeof(Object))
			{
				foreach (KeyValuePair<string, string> art in s_ArtExtensions)
				{
					if (File.Exists(Path.Combine(Root, path) + art.Key)) return Placeholder(typeof(Object).Assembly.GetType(art.Value), name);
				}
				return null;
			}
			if (type == typeof(GameObject) || type == typeof(TextAsset) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
			// Any other concrete non-component type gets a blank placeholder even when no file
			// exists at the path, while Unity returns null when nothing is found there.
			return Placeholder(type, name);
		}

		static Object Placeholder(Type type, string name)
		{
			if (type == null) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(Root, path.TrimEnd('/'));
			if (!Directory.Exists(dir)) return list.ToArray();
			HashSet<string> seen = new HashSet<string>();
			foreach (string file in Directory.GetFiles(dir))
			{
				string rel = Path.GetRelativePath(Root, Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file))).Replace('\\', '/');
				if (!seen.Add(rel)) continue;
				Object o = Load(rel, systemTypeInstance);
				if ((object)o != null) list.Add(o);
			}
			return list.ToArray();
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest rq = new ResourceRequest();
			// The asset is loaded synchronously and the request is done at once, while Unity's
			// LoadAsync loads in the background and completes over later frames.
			rq.m_Asset = Load(path, type);
			rq.m_IsDone = true;
			return rq;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded and the operation is done at once, while Unity unloads the
			// assets that nothing references.
			return new AsyncOperation { m_IsDone = true };
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> list = new List<Object>(Engine.EnumerateSceneObjects(type, true));
			foreach (Object o in s_Cache.Values)
			{
				if (type.IsInstanceOfType(o) && !list.Contains(o)) list.Add(o);
			}
			return list.ToArray();
		}
	}
}
