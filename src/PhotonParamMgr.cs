/*
 * Holds network and match-sync tuning values for online play, with field initializers as defaults
 * that the photonParam XML can override. LoadConfig calls SetData, which walks the XML root's
 * child elements. It writes each value straight into the field named by the element name with an
 * underscore prefix, parsed according to the element's type attribute. Read-only properties expose
 * the fields. The PhotonParamMgrExt extension methods combine the ping thresholds with the
 * per-mode gap values to pick a serialization interval from a measured ping.
 */
using MyDebug;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;
using Debug = MyDebug.Debug;

public class PhotonParamMgr : DataMgrSingleton<PhotonParamMgr>
{
    private static Dictionary<string, int> og = null;

    //是否开启PVP结算的逃跑判断(返回大厅)
    bool _PvpEscapeSwitch = true;

    //延迟多档GAP算法
    //1v1
    int _LagHuge = 400;
    int _LagHigh = 300;
    int _LagMiddle = 200;
    int _LagLow = 100;
    /// <summary>
    /// These gaps pair with the ping tiers above: Huge when ping is strictly above _LagHuge, then
    /// High, Middle and Low at or above their thresholds, and Little below _LagLow.
    /// </summary>
    float _LagHugeGap = 0.2f;
    float _LagHighGap = 0.2f;
    float _LagMiddleGap = 0.182f;
    float _LagLowGap = 0.1666f;
    float _LagLittleGap = 0.1666f;
    //2v2
    float _LagHugeGap2V2 = 0.2f;
    /// <summary>
    /// The 2v2 gaps reuse the 1v1 ping thresholds; only the returned values differ.
    /// </summary>
    float _LagHighGap2V2 = 0.2f;
    float _LagMiddleGap2V2 = 0.2f;
    float _LagLowGap2V2 = 0.2f;
    float _LagLittleGap2V2 = 0.182f;


    //浮动加速度(单个浮动飞机上屏需要发送的帧数)
    int _PlaneDelayedNumFloating = 12;


    //大陆及外服ip
    string _PhotonChina = "203.0.113.10";
    string _PhotonAmeriacn = "203.0.113.10";


    //允许暂停次数
    int _PauseLimits = 2;

    //导弹加速的系数
    float _MisRemoteSpeedUpMul = 1.4f;

    //校正飞机位置误差参数
    float _PlanePosDelayMul = 1.05f;
    float _PlanePosDelayEdge = 0.4f;
    float _PlanePosDelayAffectMissile = 4;

    //(本地)延迟校正参数
    float _PlayLagMul = 0.001f;
    //(远端)
    float _RemotePlayDelayMul = 0.0012f;
    //开启 速度检测机制
    bool _SpeedCheatOpen = true;
    public bool PvpEscapeSwitch
    {
        get
        {
            return _PvpEscapeSwitch;
        }
    }

    public int LagHuge
    {
        get
        {
            return _LagHuge;
        }
    }

    public int LagHigh
    {
        get
        {
            return _LagHigh;
        }
    }

    public int LagMiddle
    {
        get
        {
            return _LagMiddle;
        }
    }

    public int LagLow
    {
        get
        {
            return _LagLow;
        }
    }

    public float LagHugeGap
    {
        get
        {
            return _LagHugeGap;
        }
    }

    public float LagHighGap
    {
        get
        {
            return _LagHighGap;
        }
    }

    public float LagMiddleGap
    {
        get
        {
            return _LagMiddleGap;
        }
    }

    public float LagLowGap
    {
        get
        {
            return _LagLowGap;
        }
    }

    public float LagLittleGap
    {
        get
        {
            return _LagLittleGap;
        }
    }

    public float LagHugeGap2V2
    {
        get
        {
            return _LagHugeGap2V2;
        }
    }

    public float LagHighGap2V2
    {
        get
        {
            return _LagHighGap2V2;
        }
    }

    public float LagMiddleGap2V2
    {
        get
        {
            return _LagMiddleGap2V2;
        }
    }

    public float LagLowGap2V2
    {
        get
        {
            return _LagLowGap2V2;
        }
    }

    public float LagLittleGap2V2
    {
        get
        {
            return _LagLittleGap2V2;
        }
    }

    public int PlaneDelayedNumFloating
    {
        get
        {
            return _PlaneDelayedNumFloating;
        }
    }

    public string PhotonChina
    {
        get
        {
            return _PhotonChina;
        }
    }

    public string PhotonAmeriacn
    {
        get
        {
            return _PhotonAmeriacn;
        }
    }

    public int PauseLimits
    {
        get
        {
            return _PauseLimits;
        }
    }

    public float MisRemoteSpeedUpMul
    {
        get
        {
            return _MisRemoteSpeedUpMul;
        }
    }

    public float PlanePosDelayMul
    {
        get
        {
            return _PlanePosDelayMul;
        }
    }

    public float PlanePosDelayEdge
    {
        get
        {
            return _PlanePosDelayEdge;
        }
    }

    public float PlanePosDelayAffectMissile
    {
        get
        {
            return _PlanePosDelayAffectMissile;
        }
    }

    public float PlayLagMul
    {
        get
        {
            return _PlayLagMul;
        }
    }

