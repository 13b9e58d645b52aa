/*
 * Maps plane codes to camera offsets read from the planeCameraPos config and hands them out by
 * code. LoadConfig rebuilds the map through LoadPos, and GetPlaneCameraPos reads it, falling back
 * to a fixed offset for planes that are not configured.
 */
using System.Collections.Generic;
using MiniJSON;
using MyDebug;
using UnityEngine;
/// <summary>
/// 飞机摄像机位置大小管理类
/// </summary>
public class PlaneCameraPosMgr : DataMgrSingleton<PlaneCameraPosMgr>
{
	private Dictionary<string, Vector3> planeCameraPosDic = new Dictionary<string, Vector3> ();//所有飞机摄像机配置信息

	/// <summary>
	/// 加载配置数据
	/// </summary>
	protected override void LoadConfig ()
	{
		LoadPos ();
	}

	/// <summary>
	/// 获取飞机摄像头位置信息
	/// </summary>
	/// <returns>The plane camera pos.</returns>
	/// <param name="planeCode">飞机编号</param>
	public Vector3 GetPlaneCameraPos (string planeCode)
	{
		Vector3 pos = Vector3.zero;
		// On a miss TryGetValue leaves pos at zero, so the default below must overwrite it; an
		// unknown code yields (0, 2.5, -16.5).
		if (!planeCameraPosDic.TryGetValue (planeCode, out pos)) {
			MyDebug.Debug.Log (planeCode + " 飞机位置数据未配置");
            pos = new Vector3(0, 2.5f, -16.5f);
		}
		return pos;
	}

	/// <summary>
	/// 加载坐标配置
	/// </summary>
	private void LoadPos ()
	{
		// Cleared first so a reload does not keep planes that were removed from the config.
		planeCameraPosDic.Clear ();
		string strCfg = ConfigDataHelper.ReadFileContent ("planeCameraPos");
		Dictionary<string, object> cfgDic = MiniJSON.Json.Deserialize (strCfg) as Dictionary<string, object>;
		foreach (KeyValuePair<string, object> pair in cfgDic)//读取每架飞机摄像机数据并保存
		{
			string planeCode = pair.Key;
			Dictionary<string,object> dic = (Dictionary<string,object>)pair.Value;
			// Only Y and Z are read, so X stays 0 for every plane; each entry must have both keys.
			Vector3 pos = Vector3.zero;
			pos.y = float.Parse(dic["Y"].ToString());
			pos.z = float.Parse(dic["Z"].ToString());
			planeCameraPosDic [planeCode] = pos;
		}
	}

	/// <summary>
	/// 读取数据，字典转字符串并打印
	/// </summary>
	public void DataTest ()
	{
		MyDebug.Debug.Log (MiniJSON.Json.Serialize (planeCameraPosDic));
	}
}
