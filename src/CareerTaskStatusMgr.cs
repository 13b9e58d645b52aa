/*
 * Scores one career battle against the level's star objectives and works out its rewards.
 * InitStatus must run first: it stores the mode and level, snapshots whether the level was already
 * perfect and its earlier star count, and builds one status per valid objective. EvaluateTask then
 * marks objectives completed in order, flags newly earned stars, and writes the new star count,
 * and optionally the entry time, into CareerProfileMgr. The reward getters afterwards read the
 * marked list and the snapshots.
 */
using System.Collections.Generic;
using MyDebug;
using MiniJSON;

public enum CareerTaskEval
{
	Time,//存活时间
	KCnt,//击杀数
	PWav,//通过波数
	Vic, //胜利
}

/// <summary>
/// One star objective: its rule, threshold, reward amounts and the completion flags set by the
/// latest evaluation.
/// </summary>
public class CareerTaskStatus
{
	public CareerTaskEval eval;
	public int evalParam;
	public bool completed = false;
	public bool isNew = false;
	public int rewardGold = 0;
	public int rewardExp = 0;
	public Cost oneOffReward = null;

	public override string ToString ()
	{
		return string.Format ("[CareerTaskStatus: eval={0}, evalParam={1}, completed={2}, isNew={3}, rewardGold={4}, rewardExp={5}, oneOffReward={6}]", eval, evalParam, completed, isNew, rewardGold, rewardExp, oneOffReward);
	}

}

/**
 * 记录此刻完成的任务是哪些
 */
public class CareerTaskStatusMgr : Singleton<CareerTaskStatusMgr>
{
	private GameModes gameMode;
	private int level;
	private bool isVictory;
	/// <summary>
	/// Captured in Init before EvaluateTask overwrites the record, so GetExtraReward still sees the
	/// count from before the battle.
	/// </summary>
	private int starNumBefore;//挑战本关之前的星不管是全新的0,还是刷新的从之前的次数过来的
	private bool firstPass;
	private bool needRecordTime = false;

	private List<CareerTaskStatus> statusList = new List<CareerTaskStatus>();

	public CareerTaskStatusMgr()
	{
	}

    public bool IsVictory
    {
        get { return isVictory; }
    }

	public List<CareerTaskStatus> TaskStatus
	{
		get { return statusList; }
	}

	public bool FirstPass
	{
		get { return firstPass; }
	}

	public bool NeedRecordTime
	{
		get { return needRecordTime; }
	}

	public void InitStatus(GameModes gameMode, int level)
	{
		statusList.Clear();
		this.gameMode = gameMode;
		this.level = level;
		firstPass = false;
		// Only levels already perfect before this battle have the entry counted against replay
		// limits in EvaluateTask.
		needRecordTime = Singleton<CareerProfileMgr>.inst.IsPerfectPass(gameMode, level);
		
		CareerBasicLevelData levelData = CareerDataHelper.GetCareerLevelData(gameMode, level);
		Init(levelData);
	}

	private void Init(CareerBasicLevelData levelData)
	{
		starNumBefore = Singleton<CareerProfileMgr>.inst.GetStarNum(gameMode, level);
		// Invalid params are skipped, so statusList positions can fall behind the data index i
		// used for rewards.
		for (int i = 0; i < levelData.evalParam.Count; i++)
		{
			if (!CareerBasicLevelData.IsValidParam(levelData.evalParam[i]))
			{
				continue;
			}

			CareerTaskStatus status = new CareerTaskStatus();
			status.eval = levelData.eval;//本关只能使用同共一个评价规则.
			status.evalParam = levelData.evalParam[i];
			status.rewardExp = levelData.rewardExp[i];//获取本关某一子星奖励金币和经验
			status.rewardGold = levelData.rewardGold[i];

			List<Cost> list = levelData.GetOneOffReward(i);
			if (list.Count > 0)
			{
				// Only the first one-off reward of each star is kept.
				status.oneOffReward = list[0];//获取本关某一子星的单次奖励
			}

			statusList.Add(status);
		}
	}


