/*
 * Adds a bindable festival message to the push-plane model and sends the buy action to the
 * festival plane data manager with the model's current plane code.
 */
using EZData;
/// <summary>
/// 节日推送飞机运输 数据模型
/// </summary>
public class FestivalPushPlaneModel : PushPlaneModel
{
    private readonly Property<string> _privateFestivalMsgProperty = new Property<string>();
    public  Property<string> FestivalMsgProperty { get { return _privateFestivalMsgProperty; } }
    public string FestivalMsg { get { return FestivalMsgProperty.GetValue(); } set { FestivalMsgProperty.SetValue(value); } }

    public override void ClickBuy()
    {
        DataMgrSingleton<FestivalPlaneDataMgr>.Inst.PurchasePlane(PlaneCode);
    }
}
