/*
 * Loads the MissionDiff JSON config into a list of difficulty sets, each an integer id paired with
 * a map from MissionDiffParam to a float. A set can be fetched by id. It can also be chosen from
 * an integer seed, so the same seed over the same loaded list always yields the same set.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
/// <summary>
/// 任务的进度
/// </summary>
public class MissionDiff
{
    private int id;
    public int Id
    {
        get
        {
            return id;
        }
    }
    private Dictionary<MissionDiffParam, float> attr = new Dictionary<MissionDiffParam, float>();
    public Dictionary<MissionDiffParam, float> Attr
    {
        get { return attr; }
    }
    public MissionDiff(int id, Dictionary<MissionDiffParam, float> attr)
    {
        this.id = id;
        // The map passed in is kept by reference and becomes what Attr exposes.
        this.attr = attr;
    }

    public override string ToString()
    {
        return string.Format("[MissionDiff: id={0}, attr={1}]", id, Json.Serialize(attr));
    }

    /// <summary>
    /// A parameter absent from the map reads as 0 instead of throwing.
    /// </summary>
    public float GetAttrValueOrDefault(MissionDiffParam _pType)
    {
        if (attr.ContainsKey(_pType))
        {
            return attr[_pType];
        }
        else
        {
            return 0;
        }
    }
}
public class MissionDiffMgr : DataMgrSingleton<MissionDiffMgr>
{
    private List<MissionDiff> diffList = new List<MissionDiff>();
    public List<MissionDiff> DiffList
    {
        get
        {
            return diffList;
        }
    }
    
    protected override void LoadConfig()
    {
        LoadDiffcult();
    }

    /// <summary>
    /// Clears the list before refilling it. Every key inside an entry must be a MissionDiffParam
    /// name or numeric string, and every value must parse as a float; otherwise parsing throws.
    /// </summary>
    void LoadDiffcult()
    {
        string conentString = ConfigDataHelper.ReadFileContent("MissionDiff");
        var dict = Json.Deserialize(conentString) as Dictionary<string, object>;
        diffList.Clear();
        foreach (var item in dict)
        {
            int id = int.Parse(item.Key);
            Dictionary<MissionDiffParam, float> _map = new Dictionary<MissionDiffParam, float>();
            Dictionary<string, object> j = (Dictionary<string, object>)item.Value;
            foreach (var itemj in j)
            {
                MissionDiffParam _p = (MissionDiffParam)(int)Enum.Parse(typeof(MissionDiffParam),itemj.Key);
                float _v = float.Parse(itemj.Value.ToString());
                _map[_p] = _v;
            }
            MissionDiff diff = new MissionDiff(id, _map);
            diffList.Add(diff);
        }
    }

    public MissionDiff GetDiff(int id)
    {
        // Returns the first set whose id matches, or null when none does.
        MissionDiff d = null;
        foreach (var item in diffList)
        {
            if (item.Id == id)
            {
                d = item;
                break;
            }
        }
        return d;
    }

    public MissionDiff GetDiffWithSeed(int seed)
    {
        // Turns the seed into a list position by taking its absolute value modulo the count. For
        // example, seed -7 with 3 sets gives 7 % 3 = 1, the second set.
        int idx = 0;
        if (seed < 0)
        {
            seed = Mathf.Abs(seed);
        }
        if(diffList.Count != 0)
        idx = seed % (diffList.Count);
        return diffList[idx];
    }
}