	/**
	 * 判断所有任务是否完成,此刻能得到多少评级.
	 * 也记录是否是新取得的评价
	 * 判断是否是第一次通关
	 */
	public void EvaluateTask(bool victory)
	{	
		this.isVictory = victory;
		// Replay accounting runs before the victory check, so a lost attempt still uses up a play.
		if (needRecordTime)
		{
			Singleton<CareerProfileMgr>.inst.RecordPlayTime(gameMode, level);
		}
		if (victory)
		{
			int starNum = 0;
			for (int i = 0; i < statusList.Count; i++)
			{
				CareerTaskStatus status = statusList[i];
				bool completed = false;
				int kills = MonoSingleton<FightStatusDataMgr>.inst.kills;
				switch (status.eval)
				{
					case CareerTaskEval.Time:
						// A Time objective passes when total fight time is at or below the
						// parameter, and a KCnt objective when kills reach it.
						if (FightTimeMgr.Inst.TotalFightTime <= status.evalParam)
						{
							completed = true;
						}
						break;
					case CareerTaskEval.KCnt:
						if (kills >= status.evalParam)
						{
							completed = true;
						}
						break;
					case CareerTaskEval.PWav:
						break;
					case CareerTaskEval.Vic:
						completed = true;
						break;
					default:
						Debug.LogError("完善逻辑");
						break;
				}
				status.completed = completed;
				//按照挑战通关的状态,把通关子星评价的序号给记录一下.
				if (completed)
				{
					starNum++;
				}
				else//因为不可能1星后2星又不满足1星条件,因此只要第一条不满足条件,之后的条件就多余的,不需要比较了
				{
					// Stars are earned as a prefix: evaluation stops at the first failed
					// objective, and later statuses keep completed false.
					break;
				}
			}

			Debug.LogError("RecordStarNum :"+ starNum);
			// Read before RecordStarNum, so it still holds the earlier record.
			int starNumOrigin = Singleton<CareerProfileMgr>.inst.GetStarNum(gameMode, level);
			//根据之前记录的星,判断本次挑战得到的星,记录哪些是新点亮的
			for (int i = 0; i < statusList.Count; i++)
			{
				//本次通关子星,多出来的那些才是新点亮的
				if (statusList[i].completed && i >= starNumOrigin)
				{
					statusList[i].isNew = true;
				}
			}
			// firstPass is set only when the level had no stars before this battle.
			if (starNumOrigin <= 0 && starNum > 0)
			{
				firstPass = true;
			}
			Singleton<CareerProfileMgr>.inst.RecordStarNum(gameMode, level, starNum);
		}

		Debug.LogWarning("任务模式评分:");
		Debug.LogWarning(Json.Serialize(statusList));
	}

	/**
	 * 获取任务模式子目标总共获得的经验奖励.
	 */
	public int GetRewardExp()
	{
		int exp = 0;
		// Only completed objectives count, and a defeat leaves every flag false, giving 0.
		foreach (var status in statusList)
		{
			if (status.completed)
			{
				exp += status.rewardExp;
			}
		}
		return exp;
	}

	/**
	 * 获取任务模式子目标总共获得的游戏币奖励.
	 */
	public int GetRewardGold()
	{
		int gold = 0;
		foreach (var status in statusList)
		{
			if (status.completed)
			{
				gold += status.rewardGold;
			}
		}
		return gold;
	}

	/**
	 * 优先判断以前的记录,得到的星数量是否和本关卡等级一致,如果一致直接给随机物品,否则给额外物品.
	 * 在本关卡打了满星,那么再打的话直接给1个随机奖励,不需要判断点亮情况.
	 * 额外物品,单次奖励是本次挑战打出的全新的评价点亮获得奖励.
	 */
	public List<Cost> GetExtraReward()
	{
		List<Cost> list = new List<Cost>();
		var levelData = CareerDataHelper.GetCareerLevelData(gameMode, level);
		//和评级有关的额外物品
		bool onlyRandom = starNumBefore >= levelData.GetTotalStar();
		if (onlyRandom)//之前打满星了,那么就只能要随机奖励物品了.每次挑战都能得到随机奖励
		{
			int curStars = Singleton<CareerProfileMgr>.inst.GetStarNum(gameMode, level);
			if (curStars > 0)
			{
				List<Cost> items = levelData.GetRandomReward(curStars);
				if (items.Count > 0)
				{
					list.Add(items[0]);
				}
			}
		} else
		{
			//任务点亮的时候才会得奖励
			foreach (var item in statusList)
			{
				if (item.isNew && item.oneOffReward != null)
				{
					list.Add(item.oneOffReward);
				}
			}
		}
		return list;
	}

	/**
	 * 判断下奖励是否下发
	 * 和评级无关的额外物品
	 */
	public List<Cost> GetChapterReward()
	{
		List<Cost> list = new List<Cost>();
		//首次通关时,给boss的固定奖励,与星数量无关
		var levelData = CareerDataHelper.GetCareerLevelData(gameMode, level);
		// The boss first-clear reward depends on firstPass, which only EvaluateTask sets, for this
		// battle.
		if (firstPass && levelData is Career_BossData)//只有本次才具备领取首次通关奖励的唯一性
		{
			var bossData = (Career_BossData)levelData;
			if (bossData.firstPassReward != null)
			{
				list.AddRange(bossData.firstPassReward);
			}
		}
		return list;
	}


}
