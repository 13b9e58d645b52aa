/// <summary>
/// Base class whose objects are filled from a string and turned back into one by CYBEVIO.Utils.
/// </summary>
public class SerializePropertyBase
{
	public SerializePropertyBase()
	{
	}

	public SerializePropertyBase(string str)
	{
		CYBEVIO.Utils.NetStringConstruct(this, str);
	}

	/// <summary>
	/// 将PropertyPack对象转成字符串
	/// </summary>
	public override string ToString()
	{
		return CYBEVIO.Utils.NetToString(this);
	}
}
