/*
 * Detects which career chapters and levels became open during a fight by diffing two snapshots.
 * BeginFight stores the currently open chapters and "chapter_level" strings; FinishFight
 * recomputes both lists and flags each entry absent from the stored snapshot as newly unlocked in
 * LocalCareerProfileMgr. The calls must come in that order: before any BeginFight the snapshots
 * are empty, so every open chapter and level would be flagged as new.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MyDebug;

public class RecordAnalyzer : Singleton<RecordAnalyzer> {

    // 远征模式前章节是否开启
    private List<int> careerOpenChapter = new List<int>();
    // 远征模式前关卡是否开启
    private List<string> careerOpenLevel = new List<string>();

    public RecordAnalyzer() {
        
    }

    // 开始战斗时
    public void BeginFight() {
        // The snapshot is replaced rather than merged, so each fight compares only against its own
        // start.
        this.careerOpenChapter = GetOpenChapter();
        this.careerOpenLevel = GetOpenCareerLevel();
    }

    public void FinishFight() {
        AnalyzeNewChapter();
        AnalyzeNewCareerLevel();
    }



    // 得到开启的章节
    List<int> GetOpenChapter() {
        List<int> openList = new List<int>();
        var maxChapter = DataMgrSingleton<CareerChapterDataMgr>.Inst.MaxChapter;
        // Chapters are numbered from 1 up to and including MaxChapter.
        for(int i = 1; i <= maxChapter; i++) {
            if(Singleton<CareerProfileMgr>.inst.IsChapterOpen(i)) {
                openList.Add(i);
            }
        }
        return openList;
    }

    // 得到远征模式下开启的关卡    返回“章节_关卡”
    List<string> GetOpenCareerLevel() {
        List<string> openList = new List<string>();
        var maxChapter = DataMgrSingleton<CareerChapterDataMgr>.Inst.MaxChapter;
        for(int i = 1; i <= maxChapter; i++) {
            var chapterData = DataMgrSingleton<CareerChapterDataMgr>.Inst.GetCareerChapterData(i);
            var maxLevel = chapterData.LevelCount;
            for(int j = 1; j <= maxLevel; j++) {
                // Levels are also numbered from 1, so chapter 2 level 3 is stored as "2_3".
                bool open = Singleton<CareerProfileMgr>.inst.IsChapterLevelOpen(i, j);
                if(open) {
                    openList.Add(i + "_" + j);
                }
            }
        }
        return openList;
    }

    void AnalyzeNewChapter() {
        var chapterList = GetOpenChapter();
        for(int i = 0; i < chapterList.Count; i++) {
            int chapter = chapterList[i];
            // Only additions are reported; a chapter that closed during the fight is ignored.
            if(!this.careerOpenChapter.Contains(chapter)) {
                Singleton<LocalCareerProfileMgr>.inst.SetNewUnlockChapter(chapter, true);
            }
        }
    }

    void AnalyzeNewCareerLevel() {
        var levelList = GetOpenCareerLevel();
        for(int i = 0; i < levelList.Count; i++) {
            string chapterLevel = levelList[i];
            if(!this.careerOpenLevel.Contains(chapterLevel)) {
                // Reverses the "chapter_level" format built in GetOpenCareerLevel, so "2_3" yields
                // chapter 2 and level 3.
                var sps = chapterLevel.Split('_');
                int chapter = int.Parse(sps[0]);
                int level = int.Parse(sps[1]);
                Singleton<LocalCareerProfileMgr>.inst.SetNewUnlockLevel(chapter, level, true);
            }
        }
    }
}
