/*
 * Loads survival settings from the survivalWaveData XML: a kill-experience table keyed by NPC
 * level, plus the waves with their rewards and enemy groups. LoadConfig clears both collections
 * and resets maxWave before reading, so a reload replaces the old data. Wave lookup returns the
 * first wave with a given ID or null, and kill experience falls back to 0 for unknown levels.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

/// <summary>
/// 生存模式 波次等级数据管理器
/// </summary>
public class SurvivalWaveDataMgr : DataMgrSingleton<SurvivalWaveDataMgr>
{
    private List<SurvivalWaveData> waveDataList = new List<SurvivalWaveData>();
    private Dictionary<int, int> npcKilledExp = new Dictionary<int, int>();

    /// <summary>
    /// The largest wave ID read, not the number of waves; SurvivalController treats it as the last
    /// wave.
    /// </summary>
    private int maxWave;
    public SurvivalWaveDataMgr()
    {

    }

    public int MaxWave
    {
        get { return maxWave; }
    }

    protected override void LoadConfig()
    {
        waveDataList.Clear();
        npcKilledExp.Clear();
        string xmlStr = ConfigDataHelper.ReadFileContent("survivalWaveData"); 
        XDocument xDoc = XDocument.Parse(xmlStr);
        maxWave = 0;

        // 设置NPC杀死经验数值
        var expAttr = (xDoc.Root.Elements().Where(item => (item.Name.ToString() == "exp"))).FirstOrDefault().Elements();
        // Requires an exp element under the root; without one, FirstOrDefault returns null and the
        // Elements call throws. A repeated npcLev keeps the last exp.
        foreach (var itemele in expAttr)
        {
            int lv = int.Parse(itemele.Attribute("npcLev").Value);
            int exp = int.Parse(itemele.Attribute("exp").Value);
            npcKilledExp[lv] = exp;
        }

        // Only children named wave are read as waves, so the exp element and any others are
        // skipped.
        var items = (xDoc.Root.Elements().Where(item => (item.Name.ToString() == "wave")));
        foreach (var item in items)
        {
            int waveID = int.Parse(item.Attribute("id").Value);
            int exp = int.Parse(item.Attribute("exp").Value);
            int gold = int.Parse(item.Attribute("gold").Value);
            int diamond = int.Parse(item.Attribute("diamond").Value);
            int distance = int.Parse(item.Attribute("dist").Value);

            // Waves with IDs 1, 3 and 2 leave maxWave at 3.
            if (maxWave < waveID)
            {
                maxWave = waveID;
            }
            List<NPCWaveItem> itemList = new List<NPCWaveItem>();
            foreach (var itemEle in item.Elements())
            {
                int level = int.Parse(itemEle.Attribute("npcLev").Value);
                int amount = int.Parse(itemEle.Attribute("amount").Value);
                NPCWaveItem wItem = new NPCWaveItem(level, amount);
                itemList.Add(wItem);
            }
            SurvivalWaveData waveData = new SurvivalWaveData(waveID, exp, gold, diamond,distance, itemList);
            waveDataList.Add(waveData);
        }

    }

    public SurvivalWaveData GetWaveData(int waveID)
    {
        // Returns null when the ID is absent; a repeated ID returns the first in file order.
        return waveDataList.Where(item => (item.WaveID == waveID)).FirstOrDefault();
    }

    public int GetKillExp(int npcLevel)
    {
        int exp = 0;
        // TryGetValue already writes 0 on a miss; the explicit reset keeps the fallback visible.
        if (!npcKilledExp.TryGetValue(npcLevel, out exp))
        {
            exp = 0;
        }
        return exp;
    }

    /// <summary>
    /// 获取唯一飞机名字列表（可用于预先实例化）
    /// </summary>
    /// <returns>The unique plane list.</returns>
    /// <param name="maxWave">Max wave.</param>
	public List<string> GetUniquePlaneList(int maxWave)
    {
        List<string> list = new List<string>();
        return list;
    }

    public List<string> GetUniquePlaneList()
    {
        // Passes the highest loaded wave ID to the overload as the bound.
        int maxWave = this.maxWave;
        return GetUniquePlaneList(maxWave);
    }

}
