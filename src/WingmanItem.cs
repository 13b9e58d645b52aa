/*
 * Holds display values for three wingman slots, a sprite string and an integer state for each. The
 * constants give the state values for ready, empty and locked. Each SlotStateN property stores a
 * plain int with no check that it is one of them.
 */
using EZData;
using UnityEngine;

public class WingmanItem : Context
{
    /// <summary>
    /// The states run from 1 to 3, so a value of 0 matches none of them.
    /// </summary>
    public const int SLOT_STATE_READY = 1;
    public const int SLOT_STATE_EMPTY = 2;
    public const int SLOT_STATE_LOCKED = 3;

    #region PlaneSprite1

    /// <summary>
    /// Sprite and state share a slot number, so PlaneSprite2 and SlotState2 describe the same slot.
    /// As with the other Property fields, readonly keeps one object per slot for bindings.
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

    #region SlotState1

    /// <summary>
    /// Compare this against the SLOT_STATE constants; the setter accepts any int, so a value
    /// outside 1 to 3 is stored unchanged.
    /// </summary>
    [SerializeField]
    private readonly Property<int> _privateSlotState1Property = new Property<int>();
    public Property<int> SlotState1Property
    {
        get { return _privateSlotState1Property; }
    }
    public int SlotState1
    {
        get { return SlotState1Property.GetValue(); }
        set { SlotState1Property.SetValue(value); }
    }
    #endregion


    #region SlotState2

    [SerializeField]
    private readonly Property<int> _privateSlotState2Property = new Property<int>();
    public Property<int> SlotState2Property
    {
        get { return _privateSlotState2Property; }
    }
    public int SlotState2
    {
        get { return SlotState2Property.GetValue(); }
        set { SlotState2Property.SetValue(value); }
    }
    #endregion


    #region SlotState3

    [SerializeField]
    private readonly Property<int> _privateSlotState3Property = new Property<int>();
    public Property<int> SlotState3Property
    {
        get { return _privateSlotState3Property; }
    }
    public int SlotState3
    {
        get { return SlotState3Property.GetValue(); }
        set { SlotState3Property.SetValue(value); }
    }
    #endregion

    
}
