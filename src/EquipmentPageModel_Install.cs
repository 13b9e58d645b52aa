/*
 * Shows the equipment slots of one selected plane as four groups in a fixed order: engine, armor,
 * radar and crane. Refresh can take a new plane name and then rebinds every group through
 * BindEquipType. RereshCurrentAciveEquipment only updates what each group shows as its installed
 * item. Both loops reuse groups by index and create any that are missing, so the position of a
 * group in ItemsGroup always matches its position in the type array. A plane must be chosen, by
 * SelectCurrentPlane or by Refresh, before the groups are bound.
 */
using EZData;

public class EquipmentPageModel_Install : Context
{
    private readonly Collection<UIEquipmentPlaneItem> _privateOwnPlanes =
        new Collection<UIEquipmentPlaneItem>(false);
    
    public Collection<UIEquipmentPlaneItem> OwnPlanes
    {
        get { return _privateOwnPlanes; }
    }

    private readonly Collection<UIInstallEquipmentGroup> _privateItemsGroup = 
        new Collection<UIInstallEquipmentGroup>(false);

    public Collection<UIInstallEquipmentGroup> ItemsGroup
    {
        get { return _privateItemsGroup; }
    }

    /// <summary>
    /// Shared by both refresh paths. It stays null until SelectCurrentPlane or Refresh sets it.
    /// </summary>
    private string selectedPlane;

    /// <summary>
    /// 选中为当前的飞机
    /// </summary>
    public void SelectCurrentPlane()
    {
        this.selectedPlane = MonoSingleton<Han>.inst.currentPlaneName;
    }

    public void Refresh(EquipmentType eType, string selectedPlane = null)
    {
        // A null or empty argument keeps the previous selection, so a call such as Refresh(type)
        // rebinds the groups to the same plane.
        if (!string.IsNullOrEmpty(selectedPlane))
        {
            this.selectedPlane = selectedPlane;
        }
        
        RefreshItemsGroup();
    }

    private void RefreshItemsGroup()
    {
        var equipTypes = new EquipmentType[]
        {
            EquipmentType.engine,
            EquipmentType.armor,
            EquipmentType.radar,
            EquipmentType.crane,
        };

        for (int i = 0; i < equipTypes.Length; i++)
        {
            UIInstallEquipmentGroup group = null;
            // Groups are reused by position. A group is created only the first time its index is
            // reached, so repeated refreshes never grow the list past four.
            if (ItemsGroup.Count > i)
            {
                group = ItemsGroup.GetItem(i);
            }
            else
            {
                group = new UIInstallEquipmentGroup();
                ItemsGroup.Add(group);
            }
            group.BindEquipType(selectedPlane, equipTypes[i]);
        }
    }

    /// <summary>
    /// 仅刷新当前装备的提示
    /// </summary>
    public void RereshCurrentAciveEquipment()
    {
        var equipTypes = new EquipmentType[]
        {
            EquipmentType.engine,
            EquipmentType.armor,
            EquipmentType.radar,
            EquipmentType.crane,
        };

        for (int i = 0; i < equipTypes.Length; i++)
        {
            UIInstallEquipmentGroup group = null;
            if (ItemsGroup.Count > i)
            {
                group = ItemsGroup.GetItem(i);
            }
            else
            {
                group = new UIInstallEquipmentGroup();
                ItemsGroup.Add(group);
            }
            // This updates the installed-item display only. Each group uses the plane it received
            // in an earlier BindEquipType, so Refresh should run first for groups to hold a plane.
            group.RereshCurrentAciveEquipment(equipTypes[i]);
        }
    }
}
