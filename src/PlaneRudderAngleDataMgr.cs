/*
 * Loads per-plane rudder angle settings from a JSON config into planeAngles and reads a global
 * speedDownEffect flag. For each plane it copies the five known part entries, renames the three
 * trail keys to their long names, and drops any other keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MyDebug;
using MiniJSON;

public class PlaneRudderAngleDataMgr : DataMgrSingleton<PlaneRudderAngleDataMgr>
{
    /// <summary>
    /// Set from the config's speedDownEffect value on each load; it stays false until the first
    /// load.
    /// </summary>
    public bool speedDownEffect = false;
    //飞机-部位-控制点-轴-角度
    public Dictionary<string, Dictionary<string, Dictionary<string, object>>> planeAngles = 
        new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();

	public PlaneRudderAngleDataMgr() { }

    protected override void LoadConfig()
    {
        LoadRudderAngle();
    }

    void LoadRudderAngle()
    {
        // Cleared first, so a reload replaces the earlier planes instead of merging with them.
        planeAngles.Clear();

        string json = ConfigDataHelper.ReadFileContent("planeRudderAngle");
        var dicConent = MiniJSON.Json.Deserialize(json) as Dictionary<string, System.Object>;

        // The value goes through ToString and bool.Parse, so either a JSON boolean or the string
        // true or false, in any letter case, is accepted.
        speedDownEffect = bool.Parse(dicConent["speedDownEffect"].ToString());
        var dic = dicConent["planeRudderAngle"] as Dictionary<string, object>;
        foreach (var kv in dic)
        {
            var planes = kv.Value as Dictionary<string, object>;
            Dictionary<string, Dictionary<string, object>> unitAngles = new Dictionary<string, Dictionary<string, object>>();
            // HTrail, FrontHTrail and VTrail are stored as HorizontalTrail, FrontHorizontalTrail
            // and VerticalTrail; a part value that is not an object is stored as null by the
            // as-cast.
            if (planes.ContainsKey("Spoiler"))
            {
                var spoiler = planes["Spoiler"] as Dictionary<string, object>;
                unitAngles.Add("Spoiler", spoiler);
            }
            if (planes.ContainsKey("HTrail"))
            {
                var hTrail = planes["HTrail"] as Dictionary<string, object>;
                unitAngles.Add("HorizontalTrail", hTrail);
            }
            if (planes.ContainsKey("FrontHTrail"))
            {
                var FrontHTrail = planes["FrontHTrail"] as Dictionary<string, object>;
                unitAngles.Add("FrontHorizontalTrail", FrontHTrail);
            }
            if (planes.ContainsKey("Wing"))
            {
                var wing = planes["Wing"] as Dictionary<string, object>;
                unitAngles.Add("Wing", wing);
            }
            if (planes.ContainsKey("VTrail"))
            {
                var vTrail = planes["VTrail"] as Dictionary<string, object>;
                unitAngles.Add("VerticalTrail", vTrail);
            }

            // A plane with none of the five parts still gets an entry, which is empty.
            planeAngles[kv.Key] = unitAngles;
        }
    }
}
