// 火炮属性: ToString/ctor(string) 经 SerializePropertyBase 收发
public class CannonProperty : SerializePropertyBase
{
	public string name;
	public float damage;
	public float pierceDamage;
	public float pierceDamageProb;
	public float colliderSize;
	public float distance;
	public float speed;
	public float sparkInterval;
	public float hotTime;
	public float coldTime;
	public float nowHotTime;
	public float nowColdTime;
	public bool isHot;
	public bool isReloaded = true;
	public int count;

	/// <summary>
	/// Leaves every field at its type default, except isReloaded, which starts true.
	/// </summary>
	public CannonProperty()
	{
	}

	/// <summary>
	/// Hands the serialized text to SerializePropertyBase; this class adds no parsing of its own.
	/// </summary>
	public CannonProperty(string str) : base(str)
	{
	}
}
