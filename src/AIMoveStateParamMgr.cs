/*
 * Stores AI movement-state parameter sets and picks one at random, weighted by AI grade, from
 * those that fit the current height, squared distance and area. LoadConfig fills three stores from
 * JSON config: the parameter list with a parallel list of state types, the per-state weight lists,
 * and two per-level tables for keep-direction probability and sustain scale. The GetParam
 * overloads pass a whitelist or a blacklist to GetParamFrom. GetParamFrom filters candidates with
 * the three AIMoveStateParam checks, looks up each candidate's weight for the grade, and draws one
 * in a single cumulative pass. If nothing is drawn it falls back to a fixed state.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using MiniJSON;
using CYBEVIO;
using MyDebug;
using UnityEngine;

/// <summary>
/// One movement state's constraints and tuning, built from one JSON entry. A key missing from that
/// entry leaves its field at the C# default, for example 0 for maxHeight.
/// </summary>
public class  AIMoveStateParam {
    public const int DIS_FLAG_NEAR = 1;
    public const int DIS_FLAG_MID = 2;
    public const int DIS_FLAG_FAR = 3;

    public const int TREND_DEF = 0;
    public const int TREND_NEAR = -1;
    public const int TREND_FAR = 1;

	public AIMoveStateType msType;
	public float minHeight;
	public float maxHeight;
	public float minDis;
	public float maxDis;
	public int[] area;
	public float speedScale;
    public float agilityScale;
	public int disFlag;
    public int trend;
	public int rotFlag;
	public int relFlag;
	public Vector3 rotAtFwd = Vector3.zero;
	public Vector3 rotAtBak = Vector3.zero;
    public float[] sustains;
	public AIMoveStateType symStateType;
	public bool keepTrend;
	public int dirFlag;

	public override string ToString () {
		return string.Format ("[AIMoveStateParam: msType={0}, minHeight={1}, maxHeight={2}, minDis={3}, maxDis={4}, area={5}, speedScale={6}, agilityScale={7}, disFlag={8}, trend={9}, rotFlag={10}, relFlag={11}, rotAtFwd={12}, rotAtBak={13}, sustains={14}, symStateType={15}, keepTrend={16}, dirFlag={17}]", msType, minHeight, maxHeight, minDis, maxDis, area, speedScale, agilityScale, disFlag, trend, rotFlag, relFlag, rotAtFwd, rotAtBak, sustains, symStateType, keepTrend, dirFlag);
	}

	/// <summary>
	/// The argument is compared against the squared bounds, so callers must pass a squared
	/// distance. A bound that squares to infinity is widened to float.MinValue or float.MaxValue;
	/// for example, minDis = float.MinValue squares to infinity, so the lower check accepts
	/// everything.
	/// </summary>
	public bool IsInValidDis(float sqrtDis){
		float minValue = minDis * minDis;
		float maxValue = maxDis * maxDis;

		minValue = float.IsInfinity (minValue)? float.MinValue: minValue;
		maxValue = float.IsInfinity (maxValue)? float.MaxValue: maxValue;

		if (sqrtDis < minValue || sqrtDis > maxValue) {
			return false;
		} 

		return true;
	}

	/// <summary>
	/// An argument of 0 or a null area array matches any entry. A 0 inside the array works as a
	/// wildcard, so area {0} accepts every area.
	/// </summary>
	public bool IsInValidArea(int _area){
		bool match = false;
		if (_area == 0 || area == null) {
			return true;
		}

		for (int i = 0; i < area.Length; i++) {
			int useArea = area [i];
			if (useArea == 0 || useArea == _area) {
				match = true;
				break;
			}
		}

		return match;
	}

	/// <summary>
	/// Both bounds are inclusive.
	/// </summary>
	public bool IsInValidHeight(float currentY){
		if (currentY < minHeight || currentY > maxHeight) {
			return false;
		}

		return true;
	}
}

/// <summary>
/// moveParamList and allMoveStateTypeList are filled together, so index i of each refers to the
/// same state.
/// </summary>
public class  AIMoveStateParamMgr : DataMgrSingleton<AIMoveStateParamMgr>
{
	/// <summary>
	/// For each state, a list of weights indexed by AI grade minus one.
	/// </summary>
	Dictionary<AIMoveStateType, List<float>> stateWeightDic = new Dictionary<AIMoveStateType, List<float>>();
    List<AIMoveStateParam> moveParamList = new List<AIMoveStateParam>();
	List<AIMoveStateType> allMoveStateTypeList = new List<AIMoveStateType>();
    /// <summary>
    /// Maps AI level to the keep-direction probability. It is empty when the aiEtcParam load fails.
    /// </summary>
    Dictionary<int, float> aiKeepSameDirProb = new Dictionary<int, float>();
    Dictionary<int, float> aiSustainScaleDic = new Dictionary<int, float>();

    protected override void LoadConfig()
    {
        LoadMoveStateParam();
        LoadMoveStateWeight();
        LoadAiEtcParam();
    }

    /// <summary>
    /// Each value is an underscore-separated list of invariant-culture floats. For example, "3_5_8"
    /// gives weight 5 at grade 2. Every key must name an AIMoveStateType, otherwise Enum.Parse
    /// throws.
    /// </summary>
    private void LoadMoveStateWeight()
    {

        stateWeightDic.Clear();
        string filePath = ConfigDataHelper.ReadFileContent("aiMoveStateWeight");

        Dictionary<string, object> jsonDic = Json.Deserialize(filePath) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> item in jsonDic)
        {
            AIMoveStateType stateType = (AIMoveStateType)Enum.Parse(typeof(AIMoveStateType), item.Key);
            string valueList = item.Value.ToString();

			List<float> mainList = new List<float> ();
			string[] valueArr = valueList.Split ('_');
			foreach (string valueStr0 in valueArr) {
				mainList.Add (float.Parse (valueStr0, System.Globalization.CultureInfo.InvariantCulture));
			}
			stateWeightDic [stateType] = mainList;
        }
    }

    /// <summary>
    /// Every top-level key must be an AIMoveStateType name, otherwise Enum.Parse throws. Each value
    /// is an object of parameter fields, and unrecognised field names are ignored.
    /// </summary>
    private void LoadMoveStateParam()
    {
        moveParamList.Clear();
		allMoveStateTypeList.Clear ();
        string filePath = ConfigDataHelper.ReadFileContent("aiMoveStateParam");

        Dictionary<string, object> jsonDic = Json.Deserialize(filePath) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> item in jsonDic)
        {
            AIMoveStateType stateType = (AIMoveStateType)Enum.Parse(typeof(AIMoveStateType), item.Key);
            AIMoveStateParam data = new AIMoveStateParam();
            data.msType = stateType;

            Dictionary<string, object> subJsonDic = item.Value as Dictionary<string, object>;

            foreach (KeyValuePair<string, object> subItem in subJsonDic)
            {
                string paramName = subItem.Key;
				string useValueStr = subItem.Value.ToString ();
				string[] arr = null;
                switch (paramName)
                {
					case "minHeight":
						// "max" and "min" in the config map to the float extremes through
						// ParseFloat.
						data.minHeight = ParseFloat (useValueStr, float.MinValue);
						break;
					case "maxHeight":
						data.maxHeight = ParseFloat (useValueStr, float.MaxValue);
						break;
					case "minDis":
						data.minDis = ParseFloat (useValueStr, float.MinValue);
						break;
					case "maxDis":
						data.maxDis = ParseFloat (useValueStr, float.MaxValue);
						break;
					case "area":
						arr = useValueStr.Split (',');
						data.area = new int[arr.Length];
						for (int t = 0; t < arr.Length; t++) {
							data.area [t] = int.Parse (arr [t]);
						}
						break;
					case "rotFlag":
						data.rotFlag = int.Parse (useValueStr);
						break;
					case "relFlag":
						data.relFlag = int.Parse (useValueStr);
						break;
					case "rotAtFwd":
						data.rotAtFwd = useValueStr.StringToVector3 ();
						break;
					case "rotAtBak":
						data.rotAtBak = useValueStr.StringToVector3 ();
						break;
					case "speedScale":
						data.speedScale = ParseFloat (useValueStr, 1f);
						break;
					case "agilityScale":
						data.agilityScale = ParseFloat (useValueStr, 1f);
						break;
					case "sustain":
						arr = useValueStr.Split (',');
						data.sustains = new float[arr.Length];
						for (int t = 0; t < arr.Length; t++) {
							data.sustains [t] = float.Parse (arr [t], System.Globalization.CultureInfo.InvariantCulture);
						}
						break;
					case "disFlag":
						data.disFlag = int.Parse (useValueStr);
						break;
					case "trend":
						data.trend = int.Parse (useValueStr);
						break;
					case "symState":
						// A symState name that is not defined in the enum becomes
						// AIMoveStateType.unknown instead of throwing.
						if (Enum.IsDefined (typeof(AIMoveStateType), useValueStr)) {
							data.symStateType = (AIMoveStateType)Enum.Parse (typeof(AIMoveStateType), useValueStr);
						} else {
							data.symStateType = AIMoveStateType.unknown;
						}
						break;
					case "keepTrend":
						// Only the exact integer 1 sets keepTrend. Any other integer clears it.
						data.keepTrend = int.Parse (subItem.Value.ToString ()) == 1;
						break;
					case "dirFlag":
						data.dirFlag = int.Parse (useValueStr);
						break;
                }

            }

            moveParamList.Add(data);
			allMoveStateTypeList.Add (stateType);
        }
    }

    /// <summary>
    /// Both sections, keepDirProb and sustainScale, are required. A missing section or a bad number
    /// throws, and the catch then empties both tables so the getters return their defaults.
    /// </summary>
    private void LoadAiEtcParam()
    {
        aiKeepSameDirProb.Clear();
        aiSustainScaleDic.Clear();
        try
        {
            string filePath = ConfigDataHelper.ReadFileContent("aiEtcParam");

            Dictionary<string, object> jsonDic = Json.Deserialize(filePath) as Dictionary<string, object>;
            if (jsonDic != null)
            {
                Dictionary<string, object> subJsonDic = jsonDic["keepDirProb"] as Dictionary<string, object>;
                foreach (KeyValuePair<string, object> item in subJsonDic)
                {
                    aiKeepSameDirProb[int.Parse(item.Key)] = float.Parse(item.Value.ToString());
                }

                subJsonDic = jsonDic["sustainScale"] as Dictionary<string, object>;
                foreach (KeyValuePair<string, object> item in subJsonDic)
                {
                    aiSustainScaleDic[int.Parse(item.Key)] = float.Parse(item.Value.ToString());
                }
            }
            
        }
        catch (Exception e)
        {
            MyDebug.Debug.LogError(e);
            // Clears any entries parsed before the failure, so a partial table is never kept.
            aiKeepSameDirProb.Clear();
            aiSustainScaleDic.Clear();
        }
    }

	public AIMoveStateParam GetParam (int grade, float sqrtDis, int area, float height)
	{
		return GetParamFrom (allMoveStateTypeList, null, grade, sqrtDis, area, height);
	}

	public AIMoveStateParam GetParamWithin (List<AIMoveStateType> fromList, int grade, float sqrtDis, int area, float height)
	{
		return GetParamFrom (fromList, null, grade, sqrtDis, area, height);
	}

	public AIMoveStateParam GetParamWithout (List<AIMoveStateType> ignoreList, int grade, float sqrtDis, int area, float height)
	{
		return GetParamFrom (allMoveStateTypeList, ignoreList, grade, sqrtDis, area, height);
	}

	/// <summary>
	/// fromList restricts the states that are considered and ignoreList excludes states. A null
	/// list disables that filter. The weights of the candidates are collected in scaleList at the
	/// same index as candidateList.
	/// </summary>
	private AIMoveStateParam GetParamFrom (List<AIMoveStateType> fromList, List<AIMoveStateType> ignoreList, int grade, float sqrtDis, int area, float height)
	{	
        AIMoveStateParam val = null;
		float totalWeight = 0f;
		List<float> scaleList = new List<float> ();
		List<AIMoveStateParam> candidateList = new List<AIMoveStateParam> ();
		for (int i = 0; i < moveParamList.Count; i++) {
			AIMoveStateParam param = moveParamList [i];
			if (fromList != null && !IsContains (fromList, param.msType)) {
				continue;
			}

			if (ignoreList != null && IsContains (ignoreList, param.msType)) {
				continue;
			}

			if (param.IsInValidHeight (height) && param.IsInValidDis (sqrtDis) && param.IsInValidArea (area)) {
				candidateList.Add (param);
				float useWeight = GetWeightValue (param.msType, grade);
				totalWeight += useWeight;	
				scaleList.Add (useWeight);
			}
				
		}

		// Weighted pick in one pass, shrinking the remaining total as it goes. With weights 2, 3
		// and 5 (total 10), candidate 0 wins when a draw in [0,10) is below 2, which happens 20%
		// of the time. Otherwise the total drops to 8 and candidate 1 wins with 3/8 of the
		// remaining 80%, or 30% overall.
		for (int i = 0; i < candidateList.Count; i++) {
			float subWeight = scaleList [i];
			float subValue = UnityEngine.Random.Range (0f, totalWeight);
			if (subValue < subWeight) {
				val = candidateList [i];
				break;
			} else {
				totalWeight -= subWeight;
			}
		}

        // This is reached when there are no candidates, or when every weight is 0, because a draw
        // from Range(0,0) is 0 and 0 < 0 fails. The fixed far_rightHorizIn entry is used instead,
        // and it is null if that state was never loaded.
        if (val == null)
        {
            val = GetParam(AIMoveStateType.far_rightHorizIn);
			MyDebug.Debug.LogError("选择状态失败");
        }

        return val;
    }

    //返回目标状态参数结构
    public AIMoveStateParam GetParam(AIMoveStateType stateType)
    {
		// Linear scan that returns the first entry with this type, or null.
		AIMoveStateParam matchedParam = null;
		int cnt = moveParamList.Count;
		for (int i = 0; i < cnt; i++) {
			AIMoveStateParam param = moveParamList [i];
			if (param.msType == stateType) {
				matchedParam = param;
				break;
			}
		}
        return matchedParam;
    }

	private bool IsContains (List<AIMoveStateType> list, AIMoveStateType value)
	{
		if (list == null) {
			return false;
		}

		bool contains = false;
		int cnt = list.Count;
		for (int i = 0; i < cnt; i++) {
			if (list [i] == value) {
				contains = true;
				break;
			}
		}

		return contains;
	}

	private List<float> GetWeightList (AIMoveStateType moveStateType)
	{
		List<float> paramList = null;
		stateWeightDic.TryGetValue(moveStateType, out paramList);
		return paramList;
	}

	/// <summary>
	/// The grade is 1-based. A missing list, or a grade above the list length, gives weight 0,
	/// which keeps that state out of the draw.
	/// </summary>
	private float GetWeightValue (List<float> wightList, int grade)
	{
		if (wightList == null || wightList.Count < grade) {
			return 0f;
		}
		return wightList [grade - 1];
	}

	//获取某个ai难度对应的某个AI运动状态的权重
	private float GetWeightValue (AIMoveStateType moveStateType, int grade)
	{
		List<float> wightList = GetWeightList (moveStateType);
		return GetWeightValue (wightList, grade);
	}

    /// <summary>
    /// Returns 0.5 for levels that are not in the table.
    /// </summary>
    public float GetAiKeepDirProb(int aiLevel)
    {
        float keepProb = 0.5f;
        if (!aiKeepSameDirProb.TryGetValue(aiLevel, out keepProb))
        {
            keepProb = 0.5f;
        }
        return keepProb;
    }

    /// <summary>
    /// Returns 1 for levels that are not in the table.
    /// </summary>
    public float GetAiSustainScale(int aiLevel)
    {
        float scale = 1f;
        if (!aiSustainScaleDic.TryGetValue(aiLevel, out scale))
        {
            scale = 1f;
        }
        return scale;
    }

	/// <summary>
	/// float.TryParse is tried first. Failing that, "max" or "min" in any case map to the float
	/// extremes, and any other text gives defaultVal. For example, "MAX" gives float.MaxValue and
	/// "abc" with default 1 gives 1.
	/// </summary>
	private float ParseFloat (string valueStr, float defaultVal)
	{
		float value = 0f;
		if (!float.TryParse (valueStr, out value)) {
			if (string.Compare (valueStr, "max", true) == 0) {
				value = float.MaxValue;
			} else if (string.Compare (valueStr, "min", true) == 0) { 
				value = float.MinValue;
			} else {
				value = defaultVal;
			}
		}

		return value;
	}
}
