/*
 * Loads online-robot tuning rows from XML and a list of robot names from CSV. It answers lookups
 * by area or by medal count, falling back to the highest-area row, and picks random names while
 * avoiding the most recent picks. LoadRobotPara tracks the largest area seen in MaxArea.
 * GetRandomRobotName keeps a short history of recent name indices in cacheNameList.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System;
using CYBEVIO;
using UnityEngine;

public class OnlineRobotPara
{
    public int area;
    public int aiID;
    public int lowExp;
    public int highExp;
    public int lowMedal;
    public int highMedal;
    public int medalFactor;
    public int lowCannon;
    public int highCannon;
    public int lowMissile;
    public int highMissile;
    public int lowArea;
    public int highArea;
    public int lowRobotMedal;
    public int highRobotMedal;
    public List<string> planeList = new List<string>();
    public List<float> probList = new List<float>(); 

    public override string ToString()
    {
        return string.Format("[OnlineRobotPara: area={0}, aiID={1}, lowExp={2}, highExp={3}, lowMedal={4}, highMedal={5}, medalFactor={6}, lowCannon={7}, highCannon={8}, lowMissile={9}, highMissile={10}, lowArea={11}, highArea={12}, lowRobotMedal={13}, highRobotMedal={14}, planeList={15}, probList={16}]", area, aiID, lowExp, highExp, lowMedal, highMedal, medalFactor, lowCannon, highCannon, lowMissile, highMissile, lowArea, highArea, lowRobotMedal, highRobotMedal, planeList, probList);
    }
}

public class OnlineRobotParaMgr : DataMgrSingleton<OnlineRobotParaMgr>
{
    /// <summary>
    /// The number of recent name indices that random picks try to avoid.
    /// </summary>
    private const int CACHE_NAME_CNT = 8;
    private int maxArea;
    private List<string> robotName = new List<string>();
    private List<OnlineRobotPara> paraList = new List<OnlineRobotPara>();
    private List<int> cacheNameList = new List<int>();

    public int MaxArea
    {
        get { return maxArea; }
    }

    protected override void LoadConfig()
    {
        LoadRobotPara();
        LoadRobotName();
    }

    private void LoadRobotPara()
    {
        paraList.Clear();
        string filePath = ConfigDataHelper.ReadFileContent("onlineRobotPara");
        XDocument xDoc = XDocument.Parse(filePath);

        // Starts at 0, so MaxArea stays 0 when no row has a positive area.
        maxArea = 0;

        foreach (XElement item in xDoc.Root.Elements())
        {
            OnlineRobotPara data = new OnlineRobotPara();
            data.area = int.Parse(item.Attribute("area").Value);
            data.aiID = int.Parse(item.Attribute("level").Value);
            data.lowExp = int.Parse(item.Attribute("lowExp").Value);
            data.highExp = int.Parse(item.Attribute("highExp").Value);
            data.lowMedal = int.Parse(item.Attribute("lowMedal").Value);
            data.highMedal = int.Parse(item.Attribute("highMedal").Value);
            data.medalFactor = int.Parse(item.Attribute("medalFactor").Value);
            data.lowCannon = int.Parse(item.Attribute("lowCannon").Value);
            // The attribute is read under the spelling "hightCannon".
            data.highCannon = int.Parse(item.Attribute("hightCannon").Value);
            data.lowMissile = int.Parse(item.Attribute("lowMissile").Value);
            data.highMissile = int.Parse(item.Attribute("highMissile").Value);
            data.lowArea = int.Parse(item.Attribute("lowArea").Value);
            data.highArea = int.Parse(item.Attribute("highArea").Value);
            data.lowRobotMedal = int.Parse(item.Attribute("lowRobotMedal").Value);
            data.highRobotMedal = int.Parse(item.Attribute("highRobotMedal").Value);

            if (data.area > maxArea)
            {
                maxArea = data.area;
            }

            // planeList is optional, but when it is present probList must be too. Each probability
            // pairs with the plane code at the same index.
            if (item.Attribute("planeList") != null)
            {
                string[] planeCodeArray = item.Attribute("planeList").Value.Split(',');
                string[] probArray = item.Attribute("probList").Value.Split(',');
                List<string> planeList = new List<string>();
                List<float> probList = new List<float>();
                for(int i=0; i<planeCodeArray.Length; i++)
                {
                    planeList.Add(planeCodeArray[i]);
                    probList.Add(float.Parse(probArray[i], System.Globalization.CultureInfo.InvariantCulture));
                }
                data.planeList = planeList;
                data.probList = probList;
            }

            paraList.Add(data);
        }
    }

    private void LoadRobotName()
    {
        robotName.Clear();
        string filePath = ConfigDataHelper.ReadFileContent("robotName");
        string[,] arr = CSVParse.SplitCsvGrid(filePath);
        string name;

        // foreach visits every cell of the two-dimensional grid, and empty cells are skipped.
        foreach (string aa in arr)
        {
            name = aa;
            if (!string.IsNullOrEmpty(name))
            {
                robotName.Add(name);
            }
        }
    }

    public string GetRandomRobotName()
    {
        // Keeps only the most recent CACHE_NAME_CNT indices. The add below can make the list one
        // longer, and the next call trims it again.
        if (cacheNameList.Count > CACHE_NAME_CNT)
        {
            cacheNameList.RemoveRange(0, cacheNameList.Count - CACHE_NAME_CNT);
        }

        int key = 0;
        // Makes up to CACHE_NAME_CNT draws, stopping at the first index not used recently. If all
        // of them collide, the last draw is kept anyway.
        for (int i = 0; i < CACHE_NAME_CNT; i++)
        {
            key = UnityEngine.Random.Range(0, robotName.Count);
            if (!cacheNameList.Contains(key))
            {
                break;
            }
        }

        cacheNameList.Add(key);

        return robotName[key];
    }

    public int GetRobotNameCnt()
    {
        return robotName.Count;
    }

    public List<OnlineRobotPara> GetAllPara()
    {
        return paraList;
    }

    /// <summary>
    /// Returns the first row whose area equals _area. Otherwise it returns the row with the largest
    /// positive area, and the first such row on ties. With areas 1, 2 and 3, asking for 5 returns
    /// the area-3 row. The result is null only when nothing matches and no area is above 0.
    /// </summary>
    public OnlineRobotPara GetOnlineRobotPara(int _area)
    {
        int lastArea = 0;
        OnlineRobotPara match = null;
        for (int i = 0; i < paraList.Count; i++)
        {
            if (paraList[i].area == _area)
            {
                match = paraList[i];
                break;
            }
            else if (paraList[i].area > lastArea)
            {
                lastArea = paraList[i].area;
                match = paraList[i];
            }
        }
        
        return match;
    }

    /// <summary>
    /// Both medal bounds are inclusive. When no range contains the medal count, the fallback is the
    /// same highest-area row as in GetOnlineRobotPara.
    /// </summary>
    public OnlineRobotPara GetOnlineRobotParaWithMedal(int _medal)
    {
        int lastArea = 0;
        OnlineRobotPara match = null;
        for (int i = 0; i < paraList.Count; i++)
        {
            if (_medal >= paraList[i].lowMedal && _medal <= paraList[i].highMedal)
            {
                match = paraList[i];
                break;
            }
            else if (paraList[i].area > lastArea)
            {
                lastArea = paraList[i].area;
                match = paraList[i];
            }
        }
        
        return match;
    }

    /// <summary>
    /// Reads the area straight off the lookup result, so that result needs to be non-null.
    /// </summary>
    public int GetPlayerMedalArea(int _medal)
    {
        return GetOnlineRobotParaWithMedal(_medal).area;
    }

    public int GetMedalFactor(int _area)
    {
        return GetOnlineRobotPara(_area).medalFactor;
    }
}
