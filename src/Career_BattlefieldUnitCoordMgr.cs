/*
 * Reads unit placement configs for the pilotless and air-raid career modes into one flat list,
 * tagging each entry with its mode. Each key has the form "level_wave", and its value gives unit
 * type, unit level, position and an optional rotation. GetUnitCoordList filters the list by mode,
 * level and wave into a new list, which is empty when nothing matches.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using MyDebug;
using UnityEngine;
using CYBEVIO;

/**
 战役模式上战场时,按关卡和波次读取战场上应该安放的机甲种类、等级和坐标.
 */
public class Career_BattlefieldUnitCoordMgr : DataMgrSingleton<Career_BattlefieldUnitCoordMgr>
{
	private List<BattlefieldUnitCoord> coordList = new List<BattlefieldUnitCoord>();

	protected override void LoadConfig()
	{
		// Cleared once before both files, since each LoadFile call only appends.
		coordList.Clear();
		
		LoadFile ("career_pilotlessCoord", GameModes.Career_Pilotless);

		LoadFile ("career_airRaidCoord", GameModes.Career_AirRaid);
	}

	private void LoadFile(string cfgFileName, GameModes gameMode)
	{
		string json = ConfigDataHelper.ReadFileContent (cfgFileName);
		Dictionary<string, object> root = Json.Deserialize(json) as Dictionary<string, object>;
		foreach (KeyValuePair<string, object> chapter in root)
		{
			Dictionary<string, object> data = chapter.Value as Dictionary<string, object>;
			if (data == null)
			{
				continue;
			}
			BattlefieldUnitCoord coord = new BattlefieldUnitCoord();
			//     关卡等级_当前波次
			string[] levelAndwave = chapter.Key.Split('_');
			coord.gameMode = gameMode;
			coord.level = int.Parse(levelAndwave[0]);
			coord.stage = int.Parse(levelAndwave[1]);
			coord.unitType = (SpecificType)Enum.Parse(typeof(SpecificType), data["ut"].ToString());
			coord.position = data["p"].ToString().StringToVector3();
			// Rotation is assigned only when "r" is present.
			if (data.ContainsKey("r"))
			{
				coord.rotation = Quaternion.Euler(data["r"].ToString().StringToVector3());
			}
			coord.unitLev = int.Parse(data["ul"].ToString());
			coordList.Add(coord);
		}
	}

	public List<BattlefieldUnitCoord> GetUnitCoordList(GameModes gameMode, int level, int stage)
	{
		List<BattlefieldUnitCoord> list = new List<BattlefieldUnitCoord>();
		for (int i = 0; i < coordList.Count; i++)
		{
			BattlefieldUnitCoord coord = coordList[i];
			if (coord.gameMode == gameMode && coord.level == level && coord.stage == stage)
			{
				list.Add(coord);
			}
		}
		return list;
	}

}
