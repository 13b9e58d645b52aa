/// <summary>
/// Fills a GeneralMedalModel for the medal page, either from a PlayerProfile passed in the page
/// data or, when none is given, from the local MedalRecordMgr, which also sets the local
/// GeneralMedalOpen flag. The model is created and bound to the view in Awake, so OnBringIn must
/// run after Awake.
/// </summary>
public class GeneralMedalPageLogic : SubInnerPage
{
    private GeneralMedalModel model;

    void Awake()
    {
        model = new GeneralMedalModel();
        View.SetContext(model);
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        // A "PlayerProfile" entry takes precedence over local records, and the cast throws if that
        // entry holds any other type.
        if (data.ContainsKey("PlayerProfile"))
        {
            PlayerProfile profile = (PlayerProfile)data["PlayerProfile"];
            ShowMedal(profile.CurrentSeasonMedal, profile.CurrentSeasonMaxMedal, profile.GeneralMedal, profile.BestSeasonMedal, profile.BestSeasonRank, profile.BestSeasonTime, profile.LastSeasonMedal, profile.LastSeasonRank, profile.LastSeasonTime);
        }
        else
        {
            // Only the local path sets GeneralMedalOpen; showing a passed profile leaves it
            // unchanged.
            MonoSingleton<LocalUserProfileManager>.inst.GeneralMedalOpen = true;
            ShowMedal(Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMedal(), Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMaxMedal(), Singleton<MedalRecordMgr>.inst.GetGeneralMedal(), Singleton<MedalRecordMgr>.inst.GetBestSeasonMedal(), Singleton<MedalRecordMgr>.inst.GetBestSeasonRank(), Singleton<MedalRecordMgr>.inst.GetBestSeasonTime(), Singleton<MedalRecordMgr>.inst.GetLastSeasonMedal(), Singleton<MedalRecordMgr>.inst.GetLastSeasonRank(), Singleton<MedalRecordMgr>.inst.GetLastSeasonTime());
        }
    }

    void ShowMedal(int CurrentSeasonMedal, int CurrentSeasonMaxMedal, int GeneralMedal, int BestSeasonMedal, int BestSeasonRank, string BestSeasonTime, int LastSeasonMedal, int LastSeasonRank, string LastSeasonTime)
    {
        this.model.CurrentMedal = CurrentSeasonMedal;
        // The medal count maps to a rank number, which feeds both the sprite and the localized
        // league name. CurrentMedal is written first because this lookup reads it back from the
        // model.
        int currentMilitaryRank = DataMgrSingleton<RankDataMgr>.Inst.GetRank(this.model.CurrentMedal);
        this.model.CurrentRankSprite = UIDataUtils.GetRankSprite(currentMilitaryRank);
        this.model.CurrentLeague = LocalizeUtils.GetMilitaryRank(currentMilitaryRank);

        this.model.MaxMedal = CurrentSeasonMaxMedal;
        this.model.MaxRankSprite = UIDataUtils.GetRankSprite(DataMgrSingleton<RankDataMgr>.Inst.GetRank(this.model.MaxMedal));

        this.model.Medal = GeneralMedal;

        this.model.BestMedal = BestSeasonMedal;
        this.model.BestRankSprite = UIDataUtils.GetRankSprite(DataMgrSingleton<RankDataMgr>.Inst.GetRank(this.model.BestMedal));
        // Best and last season ranks are formatted through the language templates "BestSeasonRank"
        // and "LastSeasonRank", with the number as the argument.
        this.model.BestSeasonRank = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BestSeasonRank", BestSeasonRank);
        this.model.BestSeasonTime = UIDataUtils.GetSeasonTime(BestSeasonTime);

        this.model.LastMedal = LastSeasonMedal;
        this.model.LastRankSprite = UIDataUtils.GetRankSprite(DataMgrSingleton<RankDataMgr>.Inst.GetRank(this.model.LastMedal));
        this.model.LastSeasonRank = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LastSeasonRank", LastSeasonRank);
        // A rank above 100 replaces the formatted number with the same template filled with the
        // "NotShortlisted" text. For example, rank 101 shows that text while rank 100 shows the
        // number.
        if (LastSeasonRank > 100)
        {
            this.model.LastSeasonRank = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LastSeasonRank", MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NotShortlisted"));
        }
        this.model.LastSeasonTime = UIDataUtils.GetSeasonTime(LastSeasonTime);
    }
}
