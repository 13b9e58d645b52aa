/*
 * Fills a CareerBasicLevelData from one config dictionary and routes level lookups to the data
 * manager for each mode. The parser needs the eval, evalParam, rGold, rExp and rScale keys. It
 * reads oneOff, rndProb and rndRwd only when present, turning each string in them into one reward
 * or weight row. GetCareerLevelData picks the data manager singleton from the game mode and
 * returns null with an error log for modes it does not handle.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using CYBEVIO;

public class CareerDataHelper
{
	#region ParseConfig

	public static void ParseCareerBasicLevelData (CareerBasicLevelData data, Dictionary<string, object> dict)
	{
		// The ignoreCase flag makes the name match case-insensitive; an unknown name makes
		// Enum.Parse throw.
		data.eval = (CareerTaskEval)Enum.Parse (typeof(CareerTaskEval), dict ["eval"].ToString(), true);


		data.evalParam = Utils.ReadType (dict ["evalParam"], typeof(List<int>)) as List<int>;
		data.rewardGold = Utils.ReadType (dict ["rGold"], typeof(List<int>)) as List<int>;
		data.rewardExp = Utils.ReadType (dict ["rExp"], typeof(List<int>)) as List<int>;
        data.rewardScale =float.Parse(dict["rScale"].ToString());

        // If the key is absent, oneOffReward is left unset, and GetOneOffReward then returns an
        // empty list for every star.
        if (dict.ContainsKey("oneOff"))
        {//数据不完全
            data.oneOffReward = new List<List<Cost>>();

            var oneOffString = Utils.ReadType(dict["oneOff"], typeof(List<string>)) as List<string>;
            for (var i = 0; i < oneOffString.Count; i++)
            {
                // Row i becomes the one-off reward for star i + 1, as indexed by GetOneOffReward.
                var oneOff = DataUtil.ParseCostList(oneOffString[i], ',', '|');
                data.oneOffReward.Add(oneOff);
            }
        }

        if (dict.ContainsKey("rndProb"))
        {
            var randomRewardProbString = Utils.ReadType(dict["rndProb"], typeof(List<string>)) as List<string>;
            data.randomRewardProb = new List<List<int>>();
            for (var i = 0; i < randomRewardProbString.Count; i++)
            {
                // Each string is one row of '|'-separated weights; row i is rolled for star i + 1
                // in GetRandomReward.
                var probArray = DataUtil.ParseIntList(randomRewardProbString[i], '|');
                data.randomRewardProb.Add(probArray);
            }
        }

        if (dict.ContainsKey("rndRwd"))
        {
            data.randomReward = new List<List<Cost>>();
            var randomReward = Utils.ReadType(dict["rndRwd"], typeof(List<string>)) as List<string>;
            for (var i = 0; i < randomReward.Count; i++)
            {
                // These rows are indexed by the slot that wins in a weight row, not by star count.
                var costArray = DataUtil.ParseCostList(randomReward[i], ',', '|');
                data.randomReward.Add(costArray);
            }
        }
	}
	#endregion // ParseConfig



	/// <summary>
	/// level is the mode's own data index; GetMaxStar passes a level's missionIdx here.
	/// </summary>
	public static CareerBasicLevelData GetCareerLevelData (GameModes gameMode, int level)
	{
		CareerBasicLevelData basicLevelData = null;

		switch (gameMode) {
		case GameModes.Career_Defence:
			basicLevelData = DataMgrSingleton<Career_DefenceDataMgr>.Inst.GetDefenceData (level);
			break;
		case GameModes.Career_Blitz:
			basicLevelData = DataMgrSingleton<Career_BlitzDataMgr>.Inst.GetBlitzData (level);
			break;
		case GameModes.Career_Duel:
			basicLevelData = DataMgrSingleton<Career_DuelDataMgr>.Inst.GetDuelData (level);
			break;
		case GameModes.Career_Boss:
			basicLevelData = DataMgrSingleton<Career_BossDataMgr>.Inst.GetBossData (level);
			break;
		case GameModes.Career_Spy:
			basicLevelData = DataMgrSingleton<Career_SpyDataMgr>.Inst.GetSpyData (level);
			break;
		case GameModes.Career_Survival:
			basicLevelData = DataMgrSingleton<Career_SurvivalDataMgr>.Inst.GetSurvivalData (level);
			break;
		case GameModes.Career_Sweep:
			basicLevelData = DataMgrSingleton<Career_SweepDataMgr>.Inst.GetSweepData (level);
			break;
		case GameModes.Career_Pilotless:
			basicLevelData = DataMgrSingleton<Career_PilotlessDataMgr>.Inst.GetPilotlessData (level);
	        break;
        case GameModes.Career_AirRaid:
            basicLevelData = DataMgrSingleton<Career_AirRaidDataMgr>.Inst.GetAirRaidData(level);
            break;
		default:
			MyDebug.Debug.LogError ("完善逻辑 :"+gameMode+"  "+level);
			break;
		}
		return basicLevelData;
	}
}
