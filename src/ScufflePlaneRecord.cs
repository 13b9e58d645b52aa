/// <summary>
/// Records one plane in a scuffle: Id, BindObjName, Alais, PlaneCode, and its Kills and Deaths
/// counts.
/// </summary>
public class ScufflePlaneRecord
{
	public string Id;
	public string BindObjName;
	public string Alais;
	public string PlaneCode;
	public int Kills;
	public int Deaths;
}
