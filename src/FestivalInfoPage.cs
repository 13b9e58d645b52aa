public partial class FestivalInfoPage : BasePage
{
    public override void OnCreate(PageData param)
    {
    }

    /// <summary>
    /// Opens the page as a pop-up first, then writes Title and Main on the component fetched from
    /// the shown object, using the festival name.
    /// </summary>
    public static void Show(string festivalName, PageData uiOption = null)
    {
        FestivalInfoPage page = MonoSingleton<PageController>.inst.ShowPopPage("FestivalInfoPage", uiOption)
            .GetComponent<FestivalInfoPage>();
        page.Title = UIDataUtils.GetFestivalInfoTitle(festivalName);
        page.Main = UIDataUtils.GetFestivalInfoMsgMain(festivalName);
    }

    public void ClickClose()
    {
        this.Hide();
    }
}
