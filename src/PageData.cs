/*
 * A string-keyed option bag, wrapping a Dictionary, that is passed to pages. The indexer returns
 * null for absent keys and turns int or double values of UI option keys into float. Hash builds an
 * instance from alternating keys and values. Helpers strip null values or one-shot keys, or merge
 * another instance while skipping UI keys, and the typed getters delegate to DataUtil.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class PageData {
	public const string SubPageKey = "SubPage";

	// 内部字典
	private Dictionary<string,object> hash = new Dictionary<string,object>();

	public PageData(int num) {
		hash = new Dictionary<string,object>(num);
	}

	public PageData() {
		hash = new Dictionary<string,object>();
	}

	// 自动float转换的列表
	static List<string> uiKeys = new List<string>(){"alpha", "block", "activeCollider", "alphaFrom", "alphaTo",
		"alphaDuration", "alphaDelay", "scaleFrom", "scaleTo", "scaleDuration", "scaleDelay", "positionFrom",
		"positionTo", "positionDuration", "positionDelay", "dontTweenOnDismiss"};

	// 一次性的Key
	static List<string> oneShotKeys = new List<string>(){
		"FromPage", "FromSubPage"
	};

	/// <summary>
	/// For example "Shop" gives "Shop-SubInnerPage".
	/// </summary>
	public static string SubInnerPageKey(string subPage)
	{
		return subPage + "-SubInnerPage";
	}

	public object this[string key]{
		get {
			if(hash.ContainsKey(key)) {
				return hash[key];
			}
			return null;
		}
		set {
			if(uiKeys.Contains(key) && value != null) {
				// Only values of exact type int or double are converted; long, bool and other
				// types are stored as given.
				if(value.GetType() == typeof(int)) {
					int tempValue = (int) value;
					value = (float) tempValue;
				} else if (value.GetType() == typeof(double)) {
					double tempDoubleValue = (double) value;
					value = (float) tempDoubleValue;
				}
			}
			hash[key] = value;
		}
	}

	public Dictionary<string,object>.KeyCollection Keys {
		get {
			return hash.Keys;
		}
	}

	public bool ContainsKey(string key) {
		// A key stored with a null value counts as absent.
		return this[key] != null;
	}

	public int Count {
		get {
			return hash.Count;
		}
	}

	public void Add(string key, object value) {
		this[key] = value;
	}

	public void Remove(string key) {
		if(hash.ContainsKey(key)) {
			hash.Remove(key);
		}
	}

	public void Clear() {
		hash.Clear();
	}

	public static PageData Hash(params object[] args) {
		// An odd argument count logs an error and returns null. Keys come from ToString, and a
		// repeated key overwrites its earlier value.
		if(args.Length % 2 != 0) {
			Debug.LogError("Hash requires an even number of arguments!");
			return null;
		} else {
			PageData hashtable = new PageData(args.Length/2);
			for(int i = 0; i < args.Length - 1; i+=2) {
				hashtable[args[i].ToString()] = args[i+1];
			}
			return hashtable;
		}
	}

	// strip null
	public PageData StripKeysWithNullValues() {
		// Keys are copied first because removing from a Dictionary while enumerating it throws.
		string[] keys = new string[hash.Count];
		int index = 0;
		foreach(var key in hash.Keys){
			keys[index++] = key;
		}
		for(int i = 0; i < keys.Length; ++i){
			string key = keys[i];
			if(hash[key] == null) {
				hash.Remove(key);
			}
		}
		return this;
	}

	// add int the hash
	public PageData MergeStringKeysWithExclude(PageData addHash) {
		// Merging with null or with itself returns this unchanged. Other keys overwrite existing
		// values, and UI keys are never copied.
		if(addHash == null || addHash == this) {
			return this;
		}
		foreach(string key in addHash.Keys) {
			if(uiKeys.Contains(key)) {
				//uiKeys are reserved for positioning etc and should not be visible to pages
				continue;
			}
			this[key] = addHash[key];
		}
		return this;
	}

	public PageData StripOneShotKeys(){
		if(oneShotKeys != null && oneShotKeys.Count > 0) {
			// Keys are snapshotted before removal, as in StripKeysWithNullValues.
			string[] keys = new string[hash.Count];
			int index = 0;
			foreach(var key in hash.Keys){
				keys[index++] = key;
			}
			for(int i = 0; i < keys.Length; ++i){
				string key = keys[i];
				if(oneShotKeys.Contains(key)){
					hash.Remove(key);
				}
			}
		}
		return this;
	}

	public override string ToString() {
		List<string> tempList = new List<string>();
        foreach(string key in hash.Keys) {
            // Values of these keys are skipped so that Json.Serialize is never called on them
            // while printing.
            if(UnDebugKey.Contains(key)) { //Json不对升级的key做处理，打印时直接报错，这里临时做下处理
                continue;
            }
			tempList.Add(string.Format("{0}={1}", key, Json.Serialize(hash[key])));
		}
		return "[PageData]" + string.Join(", ", tempList.ToArray());
	}


	static List<string> UnDebugKey = new List<string>(){
		"Team", "PlayerProfile"
	};


	public int TryGetInt(string key, int defaultVal = 0) {
		return DataUtil.TryGetInt(hash, key, defaultVal);
	}

	public float TryGetFloat(string key, float defaultVal = 0) {
		return DataUtil.TryGetFloat(hash, key, defaultVal);
	}

	public double TryGetDouble(string key, double defaultVal = 0) {
		return DataUtil.TryGetDouble(hash, key, defaultVal);
	}

	public string TryGetString(string key, string defaultVal = "") {
		return DataUtil.TryGetString(hash, key, defaultVal);
	}

	public Color TryGetColor(string key, Color defaultVal) {
		return DataUtil.TryGetColor(hash, key, defaultVal);
	}

	public Vector3 TryGetVector3(string key, Vector3 defaultVal) {
		return DataUtil.TryGetVector3(hash, key, defaultVal);
	}

	/// <summary>
	/// Hashtable keys are converted with ToString, and values go through Add, so UI-key float
	/// conversion applies here too.
	/// </summary>
	public static implicit operator PageData (Hashtable data) {
		PageData ret = new PageData(data.Count);
		foreach(var key in data.Keys) {
			ret.Add(key.ToString(), data[key]);
		}
		return ret;
	}
}
