/// <summary>
/// Forwards requests to Server.HandRequest, passing true from Request and false from
/// RequestWithoutMask, and returns its result.
/// </summary>
public class Client : MonoSingleton<Client>
{
	/// <summary>
	/// 带遮罩的请求
	/// </summary>
	public bool Request (string method, params object[] values)
	{
		return MonoSingleton<Server>.inst.HandRequest (true, method, values);
	}

	/// <summary>
	/// 不带遮罩的请求
	/// </summary>
	public bool RequestWithoutMask (string method, params object[] values)
	{
		return MonoSingleton<Server>.inst.HandRequest (false, method, values);
	}

	public override void Release ()
	{
	}
}
