/*
 * Batches requests. Each request that passes the local check is queued, and the first request put
 * into an empty queue schedules a Flush for the next frame, so every request made in that frame is
 * posted in one call. HandRequest, Flush and ClearRPCData all share the rpcData queue and the
 * masked flag. The mask page is shown at most once until a Flush or ClearRPCData hides it again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 请求的收发: 请求先由 RPCModelClient 的同名方法在本地处理(返回 false 则不发), 再按 JSON-RPC 每帧合并发给服务器,
/// 服务器的回应按方法名交给 RPCModelServer; 带遮罩的请求在途中显示 MaskPage
/// </summary>
public class Server : MonoSingleton<Server>
{
	List<object> rpcData = new List<object>();
	bool masked;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public bool HandRequest(bool mask, string method, object[] values)
	{
		MethodInfo local = typeof(RPCModelClient).GetMethod(method);
		// If RPCModelClient has no method with this name, the local step is skipped. If the method
		// returns false, the request is dropped and is neither queued nor sent.
		if (local != null && !(bool)local.Invoke(MonoSingleton<RPCModelClient>.inst, values))
		{
			return false;
		}
		rpcData.Add(JsonRPC.ConstructJSONRPC(method, MonoBehaviourSingleton<TimeManager>.inst.ServerTime, values));
		if (mask && !masked)
		{
			masked = true;
			MonoSingleton<PageController>.inst.ShowPopPage("MaskPage", PageData.Hash("depth", PageController.TopDepth, "block", true, "circle", true));
		}
		// Only the request that makes the count 1 starts the coroutine; later requests join that
		// same pending batch.
		if (rpcData.Count == 1)
		{
			StartCoroutine(SendNextFrame());
		}
		return true;
	}

	IEnumerator SendNextFrame()
	{
		yield return null;
		Flush();
	}

	/// <summary>
	/// 立即发出积攒的请求
	/// </summary>
	public void Flush()
	{
		// The queue is empty here when a direct Flush or ClearRPCData ran before the scheduled
		// call.
		if (rpcData.Count == 0)
		{
			return;
		}
		string batch = MiniJSON.Json.Serialize(rpcData);
		// The queue is emptied before posting, so any requests raised while replies are parsed
		// start a new batch and schedule their own send.
		rpcData.Clear();
		// The reply is cast to a JSON array, and each element is handed to RPCModelServer in
		// order.
		foreach (object reply in (List<object>)MiniJSON.Json.Deserialize(GameServer.Post(batch)))
		{
			JsonRPC.ParseJSONRPC(MonoSingleton<RPCModelServer>.inst, reply.ToString());
		}
		HideMask();
	}

	/// <summary>
	/// 切换账号时丢弃未发出的请求
	/// </summary>
	public void ClearRPCData()
	{
		rpcData.Clear();
		HideMask();
	}

	void HideMask()
	{
		if (masked)
		{
			masked = false;
			MonoSingleton<PageController>.inst.HidePage("MaskPage");
		}
	}

	public override void Release()
	{
	}
}
