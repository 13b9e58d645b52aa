/*
 * Holds the data for one survival wave: its ID, the exp, gold and diamond paid when cleared, a
 * distance value, and the NPC groups to spawn, each with a level and an amount.
 * SurvivalWaveDataMgr builds it from XML and SurvivalController reads it.
 */
using MyDebug;
using System.Collections.Generic;

/// <summary>
/// 生存模式 波次等级数据
/// </summary>
public class SurvivalWaveData
{
    private int waveID;
    private int exp;
    private int gold;
    private int diamond;
    private int distance;

    private List<NPCWaveItem> waveItemList;
    public SurvivalWaveData(int waveID, int exp, int gold, int diamond,int distance, List<NPCWaveItem> waveItemList)
    {
        this.waveID = waveID;
        this.exp = exp;
        this.gold = gold;
        this.diamond = diamond;
        this.distance = distance;
        // The item list is stored by reference, not copied.
        this.waveItemList = waveItemList;
    }

    public int Exp
    {
        get { return exp; }
    }

    public int Gold
    {
        get { return gold; }
    }

    public int Diamond
    {
        get { return diamond; }
    }

    public int Distance
    {
        get { return distance; }
    }

    public int WaveID
    {
        get { return waveID; }
    }

    public List<NPCWaveItem> WaveItemList
    {
        get { return waveItemList; }
    }

    public override string ToString()
    {
        // The wave item list is serialized with MiniJSON so the whole wave logs on one line.
        return string.Format("[SurvivalWaveData: waveID={0}, exp={1}, gold={2}, diamond={3}, distance={4}, waveItemList={5}]", waveID, exp, gold, diamond, distance, MiniJSON.Json.Serialize(waveItemList));
    }
}
