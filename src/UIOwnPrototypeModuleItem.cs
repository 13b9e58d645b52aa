/*
 * Extends the price entry with a dialog position and a cost type, so an owned-part entry can show
 * its own info popup. PremiumPageLogic.RefreshOwnParts sets PMType along with the inherited cost
 * fields. OnTapOwnPart looks up the localized name and description for PMType and opens a
 * GeneralMsgDialog at PopDialogPos with direction Top.
 */
using EZData;
using UnityEngine;

public class UIOwnPrototypeModuleItem : PremiumCostModel
{
  private readonly Property<Vector3> _privatePopDialogPosProperty = new Property<Vector3>();
  private readonly Property<CostType> _privatePMTypeProperty = new Property<CostType>();

  public Property<Vector3> PopDialogPosProperty
  {
    get
    {
      return this._privatePopDialogPosProperty;
    }
  }

  public Vector3 PopDialogPos
  {
    get
    {
      return ((Variant<Vector3>) this.PopDialogPosProperty).GetValue();
    }
    set
    {
      ((Variant<Vector3>) this.PopDialogPosProperty).SetValue(value);
    }
  }

  public Property<CostType> PMTypeProperty
  {
    get
    {
      return this._privatePMTypeProperty;
    }
  }

  public CostType PMType
  {
    get
    {
      return ((Variant<CostType>) this.PMTypeProperty).GetValue();
    }
    set
    {
      ((Variant<CostType>) this.PMTypeProperty).SetValue(value);
    }
  }

  public void OnTapOwnPart()
  {
    string name = LocalizeUtils.GetPrototypeModuleName(this.PMType);
    string desc = LocalizeUtils.GetPrototypeModuleDesc(this.PMType);
    GeneralMsgDialog.ShowDialog(this.PopDialogPos, name, desc, PopMsgDialogDirection.Top);
  }
}
