/*
 * Holds the display values for one entry in a prepare view: a name, an avatar string, an integer
 * point value, missile, alternate missile and cannon sprite strings, three plane sprite and name
 * pairs, and a readiness flag. Each value lives in its own EZData Property object and can be
 * reached two ways. The XProperty getter returns the object itself, for binding. The plain get/set
 * wrapper calls GetValue and SetValue on that same object. Nothing here computes or checks values,
 * so whoever fills the item sets each one.
 */
using UnityEngine;
using MyDebug;
using EZData;

public class AntiWarshipPrepareItem: Context
{
    #region Name

    /// <summary>
    /// The field is readonly and set once at construction, so NameProperty hands out the same
    /// Property object for the item's whole life. A value written through Name later still reaches
    /// anything already holding that object, and the same pattern repeats for each field below.
    /// </summary>
    [SerializeField]
    private readonly Property<string> _privateNameProperty = new Property<string>();
    /// <summary>
    /// Returns the Property itself rather than its value, so callers can hold or bind to it; use
    /// Name to read or write the plain string.
    /// </summary>
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }
    #endregion


    #region Avatar

    [SerializeField]
    private readonly Property<string> _privateAvatarProperty = new Property<string>();
    public Property<string> AvatarProperty
    {
        get { return _privateAvatarProperty; }
    }
    public string Avatar
    {
        get { return AvatarProperty.GetValue(); }
        set { AvatarProperty.SetValue(value); }
    }
    #endregion


    #region VsPoint

    /// <summary>
    /// VsPoint is the item's only int value; the setter stores the number as given with no range
    /// check, so a negative or any other int passes through unchanged.
    /// </summary>
    [SerializeField]
    private readonly Property<int> _privateVsPointProperty = new Property<int>();
    public Property<int> VsPointProperty
    {
        get { return _privateVsPointProperty; }
    }
    public int VsPoint
    {
        get { return VsPointProperty.GetValue(); }
        set { VsPointProperty.SetValue(value); }
    }
    #endregion


    #region MissileSprite

    /// <summary>
    /// Missile, alternate missile and cannon each take a single sprite string, while planes come in
    /// three numbered sprite and name slots below.
    /// </summary>
    [SerializeField]
    private readonly Property<string> _privateMissileSpriteProperty = new Property<string>();
    public Property<string> MissileSpriteProperty
    {
        get { return _privateMissileSpriteProperty; }
    }
    public string MissileSprite
    {
        get { return MissileSpriteProperty.GetValue(); }
        set { MissileSpriteProperty.SetValue(value); }
    }
    #endregion


    #region MissileGrSprite

    [SerializeField]
    private readonly Property<string> _privateMissileGrSpriteProperty = new Property<string>();
    public Property<string> MissileGrSpriteProperty
    {
        get { return _privateMissileGrSpriteProperty; }
    }
    public string MissileGrSprite
    {
        get { return MissileGrSpriteProperty.GetValue(); }
        set { MissileGrSpriteProperty.SetValue(value); }
    }
    #endregion


    #region CannonSprite

    [SerializeField]
    private readonly Property<string> _privateCannonSpriteProperty = new Property<string>();
    public Property<string> CannonSpriteProperty
    {
        get { return _privateCannonSpriteProperty; }
    }
    public string CannonSprite
    {
        get { return CannonSpriteProperty.GetValue(); }
        set { CannonSpriteProperty.SetValue(value); }
    }
    #endregion


    #region PlaneSprite1

    /// <summary>
    /// Plane slots are numbered 1 to 3 with no collection behind them; PlaneSprite1 pairs with
    /// PlaneName1 and so on, and a fourth plane would need new properties here.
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


    #region PlaneName1

    [SerializeField]
    private readonly Property<string> _privatePlaneName1Property = new Property<string>();
    public Property<string> PlaneName1Property
    {
        get { return _privatePlaneName1Property; }
    }
    public string PlaneName1
    {
        get { return PlaneName1Property.GetValue(); }
        set { PlaneName1Property.SetValue(value); }
    }
    #endregion


    #region PlaneName2

    [SerializeField]
    private readonly Property<string> _privatePlaneName2Property = new Property<string>();
    public Property<string> PlaneName2Property
    {
        get { return _privatePlaneName2Property; }
    }
    public string PlaneName2
    {
        get { return PlaneName2Property.GetValue(); }
        set { PlaneName2Property.SetValue(value); }
    }
    #endregion


    #region PlaneName3

    [SerializeField]
    private readonly Property<string> _privatePlaneName3Property = new Property<string>();
    public Property<string> PlaneName3Property
    {
        get { return _privatePlaneName3Property; }
    }
    public string PlaneName3
    {
        get { return PlaneName3Property.GetValue(); }
        set { PlaneName3Property.SetValue(value); }
    }
    #endregion


    #region Readying

    /// <summary>
    /// Readying is the item's only bool; it is stored as given, and nothing in this class derives
    /// it from the other values.
    /// </summary>
    [SerializeField]
    private readonly Property<bool> _privateReadyingProperty = new Property<bool>();
    public Property<bool> ReadyingProperty
    {
        get { return _privateReadyingProperty; }
    }
    public bool Readying
    {
        get { return ReadyingProperty.GetValue(); }
        set { ReadyingProperty.SetValue(value); }
    }
    #endregion

}
