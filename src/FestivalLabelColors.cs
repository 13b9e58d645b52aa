/*
 * Looks up a holiday's title and message color schemes by name and applies them to two labels.
 * Each gradient top, gradient bottom, base and outline color is copied only when the scheme
 * reports it as set; otherwise the label keeps its existing color.
 */
using UnityEngine;

public class FestivalLabelColors : MonoBehaviour
{
	public UILabel title;

	public UILabel msg;

	public void SetHolidayName(string holidayName)
	{
		FestivalColorSchemeMgr.ColorScheme titleScheme = DataMgrSingleton<FestivalColorSchemeMgr>.Inst.GetTitleColorScheme(holidayName);
		FestivalColorSchemeMgr.ColorScheme msgScheme = DataMgrSingleton<FestivalColorSchemeMgr>.Inst.GetMsgColorScheme(holidayName);
		SetColor(title, titleScheme);
		SetColor(msg, msgScheme);
	}

	private void SetColor(UILabel label, FestivalColorSchemeMgr.ColorScheme sc)
	{
		if (sc.IsColorSet(sc.top))
		{
			label.gradientTop = sc.top;
		}
		if (sc.IsColorSet(sc.bottom))
		{
			label.gradientBottom = sc.bottom;
		}
		if (sc.IsColorSet(sc.baseColor))
		{
			label.color = sc.baseColor;
		}
		if (sc.IsColorSet(sc.outlineColor))
		{
			label.effectColor = sc.outlineColor;
		}
	}
}
