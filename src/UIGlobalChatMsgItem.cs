/*
 * Chat row that adds three bindable values to the base row: whether the sender is in a team, the
 * team's name and the team's avatar. It uses the same property-plus-wrapper pattern as
 * UIChatMsgItem.
 */
using EZData;
using UnityEngine;

public class UIGlobalChatMsgItem : UIChatMsgItem
{
    private readonly EZData.Property<bool> _privateInTeamProperty = new Property<bool>();

    public EZData.Property<bool> InTeamProperty
    {
        get { return _privateInTeamProperty; }
    }

    /// <summary>
    /// The inherited UpdateParams doesn't touch these, so they keep their defaults until an owner
    /// assigns them.
    /// </summary>
    public bool InTeam
    {
        get { return InTeamProperty.GetValue(); }
        set { InTeamProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTeamNameProperty = new Property<string>();

    public EZData.Property<string> TeamNameProperty
    {
        get { return _privateTeamNameProperty; }
    }

    public string TeamName
    {
        get { return TeamNameProperty.GetValue(); }
        set { TeamNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTeamAvatarProperty = new Property<string>();

    public EZData.Property<string> TeamAvatarProperty
    {
        get { return _privateTeamAvatarProperty; }
    }

    public string TeamAvatar
    {
        get { return TeamAvatarProperty.GetValue(); }
        set { TeamAvatarProperty.SetValue(value); }
    }
}
