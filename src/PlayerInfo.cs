/*
 * Holds one combatant's identity, loadout, match counters, HP and transform. The json constructor
 * leaves all filling to SerializePropertyBase. The other two constructors fill either a spawn
 * (plane, position, rotation) or a profile identity, and leave every other field at its default:
 * null strings, zero counts and HP, a zero Vector3 and a default Quaternion.
 */
using UnityEngine;

// 对战者信息: ToString/ctor(json) 经 SerializePropertyBase 收发
public class PlayerInfo : SerializePropertyBase
{
	public string id;
	public string photonId;
	public int viewID;
	/// <summary>
	/// Field initializers run before the base constructor, so a camp written by base(json) is not
	/// overwritten by this default.
	/// </summary>
	public Camps camp = Camps.NULL;
	public string alias;
	public string playerTag;
	public string avatar;
	public string plane1;
	public string cannonName;
	public string missileName;
	public int level;
	public int vspoint;
	public int area;
	public string teamName;
	public string teamAvatar;
	public int grade;
	public int killNum;
	public int deadNum;
	public int activePlaneIdx;
	public float HP;
	public float OriginalHP;
	public Vector3 position;
	public Quaternion rotation;

	public PlayerInfo(string json) : base(json)
	{
	}

	public PlayerInfo(string plane1, Vector3 position, Quaternion rotation)
	{
		this.plane1 = plane1;
		this.position = position;
		this.rotation = rotation;
	}

	public PlayerInfo(string id, string photonId, string alias, string playerTag, string avatar, string plane1, string cannonName, string missileName,
		int level, int vspoint, int area, string teamName, string teamAvatar, int grade)
	{
		this.id = id;
		this.photonId = photonId;
		this.alias = alias;
		this.playerTag = playerTag;
		this.avatar = avatar;
		this.plane1 = plane1;
		this.cannonName = cannonName;
		this.missileName = missileName;
		this.level = level;
		this.vspoint = vspoint;
		this.area = area;
		this.teamName = teamName;
		this.teamAvatar = teamAvatar;
		this.grade = grade;
	}
}
