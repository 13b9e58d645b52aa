/*
 * Lets the user step through a two-digit team avatar code, where the tens digit is the background
 * index and the units digit is the foreground index, and returns the chosen code to the previous
 * page. EditTeamAvatarPageLogic creates the model in Awake and binds it to the view. In OnBringIn
 * it loads the incoming TeamAvatar string and splits it into the two indexes. Each tap handler
 * parses TeamAvatar, changes one digit with wraparound and writes back both the string and the
 * matching index. ClickOk hands the string back through GoBack.
 */
using UnityEngine;

public class EditTeamAvatarModel : EZData.Context
{
    private SubPage View;
    private readonly EZData.Property<int> _privateForegroundIndexProperty = new EZData.Property<int>();
    private readonly EZData.Property<int> _privateBackgroundIndexProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateTeamAvatarProperty = new EZData.Property<string>();

    public EditTeamAvatarModel(SubPage page)
    {
        View = page;
    }

    /// <summary>
    /// The foreground cycles downward within 1..9, and a units digit of 1 wraps to 9. For example,
    /// 37 becomes 36 and 31 becomes 39, while the tens digit is kept.
    /// </summary>
    public void OnTapSwitchAvatarForegroundLeftHandler()
    {
        int avatarInt = int.Parse(TeamAvatar);
        int foreground = avatarInt / 10;
        avatarInt %= 10;
        int index = avatarInt;
        if (avatarInt > 1)
        {
            index = avatarInt - 1;
        }
        else
        {
            index = 9;
        }
        TeamAvatar = (foreground * 10 + index).ToString();
        ForegroundIndex = index;
 
    }

    /// <summary>
    /// The foreground cycles upward, and a units digit of 9 wraps to 1. For example, 35 becomes 36
    /// and 39 becomes 31.
    /// </summary>
    public void OnTapSwitchAvatarForegroundRightHandler()
    {
        int avatarInt = int.Parse(TeamAvatar);
        int foreground = avatarInt / 10;
        avatarInt %= 10;
        int index = avatarInt; ;
        if (avatarInt > 8)
        {
            index = 1;
        }
        else
        {
            index = avatarInt + 1;
        }

        TeamAvatar = (foreground * 10 + index).ToString();
        ForegroundIndex = index;

    }

    /// <summary>
    /// The background tens digit steps down, and codes below 20 wrap by adding 80 overall. For
    /// example, 15 becomes 95 and 45 becomes 35, and the units digit is untouched.
    /// </summary>
    public void OnTapSwitchAvatarBackgroundLeftHandler()
    {
        int avatarInt = int.Parse(TeamAvatar);

        int index = avatarInt;
        if (avatarInt < 20)
        {
            index = avatarInt - 10 + 90;
        }
        else
        {
            index = avatarInt - 10;
        }
        TeamAvatar = index.ToString();
        BackgroundIndex = index / 10;
    }

    /// <summary>
    /// Codes above 90 wrap by subtracting 80, so 95 becomes 15. Otherwise 10 is added, so 45
    /// becomes 55.
    /// </summary>
    public void OnTapSwitchAvatarBackgroundRightHandler()
    {
        int avatarInt = int.Parse(TeamAvatar);

        int index = avatarInt;
        if (avatarInt > 90)
        {
            index = avatarInt - 90 + 10;
        }
        else
        {
            index = avatarInt + 10;
        }
        TeamAvatar = index.ToString();
        BackgroundIndex = index / 10;

    }

    public EZData.Property<int> ForegroundIndexProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateForegroundIndexProperty;
        }
    }

    public int ForegroundIndex
    {
        [XLua.BlackList]
        get
        {

            return ForegroundIndexProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            ForegroundIndexProperty.SetValue(value);
        }
    }

    public EZData.Property<int> BackgroundIndexProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateBackgroundIndexProperty;
        }
    }

    public int BackgroundIndex
    {
        [XLua.BlackList]
        get
        {

            return BackgroundIndexProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            BackgroundIndexProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TeamAvatarProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateTeamAvatarProperty;
        }
    }

    public string TeamAvatar
    {
        [XLua.BlackList]
        get
        {

            return TeamAvatarProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            TeamAvatarProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Returns the edited code to the previous page under the same TeamAvatar key that OnBringIn
    /// reads.
    /// </summary>
    public void ClickOk()
    {
        View.basePage.GoBack(PageData.Hash("TeamAvatar", TeamAvatar));

    }
}

public class EditTeamAvatarPageLogic : SubPage
{
    private EditTeamAvatarModel model;

    void Awake()
    {
        model = new EditTeamAvatarModel(this);
        View.SetContext(model);
    }

    public override void OnCreate(PageData data)
    {

    }

    /// <summary>
    /// data must hold TeamAvatar as a digit string, or int.Parse throws. For example, "47" gives
    /// BackgroundIndex 4 and ForegroundIndex 7.
    /// </summary>
    public override void OnBringIn(PageData data)
    {
        string avatar = (string)data["TeamAvatar"];
        model.TeamAvatar = avatar;
        int avatarInt = int.Parse(model.TeamAvatar);

        model.BackgroundIndex = avatarInt / 10;
        model.ForegroundIndex = avatarInt % 10;
    }
}
