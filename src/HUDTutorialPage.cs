/// <summary>
/// Page type with an empty constructor and OnCreate, adding no behavior.
/// </summary>
public class HUDTutorialPage : BasePage
{
	public HUDTutorialPage()
	{

	}

	public override void OnCreate(PageData data)
	{

	}
}
