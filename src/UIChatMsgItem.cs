/*
 * Data context for one chat row. Each value the row's widgets bind to is held in a private EZData
 * property, exposed both as the property object and as a plain get/set wrapper. UpdateParams fills
 * the common fields from a DisplayMsg. Click turns a tap into a Messenger broadcast asking for the
 * sender's popup buttons, using SenderId, teamId and region stored earlier.
 */
using EZData;
using UnityEngine;
using MyDebug;

public class UIChatMsgItem : MonoBehaviourContext
{
    public UIWidget anchor;
    /// <summary>
    /// UpdateParams doesn't set this; owners such as the team chat page assign it, and Click
    /// forwards it.
    /// </summary>
    public int teamId;
    public string SenderId;
    public long SendTime;
    public UIWidget boundingBox;
    public ServerRegion region;
    /// <summary>
    /// False in this class; Click passes it as the last popup argument.
    /// </summary>
    protected bool isRequestMsg = false;
    
    private readonly EZData.Property<string> _privateSenderAliasProperty = new Property<string>();

    public EZData.Property<string> SenderAliasProperty
    {
        get { return _privateSenderAliasProperty; }
    }

    public string SenderAlias
    {
        get { return SenderAliasProperty.GetValue(); }
        set { SenderAliasProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateSenderAvatarProperty = new Property<string>();

    public EZData.Property<string> SenderAvatarProperty
    {
        get { return _privateSenderAvatarProperty; }
    }

    public string SenderAvatar
    {
        get { return SenderAvatarProperty.GetValue(); }
        set { SenderAvatarProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateMsgProperty = new Property<string>();

    public EZData.Property<string> MsgProperty
    {
        get { return _privateMsgProperty; }
    }

    public string Msg
    {
        get { return MsgProperty.GetValue(); }
        set { MsgProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateBKGSpriteProperty = new Property<string>();

    public EZData.Property<string> BKGSpriteProperty
    {
        get { return _privateBKGSpriteProperty; }
    }

    public string BKGSprite
    {
        get { return BKGSpriteProperty.GetValue(); }
        set { BKGSpriteProperty.SetValue(value); }
    }

    private readonly EZData.Property<Color> _privateBKGColorProperty = new Property<Color>();

    public EZData.Property<Color> BKGColorProperty
    {
        get { return _privateBKGColorProperty; }
    }

    public Color BKGColor
    {
        get { return BKGColorProperty.GetValue(); }
        set { BKGColorProperty.SetValue(value); }
    }

    private readonly EZData.Property<Color> _privateTextColorProperty = new Property<Color>();

    public EZData.Property<Color> TextColorProperty
    {
        get { return _privateTextColorProperty; }
    }

    public Color TextColor
    {
        get { return TextColorProperty.GetValue(); }
        set { TextColorProperty.SetValue(value); }
    }

    private readonly EZData.Property<Color> _privateNameColorProperty = new Property<Color>();

    public EZData.Property<Color> NameColorProperty
    {
        get { return _privateNameColorProperty; }
    }

    public Color NameColor
    {
        get { return NameColorProperty.GetValue(); }
        set { NameColorProperty.SetValue(value); }
    }

    private readonly EZData.Property<Vector3> _privateLocalPositionProperty = new Property<Vector3>();

    public EZData.Property<Vector3> LocalPositionProperty
    {
        get { return _privateLocalPositionProperty; }
    }

    public Vector3 LocalPosition
    {
        get { return LocalPositionProperty.GetValue(); }
        set { LocalPositionProperty.SetValue(value); }
    }

    private readonly EZData.Property<Vector3> _privatePopPositionProperty = new Property<Vector3>();

    public EZData.Property<Vector3> PopPositionProperty
    {
        get { return _privatePopPositionProperty; }
    }

    /// <summary>
    /// Not set here; Click sends whatever value it holds at the time.
    /// </summary>
    public Vector3 PopPosition
    {
        get { return PopPositionProperty.GetValue(); }
        set { PopPositionProperty.SetValue(value); }
    }

    /// <summary>
    /// The alias comes from the first matching case: the local player gets the localized "YOU",
    /// sender "admin" gets "SysMsg", and anyone else keeps the message's own alias.
    /// </summary>
    public virtual void UpdateParams(DisplayMsg message)
    {
        if (message.senderId == UserProfile.inst.id.ToString())
        {
            SenderAlias = LanguageManager.inst.GetValue("YOU");
        }
        else if (message.senderId == "admin")
        {
            SenderAlias = LanguageManager.inst.GetValue("SysMsg");
        }
        else
        {
            SenderAlias = message.senderAlias;
        }

        // senderAvatar must be a numeric string, because int.Parse throws on anything else.
        SenderAvatar = UIDataUtils.GetAvatarSprite(int.Parse(message.senderAvatar));
        SenderId = message.senderId;
        Msg = message.msg;
        SendTime = message.time;
        // The region comes from the local player's profile, not from the message.
        region = UserProfile.inst.region;
    }

    public void Click()
    {
        // Taps are ignored while the anchor widget isn't visible. SenderId must parse as an int
        // for the broadcast to go out.
        if (anchor.isVisible)
        {
            int playerId = int.Parse(SenderId);
            Messenger<Vector3, int, int, ServerRegion, string, bool>.Broadcast("ShowChatPopupButtonPanel",
                PopPosition, playerId, teamId, region, SenderAlias, isRequestMsg);
        }
    }
}
