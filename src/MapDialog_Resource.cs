/*
 * Binding fills the title, the resource icon and an amount label from the building, and installs
 * the collect and info callbacks.
 */
using EZData;

// 资源基地的弹出框: 显示产出的资源与存量; 左按钮收集, 右按钮看基地信息
public class MapDialog_Resource : MapDialog_Common
{
    public readonly Property<string> IconProperty = new Property<string>();
    public readonly Property<string> AmountProperty = new Property<string>();

    public UIMapBuilding_Resource BuildingItem { get; private set; }

    public void BindBuilding(UIMapBuilding_Resource building)
    {
        BuildingItem = building;
        int capacity = DataMgrSingleton<Map_ResourceProduceMgr>.Inst.GetResourcesProduceData(building.BuildingData.matchLevel).capacity;
        TitleProperty.SetValue(building.model.Name);
        IconProperty.SetValue(UIDataUtils.GetCostSmallSprite(building.ResourceType));
        // The amount is clamped to the capacity of the building's match level: 1500 produced with
        // a capacity of 1200 shows "1200/1200".
        AmountProperty.SetValue(UnityEngine.Mathf.Min(building.CalcResourceAmount(), capacity) + "/" + capacity);
        // The lambda captures this building, so the info page shows the data of the building bound
        // by this call.
        SetCallback(building, building.CollectResource, () =>
        {
            MonoSingleton<PageController>.inst.ShowPopPage("ResourceBaseInfoPage", PageData.Hash("BuildingData", building.BuildingData));
        });
    }
}
