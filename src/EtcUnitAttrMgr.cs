/*
 * Loads per-level stats for anti-air guns, anti-air missiles, balloon bombs and radars from config
 * text into four separate lists, then answers lookups by level. LoadConfig reloads all four tables
 * in a fixed sequence. Each loader clears its list before filling it, so a repeat call replaces
 * the rows rather than appending to them. Three tables come from XML with one child element per
 * level, while the balloon bomb table comes from a JSON object keyed by level.
 * GetKillEtcUnitRewardGold picks the table by unit type and reads its gold field.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using MiniJSON;
using System.Xml.Linq;
using System.Globalization;
using CYBEVIO;

public class EtcUnitAttrMgr : DataMgrSingleton<EtcUnitAttrMgr>
{
    /// <summary>
    /// One list per table, kept in file order; levels are not deduplicated, so a lookup returns the
    /// first row with a matching level.
    /// </summary>
    private List<AAGunAttr> aaGunAttrList   = new List<AAGunAttr>();
    private List<AAMissileAttr> aaMissileAttrList   = new List<AAMissileAttr>();
    private List<BalloonBombAttr> balloonBombAttrList = new List<BalloonBombAttr>();
    private List<RadarUnitAttr> radarAttrList       = new List<RadarUnitAttr>();

    public EtcUnitAttrMgr()
    {
    }

    /// <summary>
    /// Each loader throws on malformed input, so a failure in one table stops the tables after it
    /// in this sequence from loading.
    /// </summary>
    protected override void LoadConfig()
    {
        LoadAAGunAttr();
        LoadAAMissileAttr();
        LoadBalloonBombAttr();
        LoadRadarAttr();
    }

    // 防空炮属性
    private void LoadAAGunAttr()
    {
        aaGunAttrList.Clear();
        string xml = ConfigDataHelper.ReadFileContent("etcUnit_AAGunAttr");
        XDocument doc = XDocument.Parse(xml);
        // Each child of the root is one level row, and every attribute read below is required:
        // Attribute returns null for a missing name, and .Value then throws.
        foreach (XElement node in doc.Root.Elements()) {
            AAGunAttr attr    = new AAGunAttr();
            attr.level        = int.Parse(node.Attribute("lev").Value);
            attr.hp           = int.Parse(node.Attribute("hp").Value);
            // Floats parse with the invariant culture, so a value such as "1.5" reads as 1.5
            // whatever the device locale; the int fields use the current culture.
            attr.damage       = float.Parse(node.Attribute("dmg").Value, CultureInfo.InvariantCulture);
            attr.fireRange    = float.Parse(node.Attribute("rng").Value, CultureInfo.InvariantCulture);
            attr.hotThreshold = float.Parse(node.Attribute("hot").Value, CultureInfo.InvariantCulture);
            attr.frequency    = float.Parse(node.Attribute("frq").Value, CultureInfo.InvariantCulture);
            attr.speed        = float.Parse(node.Attribute("spd").Value, CultureInfo.InvariantCulture);
            attr.precision    = float.Parse(node.Attribute("prs").Value, CultureInfo.InvariantCulture);
            attr.minInterval  = float.Parse(node.Attribute("mItv").Value, CultureInfo.InvariantCulture);
            attr.maxInterval  = float.Parse(node.Attribute("xItv").Value, CultureInfo.InvariantCulture);
            attr.gold         = int.Parse(node.Attribute("gold").Value);
            aaGunAttrList.Add(attr);
        }
    }

    // 防空导弹属性
    private void LoadAAMissileAttr()
    {
        aaMissileAttrList.Clear();
        string xml = ConfigDataHelper.ReadFileContent("etcUnit_AAMissileAttr");
        XDocument doc = XDocument.Parse(xml);
        foreach (XElement node in doc.Root.Elements()) {
            AAMissileAttr attr    = new AAMissileAttr();
            attr.level            = int.Parse(node.Attribute("lev").Value);
            attr.hp               = int.Parse(node.Attribute("hp").Value);
            attr.damage           = float.Parse(node.Attribute("dmg").Value, CultureInfo.InvariantCulture);
            attr.lockSpeed        = float.Parse(node.Attribute("lkSpd").Value, CultureInfo.InvariantCulture);
            attr.lockRange        = float.Parse(node.Attribute("lkRng").Value, CultureInfo.InvariantCulture);
            attr.traceAbility     = float.Parse(node.Attribute("ta").Value, CultureInfo.InvariantCulture);
            attr.speed            = float.Parse(node.Attribute("spd").Value, CultureInfo.InvariantCulture);
            attr.acc              = float.Parse(node.Attribute("acc").Value, CultureInfo.InvariantCulture);
            attr.traceAngMax      = float.Parse(node.Attribute("xAn").Value, CultureInfo.InvariantCulture);
            // rldSpd holds several numbers that are split on commas into a float list, unlike the
            // single floats around it.
            attr.reloadSpd        = DataUtil.ParseFloatList(node.Attribute("rldSpd").Value, ',');
            attr.precision        = float.Parse(node.Attribute("prs").Value, CultureInfo.InvariantCulture);
            attr.fireProb         = float.Parse(node.Attribute("prb").Value, CultureInfo.InvariantCulture);
            attr.doubleFireProb   = float.Parse(node.Attribute("prb2").Value, CultureInfo.InvariantCulture);
            attr.gold             = int.Parse(node.Attribute("gold").Value);
            aaMissileAttrList.Add(attr);
        }
    }

    // 气球炸弹
    private void LoadBalloonBombAttr()
    {
        balloonBombAttrList.Clear();
        string content = ConfigDataHelper.ReadFileContent("etcUnit_balloonBomb");
        Dictionary<string, object> config = Json.Deserialize(content) as Dictionary<string, object>;
        // Each key is a level number as text, so "3" gives level 3; int.Parse throws on a
        // non-numeric key.
        foreach (KeyValuePair<string, object> kvPair in config) {
            Dictionary<string, object> item = kvPair.Value as Dictionary<string, object>;
            // Entries whose value is not a JSON object are skipped rather than failing the load.
            if (item == null) {
                continue;
            }

            BalloonBombAttr attr = new BalloonBombAttr();
            attr.level   = int.Parse(kvPair.Key);
            // Absent fields fall back to the 0 passed in, so a row with only "gold" still loads,
            // with zero armor and damage.
            attr.armor   = DataUtil.TryGetInt(item, "armor", 0);
            attr.damage  = DataUtil.TryGetInt(item, "dmg", 0);
            attr.gold    = DataUtil.TryGetInt(item, "gold", 0);
            balloonBombAttrList.Add(attr);
        }
    }

    // 雷达单位
    private void LoadRadarAttr()
    {
        radarAttrList.Clear();
        string content = ConfigDataHelper.ReadFileContent("etcUnit_RadarAttr");
        XDocument doc = XDocument.Parse(content);
        foreach(XElement node in doc.Root.Elements()){
            RadarUnitAttr attr = new RadarUnitAttr();
            attr.level = int.Parse(node.Attribute("lev").Value);
            attr.hp = int.Parse(node.Attribute("hp").Value);
            attr.gold = int.Parse(node.Attribute("gold").Value);
            attr.iMissileLockRange = float.Parse(node.Attribute("mlr").Value, CultureInfo.InvariantCulture);
            attr.iMissileLockSpeed = float.Parse(node.Attribute("mls").Value, CultureInfo.InvariantCulture);
            attr.iMissileTraceAbility = float.Parse(node.Attribute("mta").Value, CultureInfo.InvariantCulture);
            radarAttrList.Add(attr);
        }
    }

    // 基地防空炮属性
    public AAGunAttr GetAAGunAttr(int level)
    {
        // A linear scan that returns the first row for this level, or null when no row has it;
        // GetKillEtcUnitRewardGold checks for that null.
        return aaGunAttrList.Where((item)=>{return item.level == level;}).FirstOrDefault();
    }

    // 基地防空导弹属性
    public AAMissileAttr GetAAMissileAttr(int level)
    {
        return aaMissileAttrList.Where((item) => { return item.level == level; }).FirstOrDefault();
    }

    // 基地气球炸弹属性
    public BalloonBombAttr GetBalloonBombAttr(int level)
    {
        return balloonBombAttrList.Where((item) => { return item.level == level; }).FirstOrDefault();
    }

    // 获取雷达属性
    public RadarUnitAttr GetRadarUnitAttr(int level)
    {
        return radarAttrList.Where((item) => { return item.level == level; }).FirstOrDefault();
    }

    /// <summary>
    /// Gold reward for killing a unit of this type and level. A level missing from its table yields
    /// 0, and a type outside these four logs an error and also yields 0.
    /// </summary>
    public int GetKillEtcUnitRewardGold(SpecificType specificType, int level)
    {
        int goldValue = 0;
        if (specificType == SpecificType.RadarUnit) {
            RadarUnitAttr attr = GetRadarUnitAttr(level);
            goldValue = attr == null ? 0 : attr.gold;
        } else if (specificType == SpecificType.BalloonBomb) {
            BalloonBombAttr attr = GetBalloonBombAttr(level);
            goldValue = attr == null ? 0 : attr.gold;
        } else if (specificType == SpecificType.AAGun) {
            AAGunAttr attr = GetAAGunAttr(level);
            goldValue = attr == null ? 0 : attr.gold;
        } else if (specificType == SpecificType.AAMissile) {
            AAMissileAttr attr = GetAAMissileAttr(level);
            goldValue = attr == null ? 0 : attr.gold;
        } else {
            MyDebug.Debug.LogError(specificType + " 未配置.");
        }
        return goldValue;
    }
}
