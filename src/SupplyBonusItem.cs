/*
 * Holds the display state of one reward on the supply bonus page as EZData Property objects
 * grouped under a Context. Each value has two accessors: the XProperty getter hands out the
 * Property object itself, and the plain getter and setter read or write the value through that
 * same object, so both routes share one store. ShowBonusList in SupplyBonusPage creates a new
 * instance for each reward, adds it to the page's Bonus collection and fills in the values that
 * reward's class needs.
 */
using EZData;
using UnityEngine;

public class SupplyBonusItem : Context
{
	/// <summary>
	/// Every field is readonly. Each Property is created once in the constructor and never
	/// replaced, so anything holding the object from an XProperty getter keeps seeing later values.
	/// </summary>
	private readonly Property<string> _privateIconProperty;
	private readonly Property<Vector3> _privateIconScaleProperty;
	/// <summary>
	/// ShowBonusList sets this to zero for every reward, and no case changes it.
	/// </summary>
	private readonly Property<Vector3> _privateIconAngleProperty;
	private readonly Property<string> _privateBonusTextureProperty;
	/// <summary>
	/// Scale of the BonusTexture image. ShowBonusList starts it at zero, and only the Gold, Cannon
	/// and Missile cases give it a nonzero value.
	/// </summary>
	private readonly Property<Vector3> _privateBonusScaleProperty;
	/// <summary>
	/// Only the Cannon and Missile cases change this rotation, setting z to 65. Every other case
	/// keeps zero.
	/// </summary>
	private readonly Property<Vector3> _privateBonusAngleProperty;
	/// <summary>
	/// Copied from the reward's amout field for every reward, whatever its class.
	/// </summary>
	private readonly Property<int> _privateBonusAmountProperty;
	/// <summary>
	/// Set to "Glow_White" for every reward, and no case changes it.
	/// </summary>
	private readonly Property<string> _privateGlowIconProperty;
	/// <summary>
	/// Only the CAD case turns this on. It goes together with Grade and CategoryColor, which are
	/// filled only in that case.
	/// </summary>
	private readonly Property<bool> _privateShowGradeProperty;
	private readonly Property<string> _privateGradeProperty;
	private readonly Property<Color> _privateCategoryColorProperty;
	/// <summary>
	/// Filled only in the CAD case, from the plane code manager, using the reward's objectID.
	/// </summary>
	private readonly Property<string> _privateCADIconProperty;
	/// <summary>
	/// Localized display name. Each case picks its own lookup: a language key, the plane short name
	/// or the weapon name.
	/// </summary>
	private readonly Property<string> _privateItemNameProperty;

	public Property<string> IconProperty
	{
		get
		{
			return this._privateIconProperty;
		}
	}

	/// <summary>
	/// Reads and writes pass straight through IconProperty, and the same pattern repeats for every
	/// value below.
	/// </summary>
	public string Icon
	{
		get
		{
			return this.IconProperty.GetValue();
		}
		set
		{
			this.IconProperty.SetValue(value);
		}
	}

	public Property<Vector3> IconScaleProperty
	{
		get
		{
			return this._privateIconScaleProperty;
		}
	}

	public Vector3 IconScale
	{
		get
		{
			return this.IconScaleProperty.GetValue();
		}
		set
		{
			this.IconScaleProperty.SetValue(value);
		}
	}

	public Property<Vector3> IconAngleProperty
	{
		get
		{
			return this._privateIconAngleProperty;
		}
	}

	public Vector3 IconAngle
	{
		get
		{
			return this.IconAngleProperty.GetValue();
		}
		set
		{
			this.IconAngleProperty.SetValue(value);
		}
	}

	public Property<string> BonusTextureProperty
	{
		get
		{
			return this._privateBonusTextureProperty;
		}
	}

	public string BonusTexture
	{
		get
		{
			return this.BonusTextureProperty.GetValue();
		}
		set
		{
			this.BonusTextureProperty.SetValue(value);
		}
	}

	public Property<Vector3> BonusScaleProperty
	{
		get
		{
			return this._privateBonusScaleProperty;
		}
	}

	public Vector3 BonusScale
	{
		get
		{
			return this.BonusScaleProperty.GetValue();
		}
		set
		{
			this.BonusScaleProperty.SetValue(value);
		}
	}

	public Property<Vector3> BonusAngleProperty
	{
		get
		{
			return this._privateBonusAngleProperty;
		}
	}

	public Vector3 BonusAngle
	{
		get
		{
			return this.BonusAngleProperty.GetValue();
		}
		set
		{
			this.BonusAngleProperty.SetValue(value);
		}
	}

	public Property<int> BonusAmountProperty
	{
		get
		{
			return this._privateBonusAmountProperty;
		}
	}

	public int BonusAmount
	{
		get
		{
			return this.BonusAmountProperty.GetValue();
		}
		set
		{
			this.BonusAmountProperty.SetValue(value);
		}
	}

	public Property<string> GlowIconProperty
	{
		get
		{
			return this._privateGlowIconProperty;
		}
	}

	public string GlowIcon
	{
		get
		{
			return this.GlowIconProperty.GetValue();
		}
		set
		{
			this.GlowIconProperty.SetValue(value);
		}
	}

	public Property<bool> ShowGradeProperty
	{
		get
		{
			return this._privateShowGradeProperty;
		}
	}

	public bool ShowGrade
	{
		get
		{
			return this.ShowGradeProperty.GetValue();
		}
		set
		{
			this.ShowGradeProperty.SetValue(value);
		}
	}

	public Property<string> GradeProperty
	{
		get
		{
			return this._privateGradeProperty;
		}
	}

	public string Grade
	{
		get
		{
			return this.GradeProperty.GetValue();
		}
		set
		{
			this.GradeProperty.SetValue(value);
		}
	}

	public Property<Color> CategoryColorProperty
	{
		get
		{
			return this._privateCategoryColorProperty;
		}
	}

	public Color CategoryColor
	{
		get
		{
			return this.CategoryColorProperty.GetValue();
		}
		set
		{
			this.CategoryColorProperty.SetValue(value);
		}
	}

	public Property<string> CADIconProperty
	{
		get
		{
			return this._privateCADIconProperty;
		}
	}

	public string CADIcon
	{
		get
		{
			return this.CADIconProperty.GetValue();
		}
		set
		{
			this.CADIconProperty.SetValue(value);
		}
	}

	public Property<string> ItemNameProperty
	{
		get
		{
			return this._privateItemNameProperty;
		}
	}

	public string ItemName
	{
		get
		{
			return this.ItemNameProperty.GetValue();
		}
		set
		{
			this.ItemNameProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Allocates all thirteen Property objects. The accessors dereference them with no null check,
	/// so a newly added value must also be created here.
	/// </summary>
	public SupplyBonusItem()
	{
		this._privateIconProperty = new Property<string>();
		this._privateIconScaleProperty = new Property<Vector3>();
		this._privateIconAngleProperty = new Property<Vector3>();
		this._privateBonusTextureProperty = new Property<string>();
		this._privateBonusScaleProperty = new Property<Vector3>();
		this._privateBonusAngleProperty = new Property<Vector3>();
		this._privateBonusAmountProperty = new Property<int>();
		this._privateGlowIconProperty = new Property<string>();
		this._privateShowGradeProperty = new Property<bool>();
		this._privateGradeProperty = new Property<string>();
		this._privateCategoryColorProperty = new Property<Color>();
		this._privateCADIconProperty = new Property<string>();
		this._privateItemNameProperty = new Property<string>();
	}
}
