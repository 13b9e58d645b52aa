/*
 * Player identity and loadout for RPCs, built either from field values or from a string passed to
 * SerializePropertyBase.
 */
using UnityEngine;
using System;
[System.Serializable]
public class RpcPlayerInfoPack : SerializePropertyBase
{
    /// <summary>
    /// This is separate from userId; GameResultManager stores its tallies under ID strings.
    /// </summary>
    public string ID;//内部ID
    public Camps camp = Camps.NULL;
    public string userId;
    public string userAlias;
    public string avatar;
    public string plane1;
    public string plane2;
    public string plane3;
    public string cannonName;
    public string missileName;
    public int level;
    public int VSRating;
    public int killNum;
    public int deadNum;
    public PersonType personType;
    public int viewID;
    /// <summary>
    /// Unlike the other members, this is an auto-property holding a reference to a scene object.
    /// </summary>
    public GameObject gameObject { set; get; }

    public RpcPlayerInfoPack() : base() { }
    public RpcPlayerInfoPack(string str) : base(str) { }
    /// <summary>
    /// Every field is set except killNum and deadNum, which stay 0; viewID defaults to -1 when it
    /// is not given.
    /// </summary>
    public RpcPlayerInfoPack(
        string userId, string userAlias, string avatar,
        string plane1, string plane2, string plane3,
        string cannonName, string missileName,
        int level, int VSRating,
        PersonType personType, Camps camp, string ID, int viewID = -1
        ) : base()
    {
        this.userId = userId;
        this.userAlias = userAlias;
        this.avatar = avatar;
        this.plane1 = plane1;
        this.plane2 = plane2;
        this.plane3 = plane3;
        this.cannonName = cannonName;
        this.missileName = missileName;
        this.level = level;
        this.VSRating = VSRating;
        this.personType = personType;
        this.camp = camp;
        this.ID = ID;
        this.viewID = viewID;
    }


}
