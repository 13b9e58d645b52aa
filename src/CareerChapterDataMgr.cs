/*
 * Loads the "careerChapter" config into chapters, each a list of levels that tie a level index to
 * a game mode, mission index, scene and prerequisite levels. LoadConfig reads JSON keyed first by
 * chapter number and then by level number. It skips levels whose type is not a defined GameModes
 * value and records the highest chapter number seen. Lookups scan the lists linearly, either by
 * chapter index or by a (gameMode, missionIdx) pair. GetMaxStar walks every chapter and level and
 * sums each level's star count through CareerDataHelper.
 */
using MiniJSON;
using MyDebug;
using System;
using System.Collections.Generic;

public class CareerChapterLevelInfo
{
	#region Property
	public int levelIdx;
	/// <summary>
	/// 解锁前置关卡
	/// </summary>
	public List<int> preLevel;
	/// <summary>
	/// 是否是复读关卡
	/// </summary>
	public bool isRepeat;
	public GameModes gameMode;
	/// <summary>
	/// 关卡模式填写，营救=索引，其他=难度
	/// </summary>
	public int missionIdx;

    public int chapterIdx;

    public TerrainNames scene;
	#endregion // Property

	public CareerChapterLevelInfo ()
	{
	}

	public override string ToString ()
	{
		return string.Format ("[CareerChapterLevelInfo: levelIdx={0}, preLevel={1}, isRepeat={2}, gameMode={3}, missionIdx={4}, chapterIdx={5}, scene={6}]",
                this.levelIdx, Json.Serialize(this.preLevel), this.isRepeat, this.gameMode, this.missionIdx,this.chapterIdx, this.scene
            );
	}
}

public class CareerChapterData
{
	public int chapterIdx;
	/// <summary>
	/// Initialised here so LevelCount and lookups work on a chapter that has no levels.
	/// </summary>
	public List<CareerChapterLevelInfo> levelList = new List<CareerChapterLevelInfo> ();

	public CareerChapterData ()
	{
	}

	public int LevelCount {
		get {
			return levelList.Count;
		}
	}

	/// <summary>
	/// Matches on the stored levelIdx, not the list position, and logs an error and returns null on
	/// a miss.
	/// </summary>
	public CareerChapterLevelInfo GetChapterLevelInfo (int levelIdx)
	{
		for (var idx = 0; idx < levelList.Count; idx++) {
			if (levelList [idx].levelIdx == levelIdx) {
				return levelList [idx];
			}
		}
        Debug.LogError("非法关卡等级:"+levelIdx);
		return null;
	}

	public override string ToString ()
	{
		return string.Format ("[CareerChapterData: chapterIdx={0}, levelList={1}]",
                this.chapterIdx, Json.Serialize(this.levelList)
            );
	}
}

public class CareerChapterDataMgr : DataMgrSingleton<CareerChapterDataMgr>
{
	private int maxChapter;
	public int MaxChapter {
		get {
			return maxChapter;
		}
	}

