/*
 * Holds one career level's star-evaluation parameters and reward tables, and picks rewards by star
 * count. CareerDataHelper.ParseCareerBasicLevelData fills the fields from config. GetTotalStar
 * counts the usable evaluation parameters. GetOneOffReward and GetRandomReward map a star count to
 * a reward row, and the random path rolls against that row's weights to pick an entry of
 * randomReward.
 */
using System;
using System.Collections.Generic;
using CYBEVIO;
using UnityEngine;
using MiniJSON;

public class CareerBasicLevelData
{
	public int level;



	public float rewardScale;

	public CareerTaskEval eval;
	/// <summary>
	/// 星级评价所需参数，>0为有效参数
	/// </summary>
	public List<int> evalParam;
	public List<int> rewardExp;
	public List<int> rewardGold;
	public List<List<Cost>> oneOffReward;
	public List<List<int>> randomRewardProb;
	public List<List<Cost>> randomReward;

	public CareerBasicLevelData ()
	{

	}

	/// <summary>
	/// Only strictly positive values count; 0 or a negative value marks an unused evaluation slot.
	/// </summary>
	public static bool IsValidParam (int paramVal)
	{
		if (paramVal > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 获取要求的总星级
	/// </summary>
	/// <returns>The total star.</returns>
	public int GetTotalStar ()
	{
		int totalStar = 0;

		if (evalParam != null) {
			for (int i = 0; i < evalParam.Count; i++) {
				if (IsValidParam (evalParam [i])) {
					// For example, evalParam [30, 0, 5] gives a total of 2 stars.
					totalStar += 1;
				}
			}
		}

		return totalStar;
	}

	/// <summary>
	/// 获取一次性奖励
	/// </summary>
	/// <returns>The one off reward.</returns>
	/// <param name="star">Star.</param>
	public List<Cost> GetOneOffReward (int star)
	{
		// Star 3 maps to row 2, while star 0 and negative stars both map to row 0; an out-of-range
		// row yields the empty list made below, never null.
		int index = ((star > 0) ? star - 1 : 0);
		List<Cost> reward = new List<Cost> ();
		if (oneOffReward != null && oneOffReward.Count > index) {
			// The stored row itself is returned, so a caller that edits it edits the loaded
			// config.
			reward = oneOffReward [index];
		}
		return reward;
	}

	/// <summary>
	/// 随机发放奖励
	/// </summary>
	/// <returns>The random reward.</returns>
	/// <param name="star">Star.</param>
	public List<Cost> GetRandomReward (int star)
	{
		int index = ((star > 0) ? star - 1 : 0);
		List<Cost> reward = new List<Cost> ();
		if (randomRewardProb != null && randomRewardProb.Count > index) {
			List<int> probArray = randomRewardProb [index];
			int rewardIdx = -1;
			// The roll is an int from 0 to 99, and each weight is subtracted until the roll fits.
			// With weights [30, 50, 20] and a roll of 60: 60 > 30 leaves 30, and 30 <= 50 picks
			// index 1.
			int prob = UnityEngine.Random.Range (0, 100);

			for (int i = 0; i < probArray.Count; i++) {
				if (prob <= probArray [i]) {
					rewardIdx = i;

					break;
				} else {
					prob -= probArray [i];
				}
			}

			// If the weights run out before the roll fits, rewardIdx stays -1. An index beyond
			// randomReward also leaves the empty list.
			if (rewardIdx != -1 && randomReward != null && randomReward.Count > rewardIdx) {
				reward = randomReward [rewardIdx];
			}
		}

		return reward;
	}

	public override string ToString ()
	{
		return string.Format ("[CareerBasicLevelData: level={0}, rewardScale={1}, eval={2}, evalParam={3}, rewardExp={4}, rewardGold={5}, oneOffReward={6}, randomRewardProb={7}, randomReward={8}]",
                this.level, this.rewardScale, this.eval,
                       Json.Serialize(this.evalParam), Json.Serialize(this.rewardExp), Json.Serialize(this.rewardGold),
            Json.Serialize(this.oneOffReward), Json.Serialize(this.randomRewardProb), Json.Serialize(this.randomReward)
            );
	}
}
