/*
 * Parses the weaponProperty config into a list sorted by id, then answers lookups by code or by
 * type and id. The free cannon and the free missile are the entries of each type whose id is 1.
 * The missile trace angle is the plane's base MTraceAngMax plus the weapon's own MTraceAngMax
 * bonus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

/// <summary>
/// 武器属性: {武器代码: {type, id (即等级, 1 为免费武器), attr: {属性: 加成}, extra: {属性: "数值|概率"}}}
/// </summary>
public class WeaponPropertyMgr : DataMgrSingleton<WeaponPropertyMgr>
{
    List<WeaponProperty> properties = new List<WeaponProperty>();

    public string FreeCannon
    {
        get { return GetWeaponCode(WeaponType.Cannon, 1); }
    }

    public string FreeMissile
    {
        get { return GetWeaponCode(WeaponType.Missile, 1); }
    }

    protected override void LoadConfig()
    {
        properties.Clear();
        var root = Json.Deserialize(ConfigDataHelper.ReadFileContent("weaponProperty")) as Dictionary<string, object>;
        foreach (var kv in root)
        {
            var item = (Dictionary<string, object>)kv.Value;
            WeaponProperty prop = new WeaponProperty();
            prop.code = kv.Key;
            // The type and attribute keys must match the enum member names exactly; otherwise
            // Enum.Parse throws.
            prop.weaponType = (WeaponType)Enum.Parse(typeof(WeaponType), item["type"].ToString());
            prop.id = int.Parse(item["id"].ToString());
            foreach (var attr in (Dictionary<string, object>)item["attr"])
            {
                prop.attrs[(WeaponPropertyType)Enum.Parse(typeof(WeaponPropertyType), attr.Key)] = float.Parse(attr.Value.ToString());
            }
            foreach (var attr in (Dictionary<string, object>)item["extra"])
            {
                List<float> values = DataUtil.ParseFloatList(attr.Value.ToString());
                // The first number parsed from the extra string becomes value and the second
                // becomes prob.
                prop.extraAttrs[(WeaponPropertyType)Enum.Parse(typeof(WeaponPropertyType), attr.Key)] = new WeaponProperty.ExtraAttr { value = values[0], prob = values[1] };
            }
            properties.Add(prop);
        }
        // OrderBy is stable, so entries with the same id keep their config order. This order is
        // also the one GetWeaponCodeList returns.
        properties = properties.OrderBy(p => p.id).ToList();
    }

    public WeaponProperty GetWeaponProperty(string code)
    {
        // Find returns null for an unknown code, so callers that use the result directly throw.
        return properties.Find(p => p.code == code);
    }

    public WeaponProperty GetWeaponProperty(WeaponType type, int id)
    {
        // Returns the first match in id order.
        return properties.Find(p => p.weaponType == type && p.id == id);
    }

    public string GetWeaponCode(WeaponType type, int id)
    {
        // Throws when no weapon of that type has that id.
        return GetWeaponProperty(type, id).code;
    }

    public List<string> GetWeaponCodeList(WeaponType type)
    {
        return properties.Where(p => p.weaponType == type).Select(p => p.code).ToList();
    }

    /// <summary>
    /// 武器对飞机基础属性的加成
    /// </summary>
    public Dictionary<WeaponPropertyType, float> GetWeaponPropertyShow(string code)
    {
        // Returns the stored dictionary itself, so any change the caller makes alters the loaded
        // config.
        return GetWeaponProperty(code).attrs;
    }

    public float GetMissileMaxTraceAngle(string code)
    {
        // For example, a base of 30 plus a weapon bonus of 10 gives 40; a weapon without the bonus
        // adds 0.
        return PlaneAttrMgr.Inst.GetBasicAttr(PlaneAttrType.MTraceAngMax) + GetWeaponProperty(code).GetAttrValue(WeaponPropertyType.MTraceAngMax);
    }
}
