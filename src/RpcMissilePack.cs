/// <summary>
/// A missile launch message naming the camp, the missile properties, the target and firer strings,
/// the view ID, the side and the owning plane.
/// </summary>
public class RpcMissilePack : SerializePropertyBase
{
    public Camps camp = Camps.NULL;
    public MissileProperty missileProperty;
    public string targetStr;
    public string firerStr;
    public int viewID;
    public bool isLeft;
    public string plane;
    public string gameObjectName;

    public RpcMissilePack() : base() { }
    public RpcMissilePack(string str) : base(str) { }


}
