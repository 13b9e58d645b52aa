/*
 * Loads the "techPath" config, where each tech position maps to a comma-separated list of
 * prerequisite positions, and keeps the largest position seen as TotalTechNum. TechRecordMgr loops
 * over positions 1 to TotalTechNum using that value. GetPrePos returns the stored list; for an
 * unknown position it logs an error and returns a one-item list holding the position itself.
 */
using System.Collections.Generic;
using UnityEngine;
using CYBEVIO;
using MyDebug;
using Debug = MyDebug.Debug;

public class TechPathMgr : DataMgrSingleton<TechPathMgr> {

    // < curpos , prepos list >
    private Dictionary<int, List<int>> techPosTree = new Dictionary<int, List<int>>();
    private int totalTechNum;
    public int TotalTechNum {
        get {
            return totalTechNum;
        }
    }

    protected override void LoadConfig() {
        LoadPath();
    }

    private void LoadPath() {
        techPosTree.Clear();
        string dataStr = ConfigDataHelper.ReadFileContent("techPath");
        Dictionary<string, object> dicType = MiniJSON.Json.Deserialize(dataStr) as Dictionary<string, object>;
        totalTechNum = 0;
        foreach (var pair in dicType) {
            int curPos = int.Parse(pair.Key);
            // The value must be a JSON string, for example "3,5", which gives the prerequisites
            // [3,5]. A position listed as its own prerequisite is treated by IsTechPosOpen as
            // having none.
            string pstr = (string)pair.Value;
            string[] strArray = pstr.Split(new char[] { ',' });
            List<int> tempList = new List<int>();
            foreach (var prepos in strArray) {
                tempList.Add(int.Parse(prepos));
            }
            techPosTree.Add(curPos, tempList);
            if (curPos > totalTechNum) {
                totalTechNum = curPos;
            }
        }

    }

    public List<int> GetPrePos(int _curPos) {

        List<int> l = null;
        if (techPosTree.ContainsKey(_curPos)) {
            // This is the stored list itself, so a caller that changes it changes the loaded path
            // data.
            l = techPosTree[_curPos];
        } else {
            l = new List<int>();
            l.Add(_curPos);
// Returning the position itself makes IsTechPosOpen treat an unknown position as open with no
// prerequisite.
Debug.LogError(_curPos + " invalid");
        }
        return l;

    }

}
