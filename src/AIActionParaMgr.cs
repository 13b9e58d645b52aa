/*
 * Loads AI behaviour rows from the aiActionPara XML config into a list and looks them up by AI id.
 * LoadConfig runs through DataMgrSingleton on first access or on reload and replaces the list.
 * GetAIActionPara then searches that list and falls back to the first row.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine;


public class AIActionParaMgr : DataMgrSingleton<AIActionParaMgr>
{
    List<AIActionPara> paramList = new List<AIActionPara>();

    public AIActionParaMgr()
    {
    }

    protected override void LoadConfig()
    {
        string xmlSrc = ConfigDataHelper.ReadFileContent("aiActionPara");

        XDocument xml = XDocument.Parse(xmlSrc);
        // Takes the first child of the root named items; First throws if there is none, which
        // aborts the load.
        var items = xml.Root.Elements().Where(item => item.Name.ToString() == "items").First();
        // Cleared here so a reload replaces the rows instead of appending to them; a parse failure
        // above leaves the previous rows in place.
        paramList.Clear();
        foreach (var item in items.Elements())
        {
            // Each element's text holds nine comma fields in a fixed order, e.g.
            // "3,2,5,1|2.5,0.4,0.2,0.1,0.05,1" gives aiID 3, actionLev 2, searchInterval {1, 2.5}
            // and dynamicAgility true.
            string[] strs = item.Value.Split(',');
            AIActionPara para = new AIActionPara();
            para.aiID = int.Parse(strs[0]);
            para.actionLev = int.Parse(strs[1]);
            // Invariant culture keeps "." as the decimal separator whatever the device locale is.
            para.searchDuration = float.Parse(strs[2], CultureInfo.InvariantCulture);
            string[] strs1 = strs[3].Split('|');
            para.searchInterval = new float[strs1.Length];
            for (int i = 0; i < strs1.Length; i++)
            {
                para.searchInterval[i] = float.Parse(strs1[i], CultureInfo.InvariantCulture);
            }
            para.fireProb = float.Parse(strs[4], CultureInfo.InvariantCulture);
            para.reactDelay = float.Parse(strs[5], CultureInfo.InvariantCulture);
            para.enterSpecialProb = float.Parse(strs[6], CultureInfo.InvariantCulture);
            para.doubleMissileProb = float.Parse(strs[7], CultureInfo.InvariantCulture);
            // Only the exact string "1" counts as true.
            para.dynamicAgility = strs[8] == "1" ? true : false;
            paramList.Add(para);
        }
    }

    public AIActionPara GetAIActionPara(int aiID)
    {
        // If ids repeat, the first matching row wins.
        var para = paramList.Where(item => item.aiID == aiID).FirstOrDefault();
        if (para == null)
        {
            // Unknown ids get the first loaded row, so the list must hold at least one row.
            para = paramList[0];
        }
        return para;
    }
}
