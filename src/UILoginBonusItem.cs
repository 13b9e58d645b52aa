/*
 * A bindable view model for one login bonus cell. BindLoginBonusInfo turns a LoginBonusInfo into
 * an amount label, a name, an icon path or sprite, an icon type, and scale and rotation for the
 * icon. The values depend on the bonus category, and for some categories on its hash.
 * LoginBonusPage reuses instances across refreshes, so each bind resets scale and angle first.
 */
using EZData;
using UnityEngine;

public class UILoginBonusItem : Context
{
	#region Context
	readonly Property<string> _privateBonusNameProperty = new Property<string>();
	public Property<string> BonusNameProperty { get { return _privateBonusNameProperty; } }

	public string BonusName {
		get {
			return BonusNameProperty.GetValue ();
		}
		set {
			BonusNameProperty.SetValue (value);
		}
	}


	readonly Property<string> _privateBonusAmountProperty = new Property<string>();
	public Property<string> BonusAmountProperty { get { return _privateBonusAmountProperty; } }

	public string BonusAmount {
		get {
			return BonusAmountProperty.GetValue ();
		}
		set {
			BonusAmountProperty.SetValue (value);
		}
	}


	readonly Property<string> _privateBonusIconProperty = new Property<string>();
	public Property<string> BonusIconProperty { get { return _privateBonusIconProperty; } }

	public string BonusIcon {
		get {
			return BonusIconProperty.GetValue ();
		}
		set {
			BonusIconProperty.SetValue (value);
		}
	}


	readonly Property<Vector3> _privateBonusIconScaleProperty = new Property<Vector3>();
	public Property<Vector3> BonusIconScaleProperty { get { return _privateBonusIconScaleProperty; } }

	public Vector3 BonusIconScale {
		get {
			return BonusIconScaleProperty.GetValue ();
		}
		set {
			BonusIconScaleProperty.SetValue (value);
		}
	}


	readonly Property<Vector3> _privateBonusIconAngleProperty = new Property<Vector3>();
	public Property<Vector3> BonusIconAngleProperty { get { return _privateBonusIconAngleProperty; } }

	public Vector3 BonusIconAngle {
		get {
			return BonusIconAngleProperty.GetValue ();
		}
		set {
			BonusIconAngleProperty.SetValue (value);
		}
	}


	readonly Property<int> _privateBonusIconTypeProperty = new Property<int>();
	public Property<int> BonusIconTypeProperty { get { return _privateBonusIconTypeProperty; } }

	public int BonusIconType {
		get {
			return BonusIconTypeProperty.GetValue ();
		}
		set {
			BonusIconTypeProperty.SetValue (value);
		}
	}

	#endregion

	public void BindLoginBonusInfo(LoginBonusInfo info)
	{
		// A null info leaves every value from the previous binding unchanged.
		if (info == null)
			return;

		// The reset matters because items are reused, so an earlier weapon's rotation or a part's
		// scale would otherwise carry over.
		BonusIconScale = Vector3.one;
		BonusIconAngle = Vector3.zero;

		// For example, num 100 shows as "x 100".
		BonusAmount = "x " + info.num;

		switch (info.bonusCategory)
		{
			case LoginBonusCategory.Money:
				// Only "gold" and "diamond" are handled. Any other money hash keeps the icon, icon
				// type and name from an earlier binding.
				if (info.hash == "gold")
				{
					// In this method, type 2 goes with texture paths and type 1 goes with sprites
					// from GetCostSprite.
					BonusIconType = 2;
					BonusIcon = "Texture/11_IAP/Icon_GoldPile_1";
					BonusName = LocalizeUtils.GetCostTypeName(CostType.gold);
				}
				else if (info.hash == "diamond")
				{
					BonusIconType = 2;
					BonusIcon = "Texture/11_IAP/Diamond_Big";
					BonusName = LocalizeUtils.GetCostTypeName(CostType.diamond);
				}
				break;
			case LoginBonusCategory.Chip:
				// Every chip bonus shows as T1, whatever its hash.
				BonusIconType = 1;
				BonusIcon = UIDataUtils.GetCostSprite(CostType.T1);
				BonusName = LocalizeUtils.GetCostTypeName(CostType.T1);
				break;
			case LoginBonusCategory.Parts:
				BonusIconType = 1;
				BonusIcon = UIDataUtils.GetCostSprite(info.hash);
				// Part sprites are drawn 1.5 times larger.
				BonusIconScale = new Vector3(1.5f, 1.5f, 1.5f);
				BonusName = LocalizeUtils.GetCostTypeName(CostHelper.ConvertCostType(info.hash));
				break;
			case LoginBonusCategory.Cannon:
				BonusIconType = 2;
				BonusIcon = UIDataUtils.GetWeaponTexture(info.hash);
				// Weapon textures are turned 65 degrees around z and shrunk to 0.55. The cannon
				// and missile branches set the same values.
				BonusIconAngle = new Vector3(0, 0, 65);
				BonusIconScale = new Vector3(0.55f, 0.55f, 0.55f);
				BonusName = LocalizeUtils.GetWeaponName(info.hash);
				break;
			case LoginBonusCategory.Missile:
				BonusIconType = 2;
				BonusIcon = UIDataUtils.GetWeaponTexture(info.hash);
				BonusIconAngle = new Vector3(0, 0, 65);
				BonusIconScale = new Vector3(0.55f, 0.55f, 0.55f);
				BonusName = LocalizeUtils.GetWeaponName(info.hash);
				break;
		}
	}
}
