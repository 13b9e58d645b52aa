/*
 * Holds one enemy plane's configured attributes and picks a plane code for it. Codes may repeat in
 * PlaneCodeList, which weights the random pick in GetPlaneCode. GetPlaneCodeList returns each code
 * only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 敌机属性
/// </summary>
public class AIPlaneAttr
{
    public int AiID;
    public List<string> PlaneCodeList = new List<string>();
    public int MissileID;
    public int CannonID;
    public int Gold;
    public Dictionary<PlaneAttrType, float> Attr = new Dictionary<PlaneAttrType, float>();
    public bool UseExtraAttrScale;

    public AIPlaneAttr()
    {

    }

    public override string ToString()
    {
        return string.Format("[AIPlaneAttr: aiID={0}, planeCodeList={1}, missileID={2}, cannonID={3}, gold={4}, attr={5}, UseExtraAttrScale={6}]", this.AiID, MiniJSON.Json.Serialize(this.PlaneCodeList), this.MissileID, this.CannonID, this.Gold, MiniJSON.Json.Serialize(this.Attr), this.UseExtraAttrScale);
    }

    public string GetPlaneCode()
    {
        // Picks uniformly by index, so repeats raise a code's odds: ["A","A","B"] returns A two
        // times in three. The int Range excludes Count, and the list must not be empty.
        return this.PlaneCodeList[UnityEngine.Random.Range(0, this.PlaneCodeList.Count)];
    }

    public List<string> GetPlaneCodeList()
    {
        // Keeps first-occurrence order, e.g. ["A","B","A"] gives ["A","B"].
        List<string> codeList = new List<string>();
        foreach (string code in this.PlaneCodeList)
        {
            if (!codeList.Contains(code))
            {
                codeList.Add(code);
            }
        }
        return codeList;
    }

    public float GetAttrValueOrDefault(PlaneAttrType _pType)
    {
        if (this.Attr.ContainsKey(_pType))
        {
            return Attr[_pType];
        }
        else
        {
            // Attribute types absent from the config read as 0.
            return 0;
        }
    }
}
