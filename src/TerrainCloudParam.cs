/*
 * Holds cloud settings for a terrain: a color, plus, for each other TerrainCloudAttr, a set of
 * Vector3 values keyed "0", "1" and so on. It converts these settings to and from text. In that
 * text a vector is "x,y,z" written with invariant-culture numbers, vectors are joined by '|', and
 * the color is r, g, b and a separated by tabs. Serialize packs these strings into a JSON object
 * keyed by attribute name, and the string-map constructor reads the same format back.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.Text;
using System.Globalization;
using MyDebug;
using Debug = MyDebug.Debug;

public class TerrainCloudParam {

    private Color cloudColor = Color.white;

    private Dictionary<TerrainCloudAttr, Dictionary<string, Vector3>>
        attr = new Dictionary<TerrainCloudAttr, Dictionary<string, Vector3>>();

    public TerrainCloudParam(Dictionary<TerrainCloudAttr, string> _attr)
    {
        foreach (var kv in _attr)
        {
            // The colorAttr entry holds the tab-separated color; every other attribute holds a
            // '|'-joined vector list.
            if (kv.Key != TerrainCloudAttr.colorAttr)
            {
                this.attr.Add(kv.Key, StringToVector3Dic(kv.Value));
            }
            else
            {
                this.cloudColor = ParseColor(kv.Value);
            }
        }
    }

    public TerrainCloudParam(Dictionary<TerrainCloudAttr, Dictionary<string, Vector3>> attr, Color color) {
        // The given dictionary is stored itself rather than copied, so later changes to it show up
        // here.
        this.attr = attr;
        this.cloudColor = color;
    }

    public Dictionary<string, Vector3> getAttrList(TerrainCloudAttr attrname)
    {
        if (attr.ContainsKey(attrname))
        {
            return attr[attrname];
        }
        else
        {
            // An unknown attribute logs an error and returns null.
            Debug.LogError("the attrname " + attrname.ToString() + " is not exist!!!");
        }
        return null;
    }

    public Color getCloudColor()
    {
        return cloudColor;
    }
    /// <summary>
    /// 序列化终端云参数
    /// </summary>
    /// <returns>The serialize.</returns>
    public string Serialize()
    {
        Dictionary<string, string> saveAttr = new Dictionary<string, string>();
        foreach(var kv in attr)
        {
            saveAttr.Add(kv.Key.ToString(), Vector3DicToString(kv.Value));
        }
        // The color is added last, under the name of colorAttr, so the string-map constructor can
        // find it again.
        saveAttr.Add(TerrainCloudAttr.colorAttr.ToString(), ColorToString(cloudColor));

        return MiniJSON.Json.Serialize(saveAttr);
    }
    // </summary>
    // 将Vector3数据Dic -> String
    // <summary>
    private string Vector3DicToString(Dictionary<string, Vector3> dic)
    {
        StringBuilder sb = new StringBuilder();

        foreach (var cloudParameter in dic)
        {
            sb.Append(Vector3ToString(cloudParameter.Value));
            sb.Append("|");
        }
        // This removes the trailing '|'. With an empty map the length is 0 and Remove throws.
        sb.Remove(sb.Length - 1, 1);

        return sb.ToString();
    }
    // <summary>
    // 将String -> Vector3数据Dic
    // <summary>
    private Dictionary<string, Vector3> StringToVector3Dic(string json)
    {

        Dictionary<string, Vector3> ret = new Dictionary<string, Vector3>();

        // Keys are item indexes, so the original keys are not kept. For example, "1,2,3|4,5,6"
        // gives "0" mapped to (1,2,3) and "1" mapped to (4,5,6).
        string[] strList = json.Split(new char[] { '|' });
        for (int i = 0, num = strList.Length; i < num; i ++)
        {
            ret.Add(i.ToString(), ParseVector3(strList[i]));
        }
        return ret;
    }

    private string Vector3ToString(Vector3 v)
    {
        return v.x.ToString(CultureInfo.InvariantCulture) + "," + v.y.ToString(CultureInfo.InvariantCulture) + "," + v.z.ToString(CultureInfo.InvariantCulture);
    }
    private Vector3 ParseVector3(string s)
    {
        var ss = s.Split(new char[] { ',' });
        // An item that does not have exactly three parts, such as an empty string, becomes
        // Vector3.zero. Parts that are not numbers make float.Parse throw.
        if (ss.Length != 3)
        {
            return Vector3.zero;
        }
        Vector3 ret = new Vector3(float.Parse(ss[0], CultureInfo.InvariantCulture), float.Parse(ss[1], CultureInfo.InvariantCulture), float.Parse(ss[2], CultureInfo.InvariantCulture));
        return ret;
    }

    private string ColorToString(Color x)
    {
        return x.r.ToString(CultureInfo.InvariantCulture) + "\t" + x.g.ToString(CultureInfo.InvariantCulture) + "\t" + x.b.ToString(CultureInfo.InvariantCulture) + "\t" + x.a.ToString(CultureInfo.InvariantCulture);
    }

    private Color ParseColor(string s)
    {
        // A value that does not have exactly four tab-separated parts falls back to white, the
        // same as the field's default.
        var ss = s.Split(new char[] { '\t' });
        if (ss.Length != 4)
        {
            return Color.white;
        }
        Color ret = new Color(float.Parse(ss[0], CultureInfo.InvariantCulture), float.Parse(ss[1], CultureInfo.InvariantCulture), float.Parse(ss[2], CultureInfo.InvariantCulture), float.Parse(ss[3], CultureInfo.InvariantCulture));
        return ret;
    }
}
