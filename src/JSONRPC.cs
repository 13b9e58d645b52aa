/*
 * Builds outgoing JSON-RPC 2.0 request strings and dispatches incoming ones by reflection onto a
 * model object. Both directions apply optional DES encryption using the key from the game config.
 * Parse failures are logged to Bugly as JSONRPCException and shown to the user as an error dialog
 * carrying a numeric code.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class JSONRPCException : Exception
{
    public JSONRPCException()
		: base()
	{
	}
	public JSONRPCException(string message)
		: base(message)
	{
	}
	public JSONRPCException(string message, Exception inner)
		: base(message, inner)
	{
	}
}

/// <summary>
/// JSONRPC.
/// 
/// JSONRPC的处理方式如下
/// 
/// 对于请求，将参数、用户ID、设备ID和时间组装成params列表，序列化为JSON，按配置加密
/// 对于响应，按配置解密后用MiniJson解析，按method名调用model上对应的函数
/// 
/// 
/// </summary>
public class JsonRPC
{

    public static string ConstructJSONRPC(string method, double time, params object[] values)
    {
        // The params order is fixed: argument array, user id, device id, then time. The receiving
        // side must read them by position.
        List<object> list = new List<object>();
        list.Add(values);
        list.Add(Identifys.UserId);
        list.Add(Identifys.DeviceId);
        list.Add(time);

        var req = new Dictionary<string, object>();
        req["jsonrpc"] = "2.0";
        req["method"] = method;
        req["params"] = list;
        // Random.Range with ints excludes its upper bound, so ids run from 0 to 9999998 and are
        // not guaranteed unique.
        req["id"] = UnityEngine.Random.Range(0, 9999999);
        string jsonStr = MiniJSON.Json.Serialize(req);

        if (MonoSingleton<GameConfigManager>.inst.Config.encrypt)
        {
            jsonStr = DESEncryption.Encrypt(jsonStr, GameConfigManager.inst.Config.privateKey);
        }

        return jsonStr;
    }


    /// <summary>
    /// Returns true once a well-formed 2.0 message is found, even if no method matches. Returns
    /// false for undecodable JSON or missing fields.
    /// </summary>
    public static bool ParseJSONRPC(object model, string json)
    {
        bool ret = false;
        if (GameConfigManager.inst.Config.encrypt)
        {
            json = DESEncryption.Decrypt(json, GameConfigManager.inst.Config.privateKey);
        }

        Dictionary<string, object> obj = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        if (obj == null)
        {
            Bugly.LogException(new JSONRPCException("Parse JSONRPC ERROR(1555)"),json);
            DialogPage.Show("Error","1555",
                "Ok",null, PageData.Hash("block", true));
            return ret;
        }

        if (obj.ContainsKey("jsonrpc") && (obj["jsonrpc"].ToString() == "2.0") &&
            obj.ContainsKey("method") &&
            obj.ContainsKey("params"))
        {
            string method = obj["method"].ToString();
            object ps = obj["params"];

            /// 根据方法名，直接去调用对应的函数
            MethodInfo methodInfo = model.GetType().GetMethod(method);
            // GetMethod finds a public method by exact, case-sensitive name. The whole params
            // value is passed as its single argument, and exceptions thrown by that method
            // propagate out wrapped in TargetInvocationException.
            if (methodInfo != null)
            {
                methodInfo.Invoke(model, new object[] { ps });
            }
            else
            {
                Bugly.LogException(new JSONRPCException("No Such Method"),json);
                DialogPage.Show("Error", "1556",
                    "Ok",null, PageData.Hash("block", true));
            }
            ret = true;
        }
        else
        {
            DialogPage.Show("Error", "1557",
                "Ok",null, PageData.Hash("block",true));
            Bugly.LogException(new JSONRPCException("Parse JSONRPC ERROR(1557)"),json);
        }
        return ret;
    }

    public static void DiaplayErrorDialog(string msg)
    {
        DialogPage.Show("Error", msg,
            "Ok", null, PageData.Hash("block", true));
    }
}
