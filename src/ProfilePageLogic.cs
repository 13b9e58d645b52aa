/*
 * Shows a profile sub-page for either the local user or another player, filling a ProfileModel
 * whose EZData properties the bound view reads. ProfilePageLogic picks the inner tab to open. It
 * then copies name, avatar, tag, level, experience, rank and team fields from UserProfile.inst or
 * from a PlayerProfile passed in the page data. The model's avatar, rank, team and tag handlers
 * act only while IsMe is true, so another player's profile is view-only there. Tab switches go
 * through PlayerInfoIndex, whose values 0, 1 and 2 match the inner page names mapped in
 * ProfilePageLogic.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class ProfileModel : Context
{
	/// <summary>
	/// Sub-page that owns this model; its page names are passed on when opening the avatar popup,
	/// and it switches the inner tabs.
	/// </summary>
	private SubPage View;
	public ProfileModel(SubPage page)
	{
		this.View = page;
	}

	private readonly Property<string> _userAliasProperty = new Property<string>();
	public Property<string> UserAliasProperty
	{
		get { return _userAliasProperty; }
	}
	public string UserAlias
	{
		get { return UserAliasProperty.GetValue(); }
		set { UserAliasProperty.SetValue(value); }
	}
	private readonly Property<string> _userAvatarProperty = new Property<string>();
	public Property<string> UserAvatarProperty
	{
		get { return _userAvatarProperty; }
	}
	public string UserAvatar
	{
		get { return UserAvatarProperty.GetValue(); }
		set { UserAvatarProperty.SetValue(value); }
	}
	private readonly Property<string> _playerTagProperty = new Property<string>();
	public Property<string> PlayerTagProperty
	{
		get { return _playerTagProperty; }
	}
	public string PlayerTag
	{
		get { return PlayerTagProperty.GetValue(); }
		set { PlayerTagProperty.SetValue(value); }
	}
	private readonly Property<float> _expProgressProperty = new Property<float>();
	public Property<float> ExpProgressProperty
	{
		get { return _expProgressProperty; }
	}
	public float ExpProgress
	{
		get { return ExpProgressProperty.GetValue(); }
		set { ExpProgressProperty.SetValue(value); }
	}
	private readonly Property<string> _teamNameProperty = new Property<string>();
	public Property<string> TeamNameProperty
	{
		get { return _teamNameProperty; }
	}
	public string TeamName
	{
		get { return TeamNameProperty.GetValue(); }
		set { TeamNameProperty.SetValue(value); }
	}
	private readonly Property<string> _teamAvatarProperty = new Property<string>();
	public Property<string> TeamAvatarProperty
	{
		get { return _teamAvatarProperty; }
	}
	public string TeamAvatar
	{
		get { return TeamAvatarProperty.GetValue(); }
		set { TeamAvatarProperty.SetValue(value); }
	}
	/// <summary>
	/// Mirrors team membership; TeamAvatar and TeamName are only written while this is true, so
	/// otherwise they keep earlier values.
	/// </summary>
	private readonly Property<bool> _inTeamProperty = new Property<bool>();
	public Property<bool> InTeamProperty
	{
		get { return _inTeamProperty; }
	}
	public bool InTeam
	{
		get { return InTeamProperty.GetValue(); }
		set { InTeamProperty.SetValue(value); }
	}
	private readonly Property<string> _expDetailProperty = new Property<string>();
	public Property<string> ExpDetailProperty
	{
		get { return _expDetailProperty; }
	}
	public string ExpDetail
	{
		get { return ExpDetailProperty.GetValue(); }
		set { ExpDetailProperty.SetValue(value); }
	}
	private readonly Property<int> _levelProperty = new Property<int>();
	public Property<int> LevelProperty
	{
		get { return _levelProperty; }
	}
	public int Level
	{
		get { return LevelProperty.GetValue(); }
		set { LevelProperty.SetValue(value); }
	}
	private readonly Property<string> _rankSpriteProperty = new Property<string>();
	public Property<string> RankSpriteProperty
	{
		get { return _rankSpriteProperty; }
	}
	public string RankSprite
	{
		get { return RankSpriteProperty.GetValue(); }
		set { RankSpriteProperty.SetValue(value); }
	}
	private readonly Property<string> _rankNameProperty = new Property<string>();
	public Property<string> RankNameProperty
	{
		get { return _rankNameProperty; }
	}
	public string RankName
	{
		get { return RankNameProperty.GetValue(); }
		set { RankNameProperty.SetValue(value); }
	}
	/// <summary>
	/// True only for the local user's profile; the avatar, rank, team and tag handlers do nothing
	/// when it is false.
	/// </summary>
	private readonly Property<bool> _isMeProperty = new Property<bool>();
	public Property<bool> IsMeProperty
	{
		get { return _isMeProperty; }
	}
	public bool IsMe
	{
		get { return IsMeProperty.GetValue(); }
		set { IsMeProperty.SetValue(value); }
	}
	private readonly Property<string> _levelLabelProperty = new Property<string>();
	public Property<string> LevelLabelProperty
	{
		get { return _levelLabelProperty; }
	}
	public string LevelLabel
	{
		get { return LevelLabelProperty.GetValue(); }
		set { LevelLabelProperty.SetValue(value); }
	}
	private readonly Property<bool> _generalMedalVisibleProperty = new Property<bool>();
	public Property<bool> GeneralMedalVisibleProperty
	{
		get { return _generalMedalVisibleProperty; }
	}
	public bool GeneralMedalVisible
	{
		get { return GeneralMedalVisibleProperty.GetValue(); }
		set { GeneralMedalVisibleProperty.SetValue(value); }
	}
	/// <summary>
	/// Set true for the local user and false for other players.
	/// </summary>
	private readonly Property<bool> _commonPlaneVisibleProperty = new Property<bool>();
	public Property<bool> CommonPlaneVisibleProperty
	{
		get { return _commonPlaneVisibleProperty; }
	}
	public bool CommonPlaneVisible
	{
		get { return CommonPlaneVisibleProperty.GetValue(); }
		set { CommonPlaneVisibleProperty.SetValue(value); }
	}

	/// <summary>
	/// Opens this page again as a pop page on its Avatar sub-page, passing the current page and
	/// sub-page names under FromPage and FromSubPage.
	/// </summary>
	public void ChangeAvatar()
	{
        if (IsMe)
        {
			xUIBtnSound.PlayClip(xUIBtnSound.BtnClip.BtnClip01);
            PageController.inst.ShowPopPage(View.pageName, PageData.Hash("SubPage", "Avatar", "FromPage", View.pageName, "FromSubPage", View.subPageName));
        }
    }
    public void ClickRank()
    {
        if (IsMe)
        {
			xUIBtnSound.PlayClip(xUIBtnSound.BtnClip.BtnClip01);
            DialogPage.Show("RankTitle", "RankInfo");
        }
    }
    /// <summary>
    /// Which message appears depends on TeamManager's live state, not on the InTeam value held in
    /// the model.
    /// </summary>
    public void ClickTeam()
    {
        if (IsMe)
        {
			xUIBtnSound.PlayClip(xUIBtnSound.BtnClip.BtnClip01);
            if (TeamManager.inst.IsInTeam)
            {
                PageController.inst.ShowPopPage("InTeamConfirmPage", PageData.Hash("title", "ClickTeamTitle", "message", "InTeamLabel", "centerBtnTxt", "Ok", "teamAvatar", TeamManager.inst.TeamAvatar, "teamName", TeamManager.inst.TeamName));
            }
            else
            {
				DialogPage.Show("ClickTeamTitle", "NotInTeamMsg");
            }
        }
    }
    public void ClickPlayerTag()
    {
        if (IsMe)
        {   
			xUIBtnSound.PlayClip(xUIBtnSound.BtnClip.BtnClip01);
            DialogPage.Show("PlayerTagTitle", "PlayerTagMsg");
        }
    }

    /// <summary>
    /// Index of the open inner tab: 0 PlayerInfo, 1 CommonPlane, 2 GeneralMedal, matching
    /// playerInfoIndexMaps in ProfilePageLogic.
    /// </summary>
    private readonly Property<int> _playerInfoIndexProperty = new Property<int>();
    public Property<int> PlayerInfoIndexProperty
    {
                get { return _playerInfoIndexProperty; }
            
    }
    /// <summary>
    ///  Tag类型
    /// </summary>
    public int PlayerInfoIndex
    {
        get { return PlayerInfoIndexProperty.GetValue(); }
        set { PlayerInfoIndexProperty.SetValue(value); }
    }


    /// <summary>
    /// Each tab handler ignores a tap on the tab already open; otherwise it sets the index before
    /// showing the inner page. Unlike the other handlers, the tab handlers do not check IsMe.
    /// </summary>
    public void ClickMedalButton()
    {
        if (PlayerInfoIndex != 2)
        {
            PlayerInfoIndex = 2;
            View.ShowSubInnerPage("GeneralMedal");
        }
    }
    public void ClickPlane()
    {
        if (PlayerInfoIndex != 1)
        {
            PlayerInfoIndex = 1;
            View.ShowSubInnerPage("CommonPlane");
        }
    }

    public void ClickInfo()
    {
        if (PlayerInfoIndex != 0)
        {
            PlayerInfoIndex = 0;
            View.ShowSubInnerPage("PlayerInfo");
        }
    }
}

public class ProfilePageLogic : SubPage
{
	private ProfileModel model;
	/// <summary>
	/// Layout grid of the profile view; its repositionNow flag is set at the end of every
	/// OnBringIn.
	/// </summary>
	public UIGrid grid;
    /// <summary>
    /// Maps inner page names to PlayerInfoIndex values; an inner page name outside these three
    /// makes the dictionary lookup in OnBringIn throw KeyNotFoundException.
    /// </summary>
    Dictionary<string, int> playerInfoIndexMaps = new Dictionary<string, int>
    {
        { "PlayerInfo", 0 },
        { "CommonPlane", 1 },
        { "GeneralMedal", 2 }
    };
    /// <summary>
    /// Creates and binds the model once; OnBringIn then refills it each time the page is shown.
    /// </summary>
    void Awake()
    {
        model = new ProfileModel(this);
        View.SetContext(model);
    }
    public override void OnCreate(PageData data) 
    {
    }
    public override void OnBringIn(PageData data)
    {
        // Defaults the inner page to PlayerInfo when the caller named none. This must happen
        // before base.OnBringIn so the defaulted entry is in the data it receives.
        if(data.ContainsKey(PageData.SubInnerPageKey(subPageName)) == false)
        {
            data[PageData.SubInnerPageKey(subPageName)] = "PlayerInfo";
        }
        base.OnBringIn(data);
        // Syncs the tab index with the inner page now open, so a tap on that same tab is ignored.
        model.PlayerInfoIndex = playerInfoIndexMaps[currentSubInnerPageName];

        // A PlayerProfile in the data means another player's profile; without one, the local
        // user's profile is shown.
        if (data.ContainsKey("PlayerProfile"))
        {
            PlayerProfile profile = (PlayerProfile)data["PlayerProfile"];
            ShowPlayerProfile(profile);
        }
        else
        {
            ShowUserProfile(UserProfile.inst);
        }

        // Set after all fields are filled, so the grid lays out its rows again for the new
        // content.
        grid.repositionNow = true;
    }
    /// <summary>
    /// Local user: IsMe enables the tap handlers, team state comes from TeamManager, and rank comes
    /// from VS points only during a season.
    /// </summary>
    private void ShowUserProfile(UserProfile profile)
    {
        model.IsMe = true;
        model.InTeam = TeamManager.inst.IsInTeam; 
        if(model.InTeam)
        {
            model.TeamAvatar = TeamManager.inst.TeamAvatar;
            model.TeamName = TeamManager.inst.TeamName;
        }
        model.UserAlias = profile.UserAlias;
        model.UserAvatar = UIDataUtils.GetAvatarSprite(profile.UserAvatar);
        model.PlayerTag = profile.PlayerTag;
        // At max level there is no next level, so the bar is full and the detail shows progress
        // across the last span, from MaxLevel-1 to MaxLevel. Otherwise the detail is experience
        // above the current level's minimum over that level's width. For example, minimum 1000 at
        // level 5, 1500 at level 6 and 1200 experience gives 200/500.
        if (profile.Level == DataMgrSingleton<ExpDataMgr>.Inst.MaxLevel)
        {
            model.LevelLabel = LanguageManager.inst.GetValue("FullLevel");
            model.ExpProgress = 1f;
            model.ExpDetail = string.Format("{0}/{1}", profile.Exp - DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(DataMgrSingleton<ExpDataMgr>.Inst.MaxLevel - 1),
                                                        DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(DataMgrSingleton<ExpDataMgr>.Inst.MaxLevel) - DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(DataMgrSingleton<ExpDataMgr>.Inst.MaxLevel - 1));
        }
        else
        {
            model.LevelLabel = LanguageManager.inst.GetValue("Level");
            model.ExpProgress = profile.ExpProgress;
            model.ExpDetail = string.Format("{0}/{1}", profile.Exp - DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(profile.Level),
                                                        DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(profile.Level + 1) - DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(profile.Level));
        }
        model.Level = profile.Level;
        // Outside a season, rank level 0 is used for both the rank name and the sprite.
        int rankLevel = MedalRecordMgr.inst.IsInSeason() ? DataMgrSingleton<RankDataMgr>.Inst.GetRank(profile.VSPoint) : 0;
        model.RankName = LocalizeUtils.GetMilitaryRank(rankLevel);
        model.RankSprite = UIDataUtils.GetRankSprite(rankLevel);
        // The common plane tab is always offered to the local user, while the medal tab follows
        // MedalRecordMgr.
        model.CommonPlaneVisible = true;
        model.GeneralMedalVisible = MedalRecordMgr.inst.IsGeneralMedalOpen();
    }
	/// <summary>
	/// Other player: IsMe false makes the guarded tap handlers do nothing, and rank comes from the
	/// profile's stored RankLevel rather than VS points. The common plane tab is hidden. Experience
	/// detail uses the same level arithmetic as ShowUserProfile.
	/// </summary>
	public void ShowPlayerProfile(PlayerProfile profile)
    {
        model.IsMe = false;
        model.UserAlias = profile.UserAlias;
        model.UserAvatar = UIDataUtils.GetAvatarSprite(profile.UserAvatar);
        model.PlayerTag = profile.PlayerTag;
        if (profile.Level == DataMgrSingleton<ExpDataMgr>.Inst.MaxLevel)
        {
            model.LevelLabel = LanguageManager.inst.GetValue("FullLevel");
            model.ExpProgress = 1f;
            model.ExpDetail = string.Format("{0}/{1}", profile.Exp - DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(DataMgrSingleton<ExpDataMgr>.Inst.MaxLevel - 1),
                                                        DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(DataMgrSingleton<ExpDataMgr>.Inst.MaxLevel) - DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(DataMgrSingleton<ExpDataMgr>.Inst.MaxLevel - 1));
        }
        else
        {
            model.LevelLabel = LanguageManager.inst.GetValue("Level");
            model.ExpProgress = profile.ExpProgress;
            model.ExpDetail = string.Format("{0}/{1}", profile.Exp - DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(profile.Level),
                                            DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(profile.Level + 1) - DataMgrSingleton<ExpDataMgr>.Inst.GetMinExp(profile.Level));
        }
        model.Level = profile.Level;
        model.RankName = LocalizeUtils.GetMilitaryRank(profile.RankLevel); 
        model.RankSprite = UIDataUtils.GetRankSprite(profile.RankLevel);
        // A TeamId of 0 means the player is in no team.
        model.InTeam = profile.TeamId == 0 ? false : true;
        if (model.InTeam)
        {
            model.TeamAvatar = profile.TeamAvatar;
            model.TeamName = profile.TeamName;
        }
        model.CommonPlaneVisible = false;
        // Medal tab visibility follows the other player's own profile flag.
        model.GeneralMedalVisible = profile.IsGeneralMedalOpen;
    }
}
