using System.Collections.Generic;

/// <summary>
/// Config for one weapon: its code, type, id, flat attribute bonuses, and extra attributes that
/// each carry a value and a probability. A missing attribute reads as 0, and a missing extra
/// returns a new ExtraAttr with both fields 0.
/// </summary>
public class WeaponProperty
{
	public class ExtraAttr
	{
		public float value;
		public float prob;
	}

	public string code;
	public WeaponType weaponType;
	public int id;
	public Dictionary<WeaponPropertyType, float> attrs = new Dictionary<WeaponPropertyType, float>();
	public Dictionary<WeaponPropertyType, ExtraAttr> extraAttrs = new Dictionary<WeaponPropertyType, ExtraAttr>();

	public int GetId()
	{
		return id;
	}

	public float GetAttrValue(WeaponPropertyType type)
	{
		float value;
		attrs.TryGetValue(type, out value);
		return value;
	}

	public ExtraAttr GetExtraAttrValue(WeaponPropertyType type)
	{
		ExtraAttr attr;
		return extraAttrs.TryGetValue(type, out attr) ? attr : new ExtraAttr();
	}
}
