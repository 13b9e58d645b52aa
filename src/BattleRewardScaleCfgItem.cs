/*
 * Holds one battle reward scaling rule read from config: a time window, lists of mode, plane and
 * reward filters, and a scale factor. Each IsRelative check scans its list and stops at the first
 * entry that matches. The word "all" matches anything, while a null or empty list matches nothing.
 * BattleRewardScaleDataMgr uses IsActive, IsRelativeMode and IsRelativePlane to choose a rule, and
 * the reward checks are left to be applied to the chosen item.
 */
using System.Collections.Generic;
using MiniJSON;
using CYBEVIO;

public class BattleRewardScaleCfgItem
{
	public int id;
	public string tag;
	public double startTime;
	public double endTime;

	public List<string> modes;
	public List<string> planes;
	public List<string> rewards;
	public float scale;

	/// <summary>
	/// Both bounds are exclusive, so a timeNow equal to startTime or endTime counts as inactive.
	/// </summary>
	public bool IsActive(double timeNow)
	{
		bool flag = timeNow > startTime && timeNow < endTime;
		return flag;
	}

	public bool IsRelativeMode(GameModes gameMode)
	{
		if (modes == null)
			return false;
		bool result = false;
		for (int i = 0; i < this.modes.Count; i++)
		{
			string text = this.modes[i];
			// The break inside each case only leaves the switch, and the check below ends the
			// loop. Strings other than the three listed leave result false, and scanning goes on.
			switch (text)
			{
			case "all":
				result = true;
				break;
			case "pvp":
				result = GameEnumHelper.IsPvpMode(gameMode);
				break;
			case "map":
				result = GameEnumHelper.IsMapMode(gameMode);
				break;
			}
			if (result)
			{
				break;
			}
		}
		return result;
	}

	public bool IsRelativePlane(string planeCode)
	{
		if (planes == null)
			return false;
		bool result = false;
		for (int i = 0; i < this.planes.Count; i++)
		{
			string text = this.planes[i];
			switch (text)
			{
			case "all":
				result = true;
				break;
			default:
				if (text == planeCode)
				{
					result = true;
				}
				break;
			}
			if (result)
			{
				break;
			}
		}
		return result;
	}

	public bool IsRelativeReward(CostType rewardType)
	{
		if (rewards == null)
			return false;
		bool result = false;
		for (int i = 0; i < this.rewards.Count; i++)
		{
			string text = this.rewards[i];
			switch (text)
			{
			case "all":
				result = true;
				break;
			case "gold":
				if (rewardType == CostType.gold)
				{
					result = true;
				}
				break;
			// The config word "chip" maps to CostType.T1, so a list of ["chip"] matches T1 but not
			// gold.
			case "chip":
				if (rewardType == CostType.T1)
				{
					result = true;
				}
				break;
			}
			if (result)
			{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Only an exact "exp" entry counts here, and "all" does not match, unlike in IsRelativeReward.
	/// </summary>
	public bool IsRelativeToExp()
	{
		if (rewards == null)
			return false;
		bool result = false;
		for (int i = 0; i < this.rewards.Count; i++)
		{
			string text = this.rewards[i];
			if (text == "exp")
			{
				result = true;
				break;
			}
		}
		return result;
	}

	public override string ToString()
	{
		return string.Format("[BattleRewardScaleCfgItem: id={0}, tag={1}, startTime={2}, endTime={3}, modes={4}, planes={5}, rewards={6}, scale={7}]", new object[]
		{
			this.id,
			this.tag,
			this.startTime,
			this.endTime,
			Json.Serialize(this.modes),
			Json.Serialize(this.planes),
			Json.Serialize(this.rewards),
			this.scale
		});
	}
}
