/*
 * Reads the "flycontrolparam" JSON into a dictionary, then UpdateParams copies its values onto a
 * player's flight parameters, static fields of other classes, and the model rotation. It also sets
 * the camera's default local position from a per-plane lookup and finally asks the Lua side to
 * refresh formula-based values. Every UpdateXFromDic helper leaves its target unchanged when the
 * key is absent, so the file needs only the keys it overrides. The dictionary is filled only by
 * Init, so UpdateParams depends on LoadConfig or Init having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlyControllerParam : DataMgrSingleton<FlyControllerParam>
{
    /// <summary>
    /// Replaced by Init; it is null if the top-level JSON is not an object.
    /// </summary>
    private Dictionary<string, object> dict = new Dictionary<string, object>();

    protected override void LoadConfig()
    {
        Init();
    }

    /// <summary>
    /// 初始化操控参数
    /// </summary>
    public void Init()
    {
        string filecontent = ConfigDataHelper.ReadFileContent("flycontrolparam");
        dict = MiniJSON.Json.Deserialize(filecontent) as Dictionary<string, object>;
    }

    /// <summary>
    /// 更新参数
    /// </summary>
    /// <param name="playcontrol"></param>
    /// <param name="rotateSpeed"></param>
    public void UpdateParams(PlayerControl5 playcontrol, float rotateSpeed)
    {
        FlyCtlParams flyCtlParam = playcontrol.flyControl.flyControlParams;
        ResetPlayerControlCurveArgs(flyCtlParam);
        // Writes a static field, so the value is shared by every user of FlightAcceleration.
        UpdateVector3FromDic(dict, "_maxRadiusGap", ref FlightAcceleration._maxRadiusGap);
        UpdateFloatFromDic(dict, "maxAngleX", ref flyCtlParam.maxAngleX);
        UpdateFloatFromDic(dict, "maxAngleZ", ref playcontrol.maxFighterAngle);
        UpdateFloatFromDic(dict, "fieldOfView", ref CameraManager.normalFieldView);
        UpdateFloatFromDic(dict, "zoomCamereXContinusAccPro", ref flyCtlParam.zoomCamereXContinusAccPro);

        var planename = MonoSingleton<GameInfo>.inst.CurrentPlaneName;
        // Comes from PlaneCameraPosMgr for the current plane name, not from the dictionary.
        playcontrol.executeOrder.zoomCameraCombine.defaultLocalPosition = PlaneCameraPosMgr.Inst.GetPlaneCameraPos(planename);

        // Starts at zero, so a missing "modelRotation" key resets the model's local rotation to
        // zero rather than keeping it.
        Vector3 modelRotation = Vector3.zero;
        UpdateVector3FromDic(dict, "modelRotation", ref modelRotation);
        playcontrol.executeOrder.ModelMaster.localEulerAngles = modelRotation;

        //左右滚翻
        UpdateFloatFromDic(dict, "modelRotYTimeMin", ref flyCtlParam.modelRotYTimeMin);
        UpdateFloatFromDic(dict, "modelRotYTimeMax", ref flyCtlParam.modelRotYTimeMax);
        UpdateFloatFromDic(dict, "modelRotYTimeMainPro", ref flyCtlParam.modelRotYTimeMainPro);
        UpdateEaseTypeFromDic(dict, "modelRotYTimeEaseType", ref flyCtlParam.modelRotYTimeEaseType);

        //模型倾斜内壁
        UpdateFloatFromDic(dict, "gravityMoveVProS", ref flyCtlParam.gravityMoveVProS);
        UpdateFloatFromDic(dict, "gravityMoveAccTimeMin", ref flyCtlParam.gravityMoveAccTimeMin);
        UpdateFloatFromDic(dict, "gravityMoveAccTimeMax", ref flyCtlParam.gravityMoveAccTimeMax);
        UpdateEaseTypeFromDic(dict, "gravityMoveAccTimeEaseType", ref flyCtlParam.gravityMoveAccTimeEaseType);

        UpdateFloatFromDic(dict, "modelRotZMul", ref flyCtlParam.modelRotZMul);
        UpdateFloatFromDic(dict, "modelRotZAccTimeMin", ref flyCtlParam.modelRotZAccTimeMin);
        UpdateFloatFromDic(dict, "modelRotZAccTimeMax", ref flyCtlParam.modelRotZAccTimeMax);
        UpdateEaseTypeFromDic(dict, "modelRotZAccTimeEaseType", ref flyCtlParam.modelRotZAccTimeEaseType);

        UpdateEaseTypeFromDic(dict, "speedControlUpEaseType", ref flyCtlParam.speedControlUpEaseType);
        UpdateEaseTypeFromDic(dict, "speedControlUpRetEaseType", ref flyCtlParam.speedControlUpRetEaseType);
        UpdateEaseTypeFromDic(dict, "speedControlDownEaseType", ref flyCtlParam.speedControlDownEaseType);

        UpdateFloatFromDic(dict, "speedControlExceedTimePro", ref flyCtlParam.speedControlExceedTimePro);

        // Runs last so the formulas see every value applied above.
        DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.RefreshFlyParamWithFormula(playcontrol, playcontrol.flyControl, rotateSpeed);
    }

    /// <summary>
    /// 重置参数
    /// </summary>
    /// <param name="flyControlParams"></param>
    private void ResetPlayerControlCurveArgs(FlyCtlParams flyControlParams)
    {
        UpdateCurveFromDic(dict, "SX", ref flyControlParams.SX);
        UpdateEaseTypeFromDic(dict, "modelRotateValueZEaseType", ref flyControlParams.modelRotateValueZEaseType);
    }

    /// <summary>
    /// 更新曲线
    /// </summary>
    /// <param name="dict"></param>
    /// <param name="keyName"></param>
    /// <param name="curve"></param>
    public static void UpdateCurveFromDic(Dictionary<string, object> dict, string keyName, ref AnimationCurve curve)
    {
        if (dict.ContainsKey(keyName))
        {
            curve = CreateAnimationCure(dict[keyName]);
        }
    }

    /// <summary>
    /// 更新Float字面值
    /// </summary>
    /// <param name="dict"></param>
    /// <param name="keyName"></param>
    /// <param name="val"></param>
    public static void UpdateFloatFromDic(Dictionary<string, object> dict, string keyName, ref float val)
    {
        if (dict.ContainsKey(keyName))
        {
            // Parses the value's string form, so it accepts whatever object the JSON parser
            // produced; text that is not numeric throws.
            val = float.Parse(dict[keyName].ToString());
        }
    }

    public static void UpdateIntFromDic(Dictionary<string, object> dict, string keyName, ref int val)
    {
        if (dict.ContainsKey(keyName))
        {
            val = Int32.Parse(dict[keyName].ToString());
        }
    }
    public static void UpdateVector3FromDic(Dictionary<string, object> dict, string keyName, ref Vector3 val)
    {
        if (dict.ContainsKey(keyName))
        {
            val = CYBEVIO.Utils.StringToVector3(dict[keyName].ToString());
        }
    }

    public static void UpdateEaseTypeFromDic(Dictionary<string, object> dict, string keyName, ref EasingCurvesUtil.EaseType val)
    {
        if (dict.ContainsKey(keyName))
        {
            // Matches the enum member by name; an unknown name throws.
            val = (EasingCurvesUtil.EaseType)Enum.Parse(typeof(EasingCurvesUtil.EaseType), dict[keyName].ToString());
        }
    }

    /// <summary>
    /// 将对象中存储的关键帧数据转化为AnimationCurve曲线类型
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static AnimationCurve CreateAnimationCure(object obj)
    {
        // Expects a list of objects with time, value, outTangent and inTangent. A keyframe with an
        // unparsable field is skipped, while a missing field throws. The tangents are passed to
        // Keyframe as in, then out.
        List<object> list = obj as List<object>;
        AnimationCurve curve = new AnimationCurve();

        for (int i = 0; i < list.Count; i++)
        {
            Dictionary<string, object> keyframeObj = list[i] as Dictionary<string, object>;
            float time;
            if (!float.TryParse(keyframeObj["time"].ToString(), out time))
                continue;
            float value;
            if (!float.TryParse(keyframeObj["value"].ToString(), out value))
                continue;
            float outTangent;
            if (!float.TryParse(keyframeObj["outTangent"].ToString(), out outTangent))
                continue;
            float inTangent;
            if (!float.TryParse(keyframeObj["inTangent"].ToString(), out inTangent))
                continue;

            Keyframe keyframe = new Keyframe(time, value, inTangent, outTangent);
            curve.AddKey(keyframe);
        }
        return curve;
    }
}