	private List<CareerChapterData> dataList = new List<CareerChapterData>();
	protected override void LoadConfig()
	{
        // Cleared first so that calling LoadConfig again does not append duplicate chapters.
        dataList.Clear();

		var json = ConfigDataHelper.ReadFileContent ("careerChapter");

		var deserialJson = Json.Deserialize (json) as Dictionary<string, object>;

		foreach (KeyValuePair<string, object> jsonItem  in deserialJson) {
			CareerChapterData chapterData = new CareerChapterData ();
			// Chapter and level keys are numeric strings; int.Parse throws on any other key.
			chapterData.chapterIdx = int.Parse (jsonItem.Key);

			var levelDictJson = jsonItem.Value as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> levelJson in levelDictJson) {
				var levelDetailJson = levelJson.Value as Dictionary<string, object>;

				// The type is checked before anything else. Undefined values are logged and the
				// level is skipped, so LevelCount can be lower than the number of JSON entries.
				int gameMode = int.Parse (levelDetailJson ["type"].ToString());

				CareerChapterLevelInfo levelInfo = new CareerChapterLevelInfo ();

				if (Enum.IsDefined (typeof(GameModes), gameMode)) {
					levelInfo.levelIdx = int.Parse (levelJson.Key);
					levelInfo.preLevel = DataUtil.ParseIntList (levelDetailJson ["preLev"].ToString());
					// A repeat value of 1 means true, and every other integer means false.
					levelInfo.isRepeat = (int.Parse (levelDetailJson ["repeat"].ToString()) == 1) ? true : false;
					levelInfo.gameMode = (GameModes)gameMode;
					levelInfo.missionIdx = int.Parse (levelDetailJson ["levLev"].ToString());
					levelInfo.scene = (TerrainNames) int.Parse (levelDetailJson ["scene"].ToString());
					chapterData.levelList.Add (levelInfo);
	                levelInfo.chapterIdx = chapterData.chapterIdx;
				} else {
					Debug.LogError ("为定义类型 " + gameMode);
				}
			}
			dataList.Add (chapterData);

			// This holds the largest chapter key, not the chapter count; chapters 1, 2 and 5 give
			// 5.
			if (chapterData.chapterIdx > maxChapter) {
				maxChapter = chapterData.chapterIdx;
			}
		}
	}


	public CareerChapterData GetCareerChapterData(int chapterIdx)
	{
		for (var index = 0; index < dataList.Count; index++) {
			if (dataList [index].chapterIdx == chapterIdx) {
				return dataList [index];
			}
		}

		return null;
	}

	/// <summary>
	/// 通过职业类型获取对应数据
	/// </summary>
	/// <returns>The career chapter data.</returns>
	/// <param name="gameMode">Game mode.</param>
	/// <param name="missionIdx">Mission index.</param>
	public CareerChapterData GetCareerChapterData(GameModes gameMode, int missionIdx)
	{
		// The break leaves only the inner loop, so when several chapters match, the last matching
		// chapter is returned.
		CareerChapterData chapterData = null;
		foreach (CareerChapterData data in dataList) {
			foreach (CareerChapterLevelInfo levelInfo in data.levelList) {
				if (levelInfo.gameMode == gameMode && levelInfo.missionIdx == missionIdx) {
					chapterData = data;
					break;
				}
			}
		}
		return chapterData;
	}

	/// <summary>
	/// 通过职业类型获取对应数据
	/// </summary>
	/// <returns>The career chapter data.</returns>
	/// <param name="gameMode">Game mode.</param>
	/// <param name="missionIdx">Mission index.</param>
	public CareerChapterLevelInfo GetCareerChapterLevelInfo(GameModes gameMode, int missionIdx)
	{
		// As above, the outer loop keeps going, so the last matching level across all chapters is
		// returned.
		CareerChapterLevelInfo levelInfo = null;
		foreach (CareerChapterData data in dataList) {
			foreach (CareerChapterLevelInfo info in data.levelList) {
				if (info.gameMode == gameMode && info.missionIdx == missionIdx) {
					levelInfo = info;
					break;
				}
			}
		}
		return levelInfo;
	}

	#region Unlock

	public int GetNextChapter (int chapter)
	{
		// With MaxChapter 5, chapter 3 gives 4 and chapter 5 gives 5 again.
		var chapterNext = chapter + 1;

		if (chapterNext > MaxChapter) {
			chapterNext = chapter;
		}

		return chapterNext;
	}

	#endregion // Unlock

	public int GetMaxStar()
	{
		var star = 0;
		// Expects chapters 1..MaxChapter to exist and each chapter's levels to be numbered
		// 1..LevelCount; a gap makes one of these lookups return null.
		for (var chapterIdx = 1; chapterIdx <= MaxChapter; chapterIdx++) {
			var chapterData = GetCareerChapterData (chapterIdx);
			for (var levelIdx = 1; levelIdx <= chapterData.LevelCount; levelIdx++) {
				var levelInfo = chapterData.GetChapterLevelInfo (levelIdx);
				var careerLevelData = CareerDataHelper.GetCareerLevelData (levelInfo.gameMode, levelInfo.missionIdx);
				star += careerLevelData.GetTotalStar ();
			}
		}

		return star;
	}
}
