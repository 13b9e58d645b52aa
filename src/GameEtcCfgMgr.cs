/*
 * Holds a wide set of game-wide settings, grouped by the regions and comments below, each in a
 * private field whose name is an underscore plus its XML element name and each read through a
 * getter-only property. LoadConfig hands the instance to SetData, which parses the "gameEtc" XML
 * and overwrites the matching fields; anything the XML leaves out keeps the compiled-in default.
 * The loader works the same way as the one in EtcParam, differing only in the file it reads and
 * the type it reflects on. DataTest logs every public property for checking a load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Reflection;
using System.Globalization;

using UnityEngine;

public class GameEtcCfgMgr : DataMgrSingleton<GameEtcCfgMgr>
{
    #region //假子弹
    /// <summary>
    /// The int fields here are filled only from type="int" elements; a float value cannot be stored
    /// into an int field by reflection, so SetValue throws.
    /// </summary>
    bool _DisplayFakeBullet = true;
    int _FakeBulletCnt = 50;
    int _FakeBulletSpeed = 1000;
    float _FakeBulletMinItv = 0.2f;
    float _FakeBulletMaxItv = 0.5f;
    int _FakeBulletRandomArea = 500;
    int _FakeBulletRange = 6000;
    #endregion

    float _CannonBatteryBulletSpeed = 800;

    bool _DisplayGrayscale = true;
    
    #region 战局时间参数
    /// <summary>
    /// No range check is made on any loaded value; a negative or zero number in the XML is stored
    /// as is.
    /// </summary>
    float _ShowGameModeDelay = 3.0f;
    float _FirstWaveWaitTime = 2.0f;
    float _WaveFixedWaitTime = 0.75f;
    float _WaveStartDelayTime = 2.0f;
   
    //战局  时间提示
    float _TimeInfoFadein = 0.4f;
    float _TimeInfoFadeout = 0.25f;
    float _TimeInfoSustain = 1.25f;

    //战局  奖励
    float _TimeRewardFadein = 0.15f;
    float _TimeRewardFadeout = 0.15f;
    float _TimeRewardSustain = 1.0f;

    //战局  任务
    float _TimeTaskFadein = 0.25f;
    float _TimeTaskFadeout = 0.25f;
    float _TimeTaskSustain = 5.0f;

    //自动 秒杀
    bool _Ac = true;
    #endregion
	
	/// <summary>
	/// Float elements may use a decimal point such as 400.5 on any device locale, because SetData
	/// parses floats with the invariant culture.
	/// </summary>
	float _M2mTriggerSqrDis = 400f;

    float _EnterAnimCameraNCP = 2.0f;
    float _DfmCameraNCP_Android = 5.0f;
    float _DfmCameraNCP_iOS = 2.0f;

    /// <summary>
    /// Each of these int offsets is a separate field with its own XML element; SetData sets them
    /// independently, so configuring one leaves the others at these defaults.
    /// </summary>
    int _SkyOffset_HD = 150;
    int _SkyOffset_HL = 150;
    int _SkyOffset_HM = 200;
    int _SkyOffset_HY = 100;
    int _SkyOffset_HG = 100;
    int _SkyOffset_XS = 150;
    int _SkyOffset_DXG = 100;
    int _SkyOffset = 300;

    int _RefreshMapInterval = 900;

    int _PromptCollectGoldVal = 10;
    int _PromptCollectChipVal = 2;
    int _PromptCollectOtherVal = 1;

    float _GlobalChatInterval = 4;
    int _GlobalChatMaxCount = 300;

    float _WWWTimeOut = 60;

    bool _DelayFightResultRequest = true;

    int _ServerTimezoneOffsetSeconds = 28800; //服务器时区偏移 默认8 * 3600
    bool _ContainSimplified_Chinese = true;   //是否包含简体中文
    
    #region 广告设置
    int _AutoPopADLevel = 3;
    #endregion

    #region 问卷调查设置
    bool _QuestionnaireVisible = false;
    int _QuestionnaireLevel = 5;
    /// <summary>
    /// String elements are copied verbatim, including surrounding whitespace, since the string case
    /// does no trimming.
    /// </summary>
    string _QuestionnaireUrl = "https://www.surveymonkey.com/r/5MYWM3H";
    #endregion

    bool _UploadAPKInfo = false;

    bool _DisconnectInBattle = true;

    /// <summary>
    /// Properties have only getters, so values change only through SetData's reflection writes.
    /// </summary>
    public bool DisplayFakeBullet
    {
        get { return _DisplayFakeBullet; }
    }
    public int FakeBulletCnt
    {
        get { return _FakeBulletCnt; }
    }
    public int FakeBulletSpeed
    {
        get { return _FakeBulletSpeed; }
    }
    public float FakeBulletMinItv
    {
        get { return _FakeBulletMinItv; }
    }
    public float FakeBulletMaxItv
    {
        get { return _FakeBulletMaxItv; }
    }
    public int FakeBulletRandomArea
    {
        get { return _FakeBulletRandomArea; }
    }
    public int FakeBulletRange
    {
        get { return _FakeBulletRange; }
    }
    public float CannonBatteryBulletSpeed
    {
        get { return _CannonBatteryBulletSpeed; }
    }
    public bool DisplayGrayscale
    {
        get { return _DisplayGrayscale; }
    }
    public float ShowGameModeDelay
    {
        get
        {
            return _ShowGameModeDelay;
        }
    }
    public float FirstWaveWaitTime
    {
        get
        {
            return _FirstWaveWaitTime;
        }
    }
    public float WaveFixedWaitTime
    {
        get
        {
            return _WaveFixedWaitTime;
        }
    }
    public float WaveStartDelayTime
    {
        get
        {
            return _WaveStartDelayTime;
        }
    }
    public float TimeInfoFadein
    {
        get
        {
            return _TimeInfoFadein;
        }
    }
    public float TimeInfoFadeout
    {
        get
        {
            return _TimeInfoFadeout;
        }
    }
    public float TimeInfoSustain
    {
        get
        {
            return _TimeInfoSustain;
        }
    }
    public float TimeRewardFadein
    {
        get
        {
            return _TimeRewardFadein;
        }
    }
    public float TimeRewardFadeout
    {
        get
        {
            return _TimeRewardFadeout;
        }
    }
    public float TimeRewardSustain
    {
        get
        {
            return _TimeRewardSustain;
        }
    }
    public float TimeTaskFadein
    {
        get
        {
            return _TimeTaskFadein;
        }
    }
    public float TimeTaskFadeout
    {
        get
        {
            return _TimeTaskFadeout;
        }
    }
    public float TimeTaskSustain
    {
        get
        {
            return _TimeTaskSustain;
        }
    }
    public bool Ac
    {
        get
        {
            return _Ac;
        }
    }
	public float M2mTriggerSqrDis
    {
        get { return _M2mTriggerSqrDis; }
    }
    public float EnterAnimCameraNCP
    {
        get
        {
            return _EnterAnimCameraNCP;
        }
    }
    public float DfmCameraNCP_Android
    {
        get
        {
            return _DfmCameraNCP_Android;
        }
    }
    public float DfmCameraNCP_iOS
    {
        get
        {
            return _DfmCameraNCP_iOS;
        }
    }
    public int SkyOffset_HD
    {
        get
        {
            return _SkyOffset_HD;
        }
    }
    public int SkyOffset_HL
    {
        get
        {
            return _SkyOffset_HL;
        }
    }
    public int SkyOffset_HM
    {
        get
        {
            return _SkyOffset_HM;
        }
    }
    public int SkyOffset_HY
    {
        get
        {
            return _SkyOffset_HY;
        }
    }
    public int SkyOffset_HG
    {
        get
        {
            return _SkyOffset_HG;
        }
    }
    public int SkyOffset_XS
    {
        get
        {
            return _SkyOffset_XS;
        }
    }
    public int SkyOffset_DXG
    {
        get
        {
            return _SkyOffset_DXG;
        }
    }
    public int SkyOffset
    {
        get
        {
            return _SkyOffset;
        }
    }
    public int RefreshMapInterval
    {
        get
        {
            return _RefreshMapInterval;
        }
    }
    public int PromptCollectGoldVal
    {
        get
        {
            return _PromptCollectGoldVal;
        }
    }
    public int PromptCollectChipVal
    {
        get
        {
            return _PromptCollectChipVal;
        }
    }
    public int PromptCollectOtherVal
    {
        get
        {
            return _PromptCollectOtherVal;
        }
    }
    public float GlobalChatInterval
    {
        get { return _GlobalChatInterval; }
    }
    public int GlobalChatMaxCount
    {
        get { return _GlobalChatMaxCount; }
    }
    public float WWWTimeOut
    {
        get
        {
            return _WWWTimeOut;
        }
    }
    public bool DelayFightResultRequest
    {
        get
        {
            return _DelayFightResultRequest;
        }
    }
    public int ServerTimezoneOffsetSeconds
    {
        get
        {
            return _ServerTimezoneOffsetSeconds;
        }
    }
    public bool ContainSimplified_Chinese
    {
        get
        {
            return _ContainSimplified_Chinese;
        }
    }
    public int AutoPopADLevel
    {
        get
        {
            return _AutoPopADLevel;
        }
    }
    public bool QuestionnaireVisible
    {
        get
        {
            return _QuestionnaireVisible;
        }
    }
    public int QuestionnaireLevel
    {
        get
        {
            return _QuestionnaireLevel;
        }
    }
    public string QuestionnaireUrl
    {
        get
        {
            return _QuestionnaireUrl;
        }
    }
    public bool UploadAPKInfo
    {
        get
        {
            return _UploadAPKInfo;
        }
    }
    public bool DisconnectInBattle
    {
        get
        {
            return _DisconnectInBattle;
        }
    }

    /// <summary>
    /// Runs SetData against this instance; loading again re-parses the file and overwrites the
    /// fields named in it, leaving the rest with their current values.
    /// </summary>
    protected override void LoadConfig()
    {
        SetData(this);
    }

    /// <summary>
    /// Static and given the instance explicitly; it looks fields up on GameEtcCfgMgr itself, so a
    /// private field of a base class is not found.
    /// </summary>
    static void SetData(GameEtcCfgMgr tempInst)
    {
        string data = ConfigDataHelper.ReadFileContent("gameEtc");
        // Malformed XML throws here, before any field is touched, and nothing in this method
        // catches it.
        XDocument xelement = XDocument.Parse(data);
        Type tempType = typeof(GameEtcCfgMgr);
        // Only the root's direct children are visited, in document order; if an element repeats,
        // the later one wins.
        IEnumerable<XElement> elementList = ((XContainer)xelement.Root).Elements();
        foreach (XElement itemObj in elementList)
        {
            // Value concatenates all text inside the element, so nested markup is flattened into
            // one string.
            string itemContent = itemObj.Value;
            string itemName = "_" + itemObj.Name.ToString();
            // A missing type attribute makes Attribute return null and this line throw, stopping
            // the load partway with earlier elements already applied.
            string itemValueType = (itemObj.Attribute("type")).Value;

            FieldInfo fieldData = tempType.GetField(itemName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (null != fieldData)
            {
                switch (itemValueType)
                {
                    case "int":
                        // int.Parse uses the current culture, unlike the float case, and throws on
                        // an empty or non-numeric value.
                        fieldData.SetValue(tempInst, int.Parse(itemContent));
                        break;
                    case "float":
                        fieldData.SetValue(tempInst, float.Parse(itemContent, CultureInfo.InvariantCulture));
                        break;
                    case "string":
                        fieldData.SetValue(tempInst, itemContent);
                        break;
                    case "bool":
                        // Only true or false, in any case and with surrounding whitespace, is
                        // accepted; other text throws FormatException.
                        fieldData.SetValue(tempInst, bool.Parse(itemContent));
                        break;
                    case "Vector3":
                        // Indexing the first character throws on an empty element.
                        if (itemContent[0] == '(')
                        {
                            itemContent = itemContent.Trim(new char[] { '(', ')' });
                        }
                        // Example: (0,1.5,2) trims to 0,1.5,2 and splits into three parts; a
                        // fourth part is ignored and fewer than three throw.
                        string[] vect3Arr = itemContent.Split(new char[] { ',' });
                        Vector3 newVector3 = new Vector3(float.Parse(vect3Arr[0], CultureInfo.InvariantCulture), float.Parse(vect3Arr[1], CultureInfo.InvariantCulture), float.Parse(vect3Arr[2], CultureInfo.InvariantCulture));
                        fieldData.SetValue(tempInst, newVector3);
                        break;
                    default:
                        // An unrecognised type is logged and skipped, leaving the field at its
                        // prior value.
                        MyDebug.Debug.LogError(itemValueType + " invalid type");
                        break;
                }
            }
            else
            {
                // Elements with no matching underscore field, for instance after a field rename,
                // are logged and skipped.
                MyDebug.Debug.LogError(itemName + " did not config");
            }
        }
    }

    // 测试专用 查看所有属性
    public void DataTest()
    {
        // Logs each public property's name and value through its getter, in the order
        // GetProperties returns, which is not guaranteed.
        Type type = typeof(GameEtcCfgMgr);
        PropertyInfo[] ps = type.GetProperties();
        foreach (PropertyInfo p in ps)
        {
            MyDebug.Debug.Log(p.Name + "  value:" + p.GetValue(this, null));
        }
    }
}