    public float RemotePlayDelayMul
    {
        get
        {
            return _RemotePlayDelayMul;
        }
    }

    public bool SpeedCheatOpen
    {
        get
        {
            return _SpeedCheatOpen;
        }
    }

    protected override void LoadConfig()
    {
        // Any field the XML does not name keeps its initializer value.
        SetData(this);
    }

    /// <summary>
    /// Takes the instance explicitly because it is static; the reflection lookup covers public and
    /// non-public instance fields declared on PhotonParamMgr.
    /// </summary>
    private static void SetData(PhotonParamMgr tempInst)
    {
        string content = ConfigDataHelper.ReadFileContent("photonParam");     
        XDocument doc = XDocument.Parse(content);
        var type = typeof(PhotonParamMgr);
        foreach (var node in doc.Root.Elements())
        {
            string value = node.Value;
            // For example, <LagHuge type="int">350</LagHuge> targets field _LagHuge; an element
            // whose name matches no field is logged and skipped.
            string name = "_" + node.Name.ToString();
            // Every element needs a type attribute: Attribute returns null without one, and
            // reading Value then throws.
            string typeInfo = node.Attribute("type").Value;
            FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                switch (typeInfo)
                {
                    case "int":
                        field.SetValue(tempInst, int.Parse(value));
                        break;
                    case "float":
                        // Floats parse with the invariant culture, so a dot is the decimal
                        // separator whatever the device locale.
                        field.SetValue(tempInst, float.Parse(value, CultureInfo.InvariantCulture));
                        break;
                    case "string":
                        field.SetValue(tempInst, value);
                        break;
                    case "bool":
                        field.SetValue(tempInst, bool.Parse(value));
                        break;
                    case "Vector3":
                        // Accepts both "(1,2,3)" and "1,2,3"; the parentheses are stripped before
                        // splitting on commas, and the first three parts become x, y and z.
                        if (value[0] == '(')
                        {
                            value = value.Trim(new char[] { '(', ')' });
                        }
                        string[] com = value.Split(',');
                        Vector3 v3 = new Vector3(float.Parse(com[0], CultureInfo.InvariantCulture), float.Parse(com[1], CultureInfo.InvariantCulture), float.Parse(com[2], CultureInfo.InvariantCulture));
                        field.SetValue(tempInst, v3);
                        break;
                    default:
                        // An unrecognized type name is logged, and the field keeps its previous
                        // value.
                        Debug.LogError(typeInfo + " invalid type");
                        break;
                }
            }
            else
            {
                Debug.LogError(name + " did not config");
            }
        }
    }

    /// <summary>
    /// Logs every public property with its current value through reflection, which shows what the
    /// XML load produced.
    /// </summary>
    public void DataTest()
    {
        var type = typeof(PhotonParamMgr);
        //字段反射(后续使用)FieldInfo 
        //方法反射(后续可能会用到)MethodInfo
        //属性反射(我们用这个)PropertyInfo
        //构造函数反射 ConstructorInfo
        PropertyInfo[] propertyInfos = type.GetProperties();
        foreach (var property  in propertyInfos )
        {
            Debug.Log(property.Name + "  value:" + property.GetValue(this, null));
        }
    }
}

/// <summary>
/// Extension methods that choose a serialization gap from the measured ping and the current game
/// mode.
/// </summary>
public static class PhotonParamMgrExt
{
    //根据网络延迟获取gap
    public static float getSerializeviewGapByPing(this PhotonParamMgr p, int ping)
    {
        // Picks the table by the current game mode; any mode other than the two Photon versus
        // modes gets a fixed 0.2.
        if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1)
        {
            return getSerializeviewGapByPing1V1(p, ping);
        }
        else if (MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
        {
            return getSerializeviewGapByPing2V2(p, ping);
        }       
        return 0.2f;
    }

    //根据网络延迟获取gap
    public static float getSerializeviewGapByPing1V1(this PhotonParamMgr p, int ping)
    {
        // Only this first tier uses a strict comparison. With the defaults, ping 400 falls to
        // LagHighGap and 401 to LagHugeGap, while ping 150 gets LagLowGap and 99 gets
        // LagLittleGap.
        if (ping > p.LagHuge)
        {
            return p.LagHugeGap;
        }
        if (ping >= p.LagHigh)
        {
            return p.LagHighGap;
        }
        if (ping >= p.LagMiddle)
        {
            return p.LagMiddleGap;
        }
        if (ping >= p.LagLow)
        {
            return p.LagLowGap;
        }
        return p.LagLittleGap;
    }
    public static float getSerializeviewGapByPing2V2(this PhotonParamMgr p, int ping)
    {
        // Uses the same tier boundaries as the 1v1 version but returns the 2v2 gaps.
        if (ping > p.LagHuge)
        {
            return p.LagHugeGap2V2;
        }
        if (ping >= p.LagHigh)
        {
            return p.LagHighGap2V2;
        }
        if (ping >= p.LagMiddle)
        {
            return p.LagMiddleGap2V2;
        }
        if (ping >= p.LagLow)
        {
            return p.LagLowGap2V2;
        }
        return p.LagLittleGap2V2;
    }
}
