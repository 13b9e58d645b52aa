/*
 * Keeps the player's career progress in memory: stars earned per game mode and mission, plus
 * replay counts and last-entry times per chapter level, keyed by strings such as "2_3". Server
 * data arrives through LoadCareerTask and LoadChapter, and each clears and rebuilds its own
 * dictionaries. Battles then update the same state through RecordStarNum and RecordPlayTime.
 * Unlock checks chain from CanPlay to IsChapterLevelOpen to IsChapterOpen, and all of them read
 * star counts. Replay limits combine the repeat counter with a cooldown measured against
 * TimeManager's server time.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

public class CareerProfileMgr : Singleton<CareerProfileMgr>
{
	//重复执行次数
	public const int REPEAT_TIMES = 3;
	// 冷却时间,单位秒,超过这个时间就可以重玩内容了
	public const int REPEAT_INTERVAL = 14400;

	//Info里missionIdx和starNum是一一对应的,整个字典对应一个难度的信息
	private Dictionary<GameModes, Dictionary<int, int>> infoDic = new Dictionary<GameModes, Dictionary<int, int>>();
	//章节和小关卡对应的记录已重复执行的次数
	private Dictionary<string, int> repeatTimeDic = new Dictionary<string, int>();
	//章节和小关卡对应的上次执行时间
	private Dictionary<string, double> lastPlayTimeDic = new Dictionary<string, double>();

	public CareerProfileMgr()
	{

	}

	/**
	 * 当服务器下发配置时调用
	 * json数据为空数组的情况依然需要调用此函数!
	 * json是由gameMode为key的数据,内部再由关卡ID有为key,值为对应星数组成的序列化数据
	 */
	public void LoadCareerTask(string json)
	{
		// Clearing first means an empty or non-object payload leaves no star data at all rather
		// than stale data from an earlier load.
		infoDic.Clear();
		Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
		if (dic != null)
		{
			foreach (KeyValuePair<string, object> kvp in dic)
			{
				// int.Parse throws on a non-numeric key; keys that parse but are not defined
				// GameModes values are skipped.
				int mode = int.Parse(kvp.Key);
				if (Enum.IsDefined(typeof(GameModes), mode))
				{
					GameModes gameMode = (GameModes)mode;
					var modeDic = kvp.Value as Dictionary<string, object>;
					if(modeDic != null)
					{
						Dictionary<int, int> missionIdxDic = new Dictionary<int, int>();
						foreach (KeyValuePair<string, object> kvp2 in modeDic)
						{
							int missionIndx = int.Parse(kvp2.Key);
							int starNum = int.Parse(kvp2.Value.ToString());
							CareerBasicLevelData levelData = CareerDataHelper.GetCareerLevelData(gameMode, missionIndx);
							var total = levelData.GetTotalStar();
							// Stored stars are capped at the level's total: a stored 5 on a level
							// worth 3 is kept as 3, so IsPerfectPass and GetTotalStar never see
							// more than the level offers.
							if (starNum > total)
							{
								starNum = total;
							}
							missionIdxDic[missionIndx] = starNum;
						}
						// A mode's dictionary is replaced as a whole; a mode whose value is not an
						// object gets no entry.
						infoDic[gameMode] = missionIdxDic;
					}

				}
			}
		}
	}

	/**
	 * 下发章节,记录方便玩家重玩的内容.
	 */
	public void LoadChapter(string json)
	{
		// Both dictionaries are emptied before parsing, so an empty or invalid payload resets
		// every replay counter and timestamp.
		repeatTimeDic.Clear();
		lastPlayTimeDic.Clear();
		Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
		if (dic == null)
		{
			return;
		}
		foreach (KeyValuePair<string, object> kvp in dic)
		{
			string level = kvp.Key;//0_0, 第0章节小关卡0
			var data = kvp.Value as Dictionary<string, object>;
			if (data == null)
			{
				continue;
			}
			// Missing "t" or "r" fields default to 0, which GetRepeatTimes and TimeToReopen treat
			// the same as a level never entered.
			lastPlayTimeDic[level] = DataUtil.TryGetDouble(data, "t", 0);//复玩时检查上次游玩时间,退出重进游戏时会显示倒计时
			repeatTimeDic[level] = DataUtil.TryGetInt(data, "r", 0);//复玩时检查已经重复执行次数.
		}
	}

	//-----------------------------------------关卡和星级----------------------------------
	private Dictionary<int, int> GetLevStarDic(GameModes gameMode)
	{
		Dictionary<int, int> missionIdxDic = null;
		// A missing mode gets an empty dictionary stored back into infoDic, so callers,
		// RecordStarNum included, always receive a live dictionary they can write to.
		if (!infoDic.TryGetValue(gameMode, out missionIdxDic))
		{
			missionIdxDic = new Dictionary<int, int>();
			infoDic[gameMode] = missionIdxDic;
		}
		return missionIdxDic;
	}

	public int GetStarNum(GameModes gameMode, int missionIdx)
	{
		var levStarDic = GetLevStarDic(gameMode);
		int starNum = 0;
		// A mission with no record reports 0 stars.
		if (!levStarDic.TryGetValue(missionIdx, out starNum))
		{
			starNum = 0;
		}
		return starNum;
	}

	/**
	 * 记录刚刚挑战通关的关卡的星数量
	 */
	public void RecordStarNum(GameModes gameMode, int missionIdx, int starNum)
	{
		var levStarDic = GetLevStarDic(gameMode);
		// Overwrites any earlier value for this mission rather than keeping the higher one.
		levStarDic[missionIdx] = starNum;
	}

	/**
	 * 是否满星通关指定关卡
	 */
	public bool IsPerfectPass(GameModes gameMode, int missionIdx)
	{
		var levelData = CareerDataHelper.GetCareerLevelData(gameMode, missionIdx);
		int starNum = GetStarNum(gameMode, missionIdx);
		int total = levelData.GetTotalStar();
		// Because the test is >=, a level whose total is 0 counts as perfect even with no record.
		return starNum >= total;
	}

	/**
	 * 获取所有难度共计的星星数量
	 */
	public int GetTotalStar()
	{
		int total = 0;
		// Sums every mode and mission currently held, including entries written by RecordStarNum
		// since the last load.
		foreach (KeyValuePair<GameModes, Dictionary<int, int>> kvp in infoDic)
		{
			foreach (KeyValuePair<int, int> kvp2 in kvp.Value)
			{
				total += kvp2.Value;
			}
		}
		return total;
	}
	
	//-----------------------------------------关卡冲关限制----------------------------------
	/**
	 * 记录刚刚进入的关卡,应该在挑战前进入战场时调用本方法,或者选关点击进入关卡前调用本方法.
	 * 根据第几章第几小关,获取是否是可重复关卡.
	 * 可重复关卡:次数未满时累计执行次数自增1;次数已满且冷却结束时重置为1.
	 * 非可重复关卡:累计执行次数自增1.
	 * 最后刷新上次执行时间.
	 */
	public void RecordPlayTime(GameModes gameMode, int missionIdx)
	{
		// The mode and mission are mapped to a chapter and level, so counters are kept per
		// "chapter_level" key.
		CareerChapterLevelInfo info = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterLevelInfo(gameMode, missionIdx);
	    int repeatTimes = GetRepeatTimes(info.chapterIdx, info.levelIdx);
        if (info.isRepeat)
        {
            // With REPEAT_TIMES 3, counts 0, 1 and 2 advance to 1, 2 and 3. At 3 the counter
            // resets to 1 only once TimeToReopen reports the cooldown over; otherwise it stays at
            // 3 and an error is logged.
            if (repeatTimes < REPEAT_TIMES)
            {
                SetRepeatTimes(info.chapterIdx, info.levelIdx, repeatTimes + 1); //累计次数+1
            }
            else
            {
                double time = TimeToReopen(info.chapterIdx, info.levelIdx);
                if (time <= 0)//已经超出冷却时间了
                {
                    //重置次数
                    SetRepeatTimes(info.chapterIdx, info.levelIdx, 1);
                }
                else
                {
                    MyDebug.Debug.LogError("超过重玩次数限制,而且还在冷却中,怎么可以玩.在界面内要阻止进入战场!");
                }
            }
        }else //非重复关卡
        {
            // Non-repeatable levels count upward with no cap.
            SetRepeatTimes(info.chapterIdx, info.levelIdx, repeatTimes + 1); //累计次数+1
        }
        // The timestamp is refreshed on every call, including the logged path, so the cooldown
        // restarts from this entry.
        SetLastPlayTime(info.chapterIdx, info.levelIdx, MonoBehaviourSingleton<TimeManager>.inst.ServerTime);//刷新时间戳 
	}

	/**
	 * 用于判断该章节是否被解锁了
	 */
	public bool IsChapterOpen(int chapterIdx)
	{
		bool open = false;
		// Chapter 1 is always open. Any other chapter opens once a Career_Boss level in the
		// previous chapter has at least one star.
		if (chapterIdx == 1)
		{
			open = true;
		}
		else
		{
			var preChapterData = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterData(chapterIdx - 1);
			foreach (CareerChapterLevelInfo info in preChapterData.levelList)
			{
				if (info.gameMode == GameModes.Career_Boss)//前一章节的boss通关了,就解锁当前章节
				{
					int star = GetStarNum(info.gameMode, info.missionIdx);
					if (star > 0)
					{
						open = true;
						break;
					}
				}
			}
		}
	    return open;
	}

	/**
	 * 用于判断该小关是否被解锁了
	 */
	public bool IsChapterLevelOpen(int chapterIdx, int levelIdx)
	{
		bool open = false;
		bool isChapterOpen = IsChapterOpen(chapterIdx);
		if (isChapterOpen)//只有大章节解放了才需要判断小关卡解放没
		{
			var chapterData = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterData(chapterIdx);
			CareerChapterLevelInfo info = chapterData.GetChapterLevelInfo(levelIdx);
			//preLevel, 任一前置小关通关后即解锁该小关卡
			List<int> preLevel = info.preLevel;
			// A level whose preLevel list contains its own index is an entry level and opens as
			// soon as its chapter does. An empty list leaves the level locked.
			foreach (var l in preLevel)
			{
				if (l == levelIdx)//自己是第一关必然解放
				{
					open = true;
					break;
				}
				var preInfo = chapterData.GetChapterLevelInfo(l);
				// One listed predecessor with at least one star is enough.
				int star = GetStarNum(preInfo.gameMode, preInfo.missionIdx);
				if (star > 0)
				{
					open = true;
					break;
				}
			}
		}
		return open;
	}

	/**
	 * 用于判断游戏玩家是否有资格进入玩耍界面
	 */
	public bool CanPlay(int chapterIdx, int levelIdx)
	{
		bool can = IsChapterLevelOpen(chapterIdx, levelIdx);
		if (!can)
		{
			return can;
		}
		var chapterData = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterData(chapterIdx);
		CareerChapterLevelInfo info = chapterData.GetChapterLevelInfo(levelIdx);
		// The checks run in order. Locked levels fail, and levels below full stars are always
		// playable. Full-star levels are blocked unless they are repeatable, and repeatable ones
		// need plays left or an expired cooldown.
		bool isPerfectPass = IsPerfectPass(info.gameMode, info.missionIdx);
		if (!isPerfectPass)
		{
			return true;
		}
		//通关的才够格被保护起来不让玩家重玩
		if (!info.isRepeat)
		{
			return false;
		}
		int remainTimes = CanRepeatPlayTimes(chapterIdx, levelIdx);
		if (remainTimes > 0)//还能玩可以玩
		{
			return true;
		}
		double time = TimeToReopen(chapterIdx, levelIdx);
		if (time > 0)//玩不了,还在冷却中
		{
			return false;
		}
		// This path is reached when no plays remain but the cooldown has run out; RecordPlayTime
		// will then reset the counter to 1.
		return true;//退出游戏重进,发现已经超时了,可以玩了
	}

	/**
	 * 获取上次进入时间
	 */
	public double GetLastPlayTime(int chapterIdx, int levelIdx)
	{
		double time = 0;
		if (!lastPlayTimeDic.TryGetValue(chapterIdx + "_" + levelIdx, out time))
		{
			time = 0;
		}
		return time;
	}
	/**
	 * 记录上次进入时间
	 */
	public void SetLastPlayTime(int chapterIdx, int levelIdx, double time)
	{
		lastPlayTimeDic[chapterIdx + "_" + levelIdx] = time;
	}

	/**
	 * 游戏玩家此时玩的必须是可重复的冲关模式中的
	 */
	public double TimeToReopen(int chapterIdx, int levelIdx)
	{
		// Returns 0 while plays remain. With none left it computes lastTime + REPEAT_INTERVAL -
		// now: a last entry at 1000 and a server time of 5000 give 1000 + 14400 - 5000 = 10400
		// seconds, floored at 0.
		double remainTime = 0;
		int remainTimes = CanRepeatPlayTimes(chapterIdx, levelIdx);
		if (remainTimes <= 0)
		{
			double lastTime = GetLastPlayTime(chapterIdx, levelIdx);
			remainTime = lastTime + REPEAT_INTERVAL - MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
			if (remainTime < 0)
			{
				remainTime = 0;
			}
		}
		return remainTime;
	}

	/**
	 * 获取指定章节和小关卡已重复执行的次数,默认值0,
	 */
	public int GetRepeatTimes(int chapterIdx, int levelIdx)
	{
		int times = 0;
		if (!repeatTimeDic.TryGetValue(chapterIdx + "_" + levelIdx, out times))
		{
			times = 0;
		}
		return times;
	}


	/**
	 * 设置指定章节和小关卡累计重复执行的次数.
	 */
	private void SetRepeatTimes(int chapterIdx, int levelIdx, int times)
	{
		repeatTimeDic[chapterIdx + "_" + levelIdx] = times;
	}

	/**
	 * 获取指定章节和小关卡累还能重复执行的次数.数值越大表示能玩的越多.如果该数值为0,表示玩完了能玩的次数,需要等冷却时间过后重置次数
	 */
	public int CanRepeatPlayTimes(int chapterIdx, int levelIdx)
	{
		int times = GetRepeatTimes(chapterIdx, levelIdx);
		// The result stays within 0..REPEAT_TIMES. A count of 1 leaves 2, and a count of 5,
		// possible on non-repeatable levels, gives -2, clamped to 0.
		int can = UnityEngine.Mathf.Clamp((REPEAT_TIMES - times), 0, REPEAT_TIMES);
		return can;
	}
}
