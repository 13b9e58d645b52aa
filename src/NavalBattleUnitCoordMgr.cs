/*
 * Loads named placement transforms for naval battle units from the navalBattleUnitCoord XML into a
 * dictionary keyed by id. Callers fetch them by id, and an unknown id falls back to a zero
 * position with identity rotation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// 单位坐标
/// </summary>
public class NavalBattleUnitCoord
{
	/// <summary>
	/// The fields are public and mutable, and GetCoord hands back the stored instance, so a
	/// caller's changes persist for later lookups.
	/// </summary>
	public Vector3 position;
	public Quaternion rotation;

	public NavalBattleUnitCoord(Vector3 position,Quaternion rotation)
	{
		this.position = position;
		this.rotation = rotation;
	}
}

/// <summary>
/// 海战任务单元坐标管理器
/// </summary>
public class NavalBattleUnitCoordMgr : DataMgrSingleton<NavalBattleUnitCoordMgr>
{
	Dictionary<string, NavalBattleUnitCoord> dic = new Dictionary<string, NavalBattleUnitCoord>();

    /// <summary>
    /// 加载海战单元坐标
    /// </summary>
    protected override void LoadConfig()
    {
        dic.Clear();
        string xmlStr = ConfigDataHelper.ReadFileContent("navalBattleUnitCoord");
        XDocument xDoc = XDocument.Parse(xmlStr);
		// Each child needs an id attribute plus pos and rot elements; a repeated id overwrites the
		// earlier entry.
		foreach (XElement unitEle in xDoc.Root.Elements()) {
			string id = unitEle.Attribute ("id").Value;
			string posStr = unitEle.Element ("pos").Value;
			string[] posArray = posStr.Split (',');
			// Invariant culture keeps the dot as the decimal separator whatever the device locale,
			// so "1.5,0,-2" gives (1.5, 0, -2); fewer than three parts throws.
			Vector3 pos = new Vector3 (float.Parse (posArray [0], System.Globalization.CultureInfo.InvariantCulture), float.Parse (posArray [1], System.Globalization.CultureInfo.InvariantCulture), float.Parse (posArray [2], System.Globalization.CultureInfo.InvariantCulture));
			string rotStr = unitEle.Element ("rot").Value;
			posArray = rotStr.Split (',');
			// rot holds Euler angles in degrees, converted with Quaternion.Euler.
			Quaternion rot = Quaternion.Euler (float.Parse (posArray [0], System.Globalization.CultureInfo.InvariantCulture), float.Parse (posArray [1], System.Globalization.CultureInfo.InvariantCulture), float.Parse (posArray [2], System.Globalization.CultureInfo.InvariantCulture));
			NavalBattleUnitCoord data = new NavalBattleUnitCoord (pos, rot);
			dic [id] = data;
		}
    }

    /// <summary>
	/// 通过id获取单位坐标
    /// </summary>
	public NavalBattleUnitCoord GetCoord(string id)
    {
		NavalBattleUnitCoord coord = null;
		if (dic.ContainsKey (id)) {
			coord = dic [id];
		} else {
			// A new object is made on each miss, so no caller shares or changes a fallback.
			coord = new NavalBattleUnitCoord (Vector3.zero, Quaternion.identity);
		}
		return coord;
	}

	/// <summary>
	/// Logs every loaded id with its position and its rotation as Euler angles.
	/// </summary>
	public void UnitTest(){
		foreach (var item in dic) {
			MyDebug.Debug.Log ("key:" + item.Key + " pos:" + item.Value.position + "  rot :" + item.Value.rotation.eulerAngles);
		}
	}
}
