
/// <summary>
/// Fills the resource base info popup when it is brought in. The PageData must hold a
/// MapBuilding_Boss under "BuildingData": its matchLevel selects the production data, and its posId
/// gives the name, hint and large icon. Capacity is shown as is. The rate is shown as 1/N hours
/// when the interval is at least 3600 seconds, so 7200 gives "1/2". Otherwise it is shown as a
/// count per hour, so 600 gives "6/1".
/// </summary>
public class ResourceBaseInfoPage : BasePage
{
    private ResourceBaseInfoPageModel model;

    private void Awake()
    {
        this.model = new ResourceBaseInfoPageModel(this);
        View.SetContext(this.model);
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        MapBuilding_Boss building = (MapBuilding_Boss) data["BuildingData"];
        Map_ResourcesProduceData resProductInfo = DataMgrSingleton<Map_ResourceProduceMgr>.Inst.
            GetResourcesProduceData(building.matchLevel);
        model.Title = LocalizeUtils.GetResourceBaseName(building.posId);
        model.Tip = LocalizeUtils.GetResourceBaseHint(building.posId);
        model.StorageValue = resProductInfo.capacity + string.Empty;

        if (resProductInfo.interval >= 3600)
        {
            int timeInSeconds = resProductInfo.interval / 3600;
            model.SpeedValue = "1/" + timeInSeconds + " " + MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Hours");
        }
        else
        {
            int countPerHour = 3600 / resProductInfo.interval;
            model.SpeedValue =  countPerHour + "/1 " + MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Hours");
        }

        model.Icon = UIDataUtils.GetResourceBaseBuildingIcon_Big(building.posId);
    }
}
