/*
 * Fills the announcement page's model with a localized title and the joined announcement text
 * whenever the page is initialised.
 */
using UnityEngine;

public class AnnouncementPageLogic : CommonPage
{
    AnnouncementModel announcementModel;

    public AnnouncementPageLogic()
    {
    }

    void Awake()
    {
        announcementModel = new AnnouncementModel();
        // The model must exist and be bound before InitPage writes to it; otherwise
        // announcementModel is null there.
        this.View.SetContext(announcementModel);
    }

    public override void InitPage()
    {
        announcementModel.IsRewardDiamond = false;
        announcementModel.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Announcement", new object[0]);
        announcementModel.Info = Singleton<AnnouncementManager>.inst.AnnouncementText;
    }
}
