/*
 * Holds the text and texture values for one mission in a prepare view: mission name, ship level,
 * ship amount, a mission texture string, and three plane count and plane sprite pairs. Each value
 * lives in a readonly EZData Property object. That object is exposed directly, for binding, and
 * through a get/set wrapper that calls GetValue and SetValue on it. Every value is typed string,
 * counts included, so any number formatting happens before it is set here.
 */
using UnityEngine;
using MyDebug;
using EZData;

public class AntiWarshipPrepareMissionInfo: Context
{
    #region MissionName

    /// <summary>
    /// Readonly keeps one Property object per field for the item's lifetime, so a binding taken
    /// from MissionNameProperty keeps seeing values later written through MissionName.
    /// </summary>
    [SerializeField]
    private readonly Property<string> _privateMissionNameProperty = new Property<string>();
    public Property<string> MissionNameProperty
    {
        get { return _privateMissionNameProperty; }
    }
    public string MissionName
    {
        get { return MissionNameProperty.GetValue(); }
        set { MissionNameProperty.SetValue(value); }
    }
    #endregion


    #region ShipLevel

    /// <summary>
    /// ShipLevel is a string, not an int; the setter stores any text unchanged, a bare number or a
    /// labelled one, and nothing here parses it.
    /// </summary>
    [SerializeField]
    private readonly Property<string> _privateShipLevelProperty = new Property<string>();
    public Property<string> ShipLevelProperty
    {
        get { return _privateShipLevelProperty; }
    }
    public string ShipLevel
    {
        get { return ShipLevelProperty.GetValue(); }
        set { ShipLevelProperty.SetValue(value); }
    }
    #endregion


    #region WarshipMissionTexture

    [SerializeField]
    private readonly Property<string> _privateWarshipMissionTextureProperty = new Property<string>();
    public Property<string> WarshipMissionTextureProperty
    {
        get { return _privateWarshipMissionTextureProperty; }
    }
    public string WarshipMissionTexture
    {
        get { return WarshipMissionTextureProperty.GetValue(); }
        set { WarshipMissionTextureProperty.SetValue(value); }
    }
    #endregion


    #region ShipAmount

    /// <summary>
    /// ShipAmount, like the plane counts below, is text; no code here parses or sums it, so
    /// comparing amounts needs the source numbers rather than these strings.
    /// </summary>
    [SerializeField]
    private readonly Property<string> _privateShipAmountProperty = new Property<string>();
    public Property<string> ShipAmountProperty
    {
        get { return _privateShipAmountProperty; }
    }
    public string ShipAmount
    {
        get { return ShipAmountProperty.GetValue(); }
        set { ShipAmountProperty.SetValue(value); }
    }
    #endregion


    #region PlaneCnt1

    /// <summary>
    /// PlaneCnt1 to PlaneCnt3 line up by number with PlaneSprite1 to PlaneSprite3, so slot 2's
    /// count belongs with slot 2's sprite.
    /// </summary>
    [SerializeField]
    private readonly Property<string> _privatePlaneCnt1Property = new Property<string>();
    public Property<string> PlaneCnt1Property
    {
        get { return _privatePlaneCnt1Property; }
    }
    public string PlaneCnt1
    {
        get { return PlaneCnt1Property.GetValue(); }
        set { PlaneCnt1Property.SetValue(value); }
    }
    #endregion


    #region PlaneCnt2

    [SerializeField]
    private readonly Property<string> _privatePlaneCnt2Property = new Property<string>();
    public Property<string> PlaneCnt2Property
    {
        get { return _privatePlaneCnt2Property; }
    }
    public string PlaneCnt2
    {
        get { return PlaneCnt2Property.GetValue(); }
        set { PlaneCnt2Property.SetValue(value); }
    }
    #endregion


    #region PlaneCnt3

    [SerializeField]
    private readonly Property<string> _privatePlaneCnt3Property = new Property<string>();
    public Property<string> PlaneCnt3Property
    {
        get { return _privatePlaneCnt3Property; }
    }
    public string PlaneCnt3
    {
        get { return PlaneCnt3Property.GetValue(); }
        set { PlaneCnt3Property.SetValue(value); }
    }
    #endregion


    #region PlaneSprite1

    /// <summary>
    /// Same three-slot layout as the plane sprites in AntiWarshipPrepareItem, but here each sprite
    /// pairs with a count rather than a name.
    /// </summary>
    [SerializeField]
    private readonly Property<string> _privatePlaneSprite1Property = new Property<string>();
    public Property<string> PlaneSprite1Property
    {
        get { return _privatePlaneSprite1Property; }
    }
    public string PlaneSprite1
    {
        get { return PlaneSprite1Property.GetValue(); }
        set { PlaneSprite1Property.SetValue(value); }
    }
    #endregion


    #region PlaneSprite2

    [SerializeField]
    private readonly Property<string> _privatePlaneSprite2Property = new Property<string>();
    public Property<string> PlaneSprite2Property
    {
        get { return _privatePlaneSprite2Property; }
    }
    public string PlaneSprite2
    {
        get { return PlaneSprite2Property.GetValue(); }
        set { PlaneSprite2Property.SetValue(value); }
    }
    #endregion


    #region PlaneSprite3

    [SerializeField]
    private readonly Property<string> _privatePlaneSprite3Property = new Property<string>();
    public Property<string> PlaneSprite3Property
    {
        get { return _privatePlaneSprite3Property; }
    }
    public string PlaneSprite3
    {
        get { return PlaneSprite3Property.GetValue(); }
        set { PlaneSprite3Property.SetValue(value); }
    }
    #endregion

}
