/*
 * Holds missile tuning values read as a JSON object from the "missileCommonAttr" config. Each key
 * K is written by reflection into the private float field _K, and the read-only properties expose
 * those fields. DataTest logs every public property together with its value.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System.Reflection;
using System;

public class MissileComAttrMgr : DataMgrSingleton<MissileComAttrMgr>
{   
    #region 导弹
    private float _SpeedUpTime;
    public float SpeedUpTime
    { get{ return _SpeedUpTime;} }
    private float _MaxSpeed;
    public float MaxSpeed
    { get{ return _MaxSpeed;} }
    private float _FormulaParamX;
    public float FormulaParamX
    { get{ return _FormulaParamX;} }
    private float _RotateMinTime;
    public float RotateMinTime
    { get{ return _RotateMinTime;} }
    private float _RotateMaxTime;
    public float RotateMaxTime
    { get{ return _RotateMaxTime;} }
    private float _TracePreBasic;
    public float TracePreBasic
    { get{ return _TracePreBasic;} }
    private float _TracePreDec;
    public float TracePreDec
    { get{ return _TracePreDec;} }
    private float _LastBasicMul;
    public float LastBasicMul
    { get{ return _LastBasicMul;} }
    private float _LastMul;
    public float LastMul
    { get{ return _LastMul;} }

    #region 主动追踪
    private float _InitBasicMul;
    public float InitBasicMul
    { get{ return _InitBasicMul;} }
    private float _InitMul;
    public float InitMul
    { get{ return _InitMul;} }
    private float _InitDisMul;
    public float InitDisMul
    { get{ return _InitDisMul;} }
    private float _InitTraceMul;
    public float InitTraceMul
    { get{ return _InitTraceMul;} }
    private float _MaxAngleAdd;
    public float MaxAngleAdd
    { get{ return _MaxAngleAdd;} }
    #endregion
    #endregion

    protected override void LoadConfig ()
    {
        SetData(this);
    }
    static void SetData(MissileComAttrMgr tempInst)
    {
        string easyText = ConfigDataHelper.ReadFileContent("missileCommonAttr");
        Dictionary<string, object> tempDic = Json.Deserialize(easyText) as Dictionary<string, object>;
        
        // When the content is not a JSON object nothing is assigned, and every field keeps its
        // previous value, which is 0 if it was never loaded.
        if (tempDic == null)
        {
            MyDebug.Debug.LogError("dict is null");
            return;
        }
        // 用反射加载值 
        Type type = typeof(MissileComAttrMgr);
        
        foreach (var item in tempDic)
        {
            string filedName = "_" + item.Key;
            // Key "MaxSpeed" maps to field _MaxSpeed. A key with no matching field makes GetField
            // return null and SetValue throw, so later keys are not applied.
            FieldInfo field = type.GetField(filedName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // The value is parsed from its string form, so a JSON number and a numeric string both
            // work; anything else throws FormatException.
            field.SetValue(tempInst,float.Parse(item.Value.ToString()));
        }
    }
    
    // 调试
    public void DataTest()
    {
        Type type = typeof(MissileComAttrMgr );     
        // GetProperties returns public properties only, so the private backing fields are read
        // through their getters.
        PropertyInfo[] propertis =type.GetProperties();
        foreach (var item in propertis)
        {
            MyDebug.Debug.Log(item.Name + "  value:" + item.GetValue(this,null));
        }           
    }
}
