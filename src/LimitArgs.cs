/*
 * Holds two float limits with defaults that the "limitArgs" JSON can override. Each top-level JSON
 * key is a field name without its underscore and maps to an object holding "type" and "value".
 * SetData turns the value into invariant-culture text and then runs the same type switch the
 * XML-based config managers use. DataTest logs the loaded properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using UnityEngine;
using MiniJSON;

public class LimitArgs : DataMgrSingleton<LimitArgs>
{ 
    // 伤害上限 统计延时伤害越界牛别问题
    float _MaxDmgM = 200;
    float _MaxDmgC = 20;

    public float MaxDmgM
    {
        get { return _MaxDmgM; }
    }
    public float MaxDmgC
    {
        get { return _MaxDmgC; }
    }

    protected override void LoadConfig()
    {
        SetData(this);
    }

    static void SetData(LimitArgs tempInst)
    {
        string data = ConfigDataHelper.ReadFileContent("limitArgs");
        Type tempType = typeof(LimitArgs);
        var datas = Json.Deserialize(data) as Dictionary<string, object>;
        foreach (var item in datas)
        {
            // A value that is not a JSON object leaves itemDic null and the next line throws; a
            // missing type or value key throws KeyNotFoundException.
            var itemDic = item.Value as Dictionary<string, object>;
            string itemName = "_" + item.Key;
            string itemValueType = itemDic["type"].ToString();
            // Invariant conversion keeps a decimal point: a JSON number 150.5 becomes the text
            // 150.5, which float.Parse reads back, and JSON true becomes True, which bool.Parse
            // accepts.
            string itemContent = Convert.ToString(itemDic["value"], CultureInfo.InvariantCulture);
            FieldInfo fieldData = tempType.GetField(itemName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (null != fieldData)
            {
                switch (itemValueType)
                {
                    case "int":
                        fieldData.SetValue(tempInst, int.Parse(itemContent));
                        break;
                    case "float":
                        fieldData.SetValue(tempInst, float.Parse(itemContent, CultureInfo.InvariantCulture));
                        break;
                    case "string":
                        fieldData.SetValue(tempInst, itemContent);
                        break;
                    case "bool":
                        fieldData.SetValue(tempInst, bool.Parse(itemContent));
                        break;
                    case "Vector3":
                        // A Vector3 value has to be a JSON string such as (1,2,3), since a number
                        // or bool converts to text that does not split into three parts.
                        if (itemContent[0] == '(')
                        {
                            itemContent = itemContent.Trim(new char[] { '(', ')' });
                        }
                        string[] vect3Arr = itemContent.Split(new char[] { ',' });
                        Vector3 newVector3 = new Vector3(float.Parse(vect3Arr[0], CultureInfo.InvariantCulture), float.Parse(vect3Arr[1], CultureInfo.InvariantCulture), float.Parse(vect3Arr[2], CultureInfo.InvariantCulture));
                        fieldData.SetValue(tempInst, newVector3);
                        break;
                    default:
                        MyDebug.Debug.LogError(itemValueType + " invalid type");
                        break;
                }
            }
            else
            {
                MyDebug.Debug.LogError(itemName + " did not config");
            }
        }
    }

    // 测试专用 查看所有属性
    public void DataTest()
    {
        Type type = typeof(LimitArgs);
        PropertyInfo[] ps = type.GetProperties();
        foreach (PropertyInfo p in ps)
        {
            MyDebug.Debug.Log(p.Name + "  value:" + p.GetValue(this, null));
        }
    }
}
