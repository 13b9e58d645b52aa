/*
 * Adds a dialog anchor position and a part type to the cost-row model, so a tapped raw-material
 * row can show that part's localized name and description in the general message dialog.
 */
using UnityEngine;
using EZData;

public class UIOwnPartsModel: UICostItemModel 
{

    private readonly Property<Vector3> _privatePopDialogPosProperty = new Property<Vector3>();
    public Property<Vector3> PopDialogPosProperty 
    {
        get
        {
            return _privatePopDialogPosProperty;
        }   
    }
    public Vector3 PopDialogPos 
    {
        get
        {
            return PopDialogPosProperty.GetValue();
        }
        set
        {
            PopDialogPosProperty.SetValue(value);
        }   
    }

    private readonly Property<CostType> _privatePartTypeProperty = new Property<CostType>();
    public Property<CostType> PartTypeProperty 
    {
        get
        {
            return _privatePartTypeProperty;
        }   
    }
    public CostType PartType 
    {
        get
        {
            return PartTypeProperty.GetValue();
        }
        set
        {
            PartTypeProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// Reads PartType at tap time and opens the dialog at PopDialogPos. The create model fills
    /// CostIcon, CostValue, CostScale and PartType but does not set PopDialogPos.
    /// </summary>
    public void OnTapOwnPart() 
    {
        string partsName = LocalizeUtils.GetPartsName(PartType);
        string partsDesc = LocalizeUtils.GetPartsDesc(PartType);
        GeneralMsgDialog.ShowDialog(PopDialogPos, partsName, partsDesc);
    }
}
