/*
 * Holds flight, AI, spawn and input tuning values as private underscore-prefixed fields with
 * compiled-in defaults, each exposed through a getter-only property. LoadConfig, the override of
 * the DataMgrSingleton hook, passes this instance to SetData, which parses the "etcParam" XML text
 * and overwrites every field whose name matches a root child element. Fields with no matching
 * element keep their defaults. The properties have no setters, so SetData is the only code here
 * that changes a value after construction. DataTest logs every public property so a load can be
 * checked by eye.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Reflection;
using System.Globalization;

using UnityEngine;

public class EtcParam : DataMgrSingleton<EtcParam>
{
	/// <summary>
	/// SetData finds each field by putting an underscore in front of an XML element name, so
	/// renaming a field means renaming its element too; otherwise the element is logged as not
	/// configured and the default stays.
	/// </summary>
	bool _speedFormula2 = true;
    bool _pvpRobotOnly = false;
	bool _synPlayerSmoke = true;

    int _robotFixedRotateThreshold = 16;

    int _aiRhombusEdge = 400;
    float _aiAvoidTerrainHeightStateSustain = 6;
    float _aiAvoidOutRangeSustain = 6;
    float _aiAwareRange = 2400;
    float _aiNearRange = 700;
    float _aiLimitY = 3000;
    float _aiLimitRangeXZ = 6000;

    float _horizMaxSpeedInHorizRoll= 60;
    float _horizStep1Time = 1.6f;
    float _horizStep2Time = 0.4f;
    float _horizStep3Time = 2f;
    float _horizStep1EndX = 21;
    float _horizStep1EndZ = 16;
    float _horizCameraRotY = 7;
    string _horizRollHorizSpeedEaseType = "easeInQuad";

    float _planeSpeedDisplayScale = 7.2f;
    float _horizonBasicSpeed = 66.7f;

    // 不翻滚俯冲
    float _flipFlopStep1Time = 0.6f;
    float _flipFlopStep2Time = 0.6f;
    float _flipFlopStep3Time = 1.6f;
    float _flipFlopStep5Time = 1.4f;
    bool _disFlipFlopDir = true;
    bool _defaultFlipFlopDir = true;  //true正向   false反向

    // 出生
    float _playerBirthPointY = 1500;

    float _pvpBirthMinR = 3300;
    float _pvpBirthMaxR = 3500;
    float _pvpBirthLimitDis = 3300;

    /// <summary>
    /// Vector3 fields take XML text such as (2000,2000,-2000) or 2000,2000,-2000; SetData's Vector3
    /// case strips the parentheses and splits on commas.
    /// </summary>
    Vector3 _pvpPosInitPos1 = new Vector3(2000, 2000, -2000);
    Vector3 _pvpPosInitPos2 = new Vector3(-2000, 2000, 2000);
    Vector3 _pvpPosInitPos3 = new Vector3(2000, 2000, 2000);
    Vector3 _pvpPosInitPos4 = new Vector3(-2000, 2000, -2000);

    bool _displayMissileBtnColorStatus = true;
    Vector3 _inputClampThreshold = new Vector3(0.02f, 0.02f, 0.02f);


    public bool speedFormula2
    {
        get { return _speedFormula2; }
    }

    public bool pvpRobotOnly
    {
        get { return _pvpRobotOnly; }
    }

	public bool synPlayerSmoke
	{
		get { return _synPlayerSmoke; }
	}

    public int robotFixedRotateThreshold
    {
        get { return _robotFixedRotateThreshold; }
    }

    public int aiRhombusEdge
    {
        get { return _aiRhombusEdge; }
    }

    public float aiAvoidTerrainHeightStateSustain
    {
        get { return _aiAvoidTerrainHeightStateSustain; }
    }

    public float aiAvoidOutRangeSustain
    {
        get { return _aiAvoidOutRangeSustain; }
    }

    public float aiAwareRange
    {
        get { return _aiAwareRange; }
    }

    public float aiNearRange
    {
        get { return _aiNearRange; }
    }

    public float aiLimitY
    {
        get { return _aiLimitY; }
    }

    public float aiLimitRangeXZ
    {
        get { return _aiLimitRangeXZ; }
    }

    public float horizMaxSpeedInHorizRoll
    {
        get { return _horizMaxSpeedInHorizRoll; }
    }

    public float horizStep1Time
    {
        get { return _horizStep1Time; }
    }

    public float horizStep2Time
    {
        get { return _horizStep2Time; }
    }

    public float horizStep3Time
    {
        get { return _horizStep3Time; }
    }

    public float horizStep1EndX
    {
        get { return _horizStep1EndX; }
    }

    public float horizStep1EndZ
    {
        get { return _horizStep1EndZ; }
    }

    public float horizCameraRotY
    {
        get { return _horizCameraRotY; }
    }

    public string horizRollHorizSpeedEaseType
    {
        get { return _horizRollHorizSpeedEaseType; }
    }

    public float planeSpeedDisplayScale
    {
        get { return _planeSpeedDisplayScale; }
    }


    public float horizonBasicSpeed
    {
        get { return _horizonBasicSpeed; }
    }

    public float flipFlopStep1Time
    {
        get { return _flipFlopStep1Time; }
    }

    public float flipFlopStep2Time
    {
        get { return _flipFlopStep2Time; }
    }

    public float flipFlopStep3Time
    {
        get { return _flipFlopStep3Time; }
    }

    public float flipFlopStep5Time
    {
        get { return _flipFlopStep5Time; }
    }

    public bool disFlipFlopDir
    {
        get { return _disFlipFlopDir; }
    }

    public bool defaultFlipFlopDir
    {
        get { return _defaultFlipFlopDir; }
    }

    public float playerBirthPointY
    {
        get { return _playerBirthPointY; }
    }

    public float pvpBirthMinR
    {
        get { return _pvpBirthMinR; }
    }

    public float pvpBirthMaxR
    {
        get { return _pvpBirthMaxR; }
    }

    public float pvpBirthLimitDis
    {
        get { return _pvpBirthLimitDis; }
    }

    public Vector3 pvpPosInitPos1
    {
        get { return _pvpPosInitPos1; }
    }

    public Vector3 pvpPosInitPos2
    {
        get { return _pvpPosInitPos2; }
    }

    public Vector3 pvpPosInitPos3
    {
        get { return _pvpPosInitPos3; }
    }

    public Vector3 pvpPosInitPos4
    {
        get { return _pvpPosInitPos4; }
    }

    public bool displayMissileBtnColorStatus
    {
        get { return _displayMissileBtnColorStatus; }
    }

    public Vector3 inputClampThreshold
    {
        get { return _inputClampThreshold; }
    }


    protected override void LoadConfig()
    {
        SetData(this);
    }

    static void SetData(EtcParam tempInst)
    {
        string data = ConfigDataHelper.ReadFileContent("etcParam");
        // XDocument.Parse throws on malformed text and nothing here catches it, so the exception
        // leaves LoadConfig with every field still at its default.
        XDocument xelement = XDocument.Parse(data);
        Type tempType = typeof(EtcParam);
        // Only direct children of the root are read; for example <aiNearRange
        // type="float">700</aiNearRange> sets field _aiNearRange to 700.
        IEnumerable<XElement> elementList = ((XContainer)xelement.Root).Elements();
        foreach (XElement itemObj in elementList)
        {
            string itemContent = itemObj.Value;
            string itemName = "_" + itemObj.Name.ToString();
            // Every element needs a type attribute; without one Attribute returns null and reading
            // Value throws, ending the load at that element.
            string itemValueType = (itemObj.Attribute("type")).Value;

            // NonPublic is needed because the fields are private; Static is not included, so only
            // instance fields can match.
            FieldInfo fieldData = tempType.GetField(itemName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (null != fieldData)
            {
                // The type attribute, not the field's declared type, chooses the parser.
                switch (itemValueType)
                {
                    case "int":
                        fieldData.SetValue(tempInst, int.Parse(itemContent));
                        break;
                    case "float":
                        // The invariant culture always uses a decimal point, so 1.6 parses the
                        // same on devices whose locale uses a comma; the int case above uses the
                        // current culture instead.
                        fieldData.SetValue(tempInst, float.Parse(itemContent, CultureInfo.InvariantCulture));
                        break;
                    case "string":
                        fieldData.SetValue(tempInst, itemContent);
                        break;
                    case "bool":
                        // bool.Parse accepts true or false in any letter case; any other text
                        // throws FormatException.
                        fieldData.SetValue(tempInst, bool.Parse(itemContent));
                        break;
                    case "Vector3":
                        // Empty element text makes this index throw. Trim removes parentheses from
                        // both ends only.
                        if (itemContent[0] == '(')
                        {
                            itemContent = itemContent.Trim(new char[] { '(', ')' });
                        }
                        // Example: (1, 2.5, -3) becomes 1, 2.5, -3, then the pieces 1, " 2.5" and
                        // " -3"; float.Parse allows the leading spaces. Pieces after the third are
                        // ignored, and fewer than three throw IndexOutOfRangeException.
                        string[] vect3Arr = itemContent.Split(new char[] { ',' });
                        Vector3 newVector3 = new Vector3(float.Parse(vect3Arr[0], CultureInfo.InvariantCulture), float.Parse(vect3Arr[1], CultureInfo.InvariantCulture), float.Parse(vect3Arr[2], CultureInfo.InvariantCulture));
                        fieldData.SetValue(tempInst, newVector3);
                        break;
                    default:
                        // An unknown type name is logged and the field keeps its current value;
                        // the loop moves on to the next element.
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
        // GetProperties returns only public properties, here the getters above plus any public
        // ones the base class declares, in no guaranteed order.
        Type type = typeof(EtcParam);
        PropertyInfo[] ps = type.GetProperties();
        foreach (PropertyInfo p in ps)
        {
            MyDebug.Debug.Log(p.Name + "  value:" + p.GetValue(this, null));
        }
    }
}
