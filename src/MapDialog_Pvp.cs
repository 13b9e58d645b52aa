// PVP 建筑的弹出框: 左按钮 1V1, 右按钮 2V2
public class MapDialog_Pvp : MapDialog_Common
{
    public void BindBuilding(UIMapBuilding_Pvp building)
    {
        TitleProperty.SetValue(building.model.Name);
        SetCallback(building, building.OnTapVersus1V1, building.OnTapVersus2V2);
    }
}
