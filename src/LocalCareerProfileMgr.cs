/*
 * Tracks in memory which career chapters and levels are marked as newly unlocked, and moves those
 * marks to and from LocalUserProfileManager as JSON arrays. ReadProfile parses the stored strings
 * into the two lists, SaveProfile serializes the lists back, and ClearProfile empties them. The Is
 * and Set methods answer and change the marks: chapters by index, and levels by a "chapter_level"
 * string key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class LocalCareerProfileMgr : Singleton<LocalCareerProfileMgr>
{
    private List<string> newUnlockLevelList = new List<string>(); // 记录当前认证任务本地存档的最新解锁的任务列表
    private List<int> newNewUnlockChapterList = new List<int>(); // 记录当前认证本地存档内最新解锁的章节列表


    /// <summary>
    /// Entries are appended without clearing the lists first, so marks already in memory stay
    /// alongside the ones read; ClearProfile empties both lists.
    /// </summary>
    public void ReadProfile()
    {
        ReadCareerNewLevel();
        ReadCareerNewChapter();
    }

    public void SaveProfile()
    {
        LocalUserProfileManager.inst.CareerNewChapter = MiniJSON.Json.Serialize(newNewUnlockChapterList);
        LocalUserProfileManager.inst.CareerNewLevel = MiniJSON.Json.Serialize(newUnlockLevelList);
    }

    public void ClearProfile()
    {
        newUnlockLevelList.Clear();
        newNewUnlockChapterList.Clear();
    }

    private void ReadCareerNewLevel()
    {
        string careerNewLevel = LocalUserProfileManager.inst.CareerNewLevel;
        // An empty or missing stored string, or one that is not a JSON array, leaves the list
        // unchanged.
        if (!string.IsNullOrEmpty(careerNewLevel))
        {
            List<object> data = MiniJSON.Json.Deserialize(careerNewLevel) as List<object>;
            if (data != null)
            {
                foreach (object item in data)
                {
                    newUnlockLevelList.Add(item.ToString());
                }
            }
        }
    }

    private void ReadCareerNewChapter()
    {
        string careerNewChapter = LocalUserProfileManager.inst.CareerNewChapter;
        if (!string.IsNullOrEmpty(careerNewChapter))
        {
            List<object> data = MiniJSON.Json.Deserialize(careerNewChapter) as List<object>;
            if (data != null)
            {
                foreach (object item in data)
                {
                    int tmp = 0;
                    // Entries that do not parse as integers are skipped; for example, a stored
                    // [1,"x",3] yields chapters 1 and 3.
                    if (int.TryParse(item.ToString(), out tmp))
                    {
                        newNewUnlockChapterList.Add(tmp);
                    }
                }
            }
        }
    }



    #region Chapter

    /// <summary>
    /// 获取章节是否是最新解锁章节
    /// </summary>
    public bool IsNewUnlockChapter(int chapterIdx)
    {
        return newNewUnlockChapterList.Contains(chapterIdx);
    }

    /// <summary>
    /// 设置章节是否是最新解锁章节
    /// </summary>
    public void SetNewUnlockChapter(int chapterIdx, bool isNew)
    {
        if (isNew)
        {
            // The Contains check keeps each chapter in the list at most once.
            if (!newNewUnlockChapterList.Contains(chapterIdx))
            {
                newNewUnlockChapterList.Add(chapterIdx);
            }
        }
        else
        {
            newNewUnlockChapterList.RemoveAll(x => x == chapterIdx);
        }
    }


    #endregion



    #region Level

    /// <summary>
    /// 获取当前关卡是否是最新解锁关卡
    /// </summary>
    public bool IsNewUnlockLevel(int chapterIdx, int levelIdx)
    {
        // The key joins both indices, e.g. chapter 2 level 5 gives "2_5", the same format
        // SetNewUnlockLevel stores.
        string key = chapterIdx + "_" + levelIdx;
        return newUnlockLevelList.Contains(key);
    }

    /// <summary>
    /// 设置当前关卡是否是最新解锁关卡
    /// </summary>
    public void SetNewUnlockLevel(int chapterIdx, int levelIdx, bool isNew)
    {
        string key = chapterIdx + "_" + levelIdx;
        if (isNew)
        {
            if (!newUnlockLevelList.Contains(key))
            {
                newUnlockLevelList.Add(key);
            }
        }
        else
        {
            // RemoveAll drops every copy of the key, including duplicates read in from the
            // profile.
            newUnlockLevelList.RemoveAll(x => x == key);
        }
    }

    #endregion

}
