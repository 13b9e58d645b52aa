/*
 * Holds the bindable state for the premium icon widget: the current icon's sprite name and scale,
 * whether premiums are shown at all, and whether the new-premium marker is on.
 * PremiumIconAniMainPage writes all four properties. ShowPremiumPage opens the "PremiumPage2"
 * popup with no page data.
 */
using EZData;
using UnityEngine;

public class PremiumIconAniModel : CommonModel
{
  private readonly Property<string> _privateIconProperty = new Property<string>();
  private readonly Property<Vector3> _privateIconScaleProperty = new Property<Vector3>();
  private readonly Property<bool> _privateIsPremiumVisibleProperty = new Property<bool>();
  private readonly Property<bool> _privateIsNewUnlockPremiumProperty = new Property<bool>();

  public Property<string> IconProperty
  {
    get
    {
      return this._privateIconProperty;
    }
  }

  public string Icon
  {
    get
    {
      return ((Variant<string>) this.IconProperty).GetValue();
    }
    set
    {
      ((Variant<string>) this.IconProperty).SetValue(value);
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
      return ((Variant<Vector3>) this.IconScaleProperty).GetValue();
    }
    set
    {
      ((Variant<Vector3>) this.IconScaleProperty).SetValue(value);
    }
  }

  public Property<bool> IsPremiumVisibleProperty
  {
    get
    {
      return this._privateIsPremiumVisibleProperty;
    }
  }

  public bool IsPremiumVisible
  {
    get
    {
      return ((Variant<bool>) this.IsPremiumVisibleProperty).GetValue();
    }
    set
    {
      ((Variant<bool>) this.IsPremiumVisibleProperty).SetValue(value);
    }
  }

  public Property<bool> IsNewUnlockPremiumProperty
  {
    get
    {
      return this._privateIsNewUnlockPremiumProperty;
    }
  }

  /// <summary>
  /// True only while premiums are visible and the premium page has not yet been checked.
  /// PremiumIconAniMainPage updates it once per second.
  /// </summary>
  public bool IsNewUnlockPremium
  {
    get
    {
      return ((Variant<bool>) this.IsNewUnlockPremiumProperty).GetValue();
    }
    set
    {
      ((Variant<bool>) this.IsNewUnlockPremiumProperty).SetValue(value);
    }
  }

  public void ShowPremiumPage()
  {
    MonoSingleton<PageController>.inst.ShowPopPage("PremiumPage2", (PageData) null);
  }
}
