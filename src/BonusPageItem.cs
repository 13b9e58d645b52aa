/*
 * Holds the bindable data for one bonus entry: three strings for icon, amount and type, and two
 * Vector3 values for icon scale and angle. Each value lives in its own Property object. A public
 * accessor hands out that object for binding, and a plain property reads and writes through
 * GetValue and SetValue, so changes made either way land in the same store.
 */
using EZData;
using UnityEngine;

public class BonusPageItem : Context
{
    /// <summary>
    /// Each field is readonly and set at construction, so anything holding a Property object keeps
    /// the same instance for the item's lifetime.
    /// </summary>
    private readonly Property<string> _privateBonusIconProperty = new Property<string>();
    private readonly Property<string> _privateBonusAmountProperty = new Property<string>();
    private readonly Property<string> _privateBonusTypeProperty = new Property<string>();
    private readonly Property<Vector3> _privateIconScaleProperty = new Property<Vector3>();
    private readonly Property<Vector3> _privateIconAngleProperty = new Property<Vector3>();

    public Property<string> BonusIconProperty
    {
        get { return _privateBonusIconProperty; }
    }

    public string BonusIcon
    {
        get { return BonusIconProperty.GetValue(); }
        set { BonusIconProperty.SetValue(value); }
    }

    public Property<string> BonusAmountProperty
    {
        get { return _privateBonusAmountProperty; }
    }

    public string BonusAmount
    {
        get { return BonusAmountProperty.GetValue(); }
        set { BonusAmountProperty.SetValue(value); }
    }

    public Property<string> BonusTypeProperty
    {
        get { return _privateBonusTypeProperty; }
    }

    public string BonusType
    {
        get { return BonusTypeProperty.GetValue(); }
        set { BonusTypeProperty.SetValue(value); }
    }

    public Property<Vector3> IconScaleProperty
    {
        get { return _privateIconScaleProperty; }
    }

    public Vector3 IconScale
    {
        get { return IconScaleProperty.GetValue(); }
        set { IconScaleProperty.SetValue(value); }
    }

    public Property<Vector3> IconAngleProperty
    {
        get { return _privateIconAngleProperty; }
    }

    public Vector3 IconAngle
    {
        get { return IconAngleProperty.GetValue(); }
        set { IconAngleProperty.SetValue(value); }
    }
}
