// Stand-in for UnityEngine.PlayerPrefs: kept in PlayerPrefs.json under
// Application.persistentDataPath, written at the end of each frame that changed it and on Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static bool s_Dirty;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null) s_Values = Load();
				return s_Values;
			}
		}

		static Dictionary<string, object> Load()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return values;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					JsonElement v = p.Value.GetProperty("v");
					switch (p.Value.GetProperty("t").GetString())
					{
						case "int": values[p.Name] = v.GetInt32(); break;
						case "float": values[p.Name] = v.GetSingle(); break;
						default: values[p.Name] = v.GetString(); break;
					}
				}
			}
			return values;
		}

		public static void Save()
		{
			Dictionary<string, object> file = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string t = kv.Value is int ? "int" : (kv.Value is float ? "float" : "string");
				file[kv.Key] = new Dictionary<string, object> { { "t", t }, { "v", kv.Value } };
			}
			File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
			s_Dirty = false;
		}

		/// <summary>
		/// This stub writes at the end of any frame that changed a value, where Unity itself writes
		/// only on Save and on quit.
		/// </summary>
		internal static void Flush() { if (s_Dirty) Save(); }
		internal static void Reload() { s_Values = null; s_Dirty = false; }

		static void Set(string key, object value)
		{
			Values[key] = value;
			s_Dirty = true;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) s_Dirty = true; }
		public static void DeleteAll() { Values.Clear(); s_Dirty = true; }
	}
}
