/// <summary>
/// Plain data: VProS, the range from accTimeMin to accTimeMax and an easing type, with no logic.
/// </summary>
public class AccDecParams
{
	public float VProS;
	public float accTimeMax;
	public float accTimeMin;
	public EasingCurvesUtil.EaseType accTimeEaseType;
}
