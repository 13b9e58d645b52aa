/*
 * Holds a player's battle statistics as a singleton and refills them from a JSON string.
 * LoadRecord parses the text into a string-keyed dictionary and copies each entry through the
 * matching public setter, passing zero as the default to the DataUtil lookups. Every property is a
 * bare get/set on its backing field with no checks, so other code can overwrite any value directly
 * between loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleRecordMgr : Singleton<BattleRecordMgr> {
	/// <summary>
	/// The only statistic that LoadRecord never sets, so it keeps whatever value it held before a
	/// load.
	/// </summary>
	private int _MaxWave;
	private float _TotalTime;
	private float _CareerTotalTime;
	private int _PVP1Count;
	private int _PVP1WinCount;
	private float _PVP1TotalTime;
	private int _PVP2Count;
	private int _PVP2WinCount;
	private float _PVP2TotalTime;
	private int _PVP1KillCnt;
	private int _PVP2KillCnt;
	private int _TeamBattleCnt;
	private int _GenKillCnt;
	private int _FreeBonusPkgCnt;
	private int _PvpBonusPkgCnt;
	private int _CritCnt;
	private int _ReclEpicCnt;
	private int _SpendAXCnt;
	private int _SpendPxCnt;
	private int _NormalLevWinCnt;

	public int MaxWave {
		get { return _MaxWave; }
		set { _MaxWave = value; }
	}
	
	public float TotalTime {
		get { return _TotalTime; }
		set { _TotalTime = value; }
	}
	
	public float CareerTotalTime {
		get { return _CareerTotalTime; }
		set { _CareerTotalTime = value; }
	}
	
	public int PVP1Count {
		get { return _PVP1Count; }
		set { _PVP1Count = value; }
	}
	public int PVP1WinCount {
		get { return _PVP1WinCount; }
		set { _PVP1WinCount = value; }
	}
	public float PVP1TotalTime {
		get { return _PVP1TotalTime; }
		set { _PVP1TotalTime = value; }
	}
	
	public int PVP2Count {
		get { return _PVP2Count; }
		set { _PVP2Count = value; }
	}
	public int PVP2WinCount {
		get { return _PVP2WinCount; }
		set { _PVP2WinCount = value; }
	}
	public float PVP2TotalTime {
		get { return _PVP2TotalTime; }
		set { _PVP2TotalTime = value; }
	}

	public int PVP1KillCnt {
		get { return _PVP1KillCnt; }
		set { _PVP1KillCnt = value; }
	}

	public int PVP2KillCnt{
		get{return _PVP2KillCnt;}
		set{_PVP2KillCnt = value;}
	}

    public int TeamBattleCnt {
        get { return _TeamBattleCnt; }
        set { _TeamBattleCnt = value; }
    }

    public int GenKillCnt {
		get { return _GenKillCnt; }
		set { _GenKillCnt = value; }
	}

	public int FreeBonusPkgCnt {
		get { return _FreeBonusPkgCnt; }
		set { _FreeBonusPkgCnt = value; }
	}

	public int PvpBonusPkgCnt {
		get { return _PvpBonusPkgCnt; }
		set { _PvpBonusPkgCnt = value; }
	}

	public int CritCnt {
		get { return _CritCnt; }
		set { _CritCnt = value; }
	}

	public int ReclEpicCnt {
		get { return _ReclEpicCnt; }
		set { _ReclEpicCnt = value; }
	}

	public int SpendAXCnt {
		get { return _SpendAXCnt; }
		set { _SpendAXCnt = value; }
	}

	public int SpendPxCnt {
		get { return _SpendPxCnt; }
		set { _SpendPxCnt = value; }
	}
	public int NormalLevWinCnt{
		get { return _NormalLevWinCnt;}
		set{_NormalLevWinCnt = value;}
	}

	/// <summary>
	/// 读取战绩。
	/// </summary>
	/// <param name="jsonRecord">战斗记录Json格式.</param>
	public void LoadRecord(string jsonRecord) {
		// The "as" cast gives null when the parsed result is not a JSON object, for example a
		// top-level array.
		Dictionary<string, object> record = MiniJSON.Json.Deserialize(jsonRecord) as Dictionary<string, object>;
		// On null nothing is reset: every field keeps its previous value rather than dropping to
		// zero.
		if (record != null) {
			// Each JSON key is spelled exactly like its property, and the time totals are read as
			// floats while the counts are read as ints.
			TotalTime = DataUtil.TryGetFloat(record, "TotalTime", 0.0f);
			CareerTotalTime = DataUtil.TryGetFloat(record, "CareerTotalTime", 0.0f);
			PVP1Count = DataUtil.TryGetInt(record, "PVP1Count", 0);
			PVP1WinCount = DataUtil.TryGetInt(record, "PVP1WinCount", 0);
			PVP1TotalTime = DataUtil.TryGetFloat(record, "PVP1TotalTime", 0.0f);
            PVP1KillCnt = DataUtil.TryGetInt(record, "PVP1KillCnt", 0);
            PVP2Count = DataUtil.TryGetInt(record, "PVP2Count", 0);
			PVP2WinCount = DataUtil.TryGetInt(record, "PVP2WinCount", 0);
			PVP2TotalTime = DataUtil.TryGetFloat(record, "PVP2TotalTime", 0.0f);
            PVP2KillCnt = DataUtil.TryGetInt(record, "PVP2KillCnt", 0);
            GenKillCnt = DataUtil.TryGetInt(record, "GenKillCnt", 0);
            FreeBonusPkgCnt = DataUtil.TryGetInt(record, "FreeBonusPkgCnt", 0);
            PvpBonusPkgCnt = DataUtil.TryGetInt(record, "PvpBonusPkgCnt", 0);
            CritCnt = DataUtil.TryGetInt(record, "CritCnt", 0);
            ReclEpicCnt = DataUtil.TryGetInt(record, "ReclEpicCnt", 0);
            SpendAXCnt = DataUtil.TryGetInt(record, "SpendAXCnt", 0);
            SpendPxCnt = DataUtil.TryGetInt(record, "SpendPxCnt", 0);
            TeamBattleCnt = DataUtil.TryGetInt(record, "TeamBattleCnt", 0);
            // MaxWave is missing from this list, so a saved wave value is not restored by this
            // method.
            NormalLevWinCnt = DataUtil.TryGetInt(record, "NormalLevWinCnt",0);
		}
	}
}
