/*
 * Team chat item for a join request, with agree and refuse actions and a toggle that collapses or
 * expands a run of request entries. Both actions act only while ButtonVisible is true.
 * SetRequestIndex decides from the item's position whether it shows the toggle and which label it
 * gets.
 */
using UnityEngine;
using EZData;

public class UITeamRequestMsgItem : UITeamChatMsgItem
{
    private readonly Property<bool> _privateButtonVisibleProperty = new Property<bool>();

    public Property<bool> ButtonVisibleProperty
    {
        get
        {
            return _privateButtonVisibleProperty;
        }
    }

    public bool ButtonVisible
    {
        get
        {
            return ButtonVisibleProperty.GetValue();
        }
        set
        {
            ButtonVisibleProperty.SetValue( value );
        }
    }

    /// <summary>
    /// Agree passes true and Refuse passes false with the same sender. SenderId must parse as an
    /// int or the call throws.
    /// </summary>
    public void AgreeRequest()
    {
        if ( ButtonVisible )
        {
            MonoSingleton<TeamManager>.inst.HandleRequestJoinTeam( true, int.Parse(SenderId), SenderAlias );
        }
    }

    public void RefuseRequest()
    {
        if ( ButtonVisible )
        {
            MonoSingleton<TeamManager>.inst.HandleRequestJoinTeam( false, int.Parse(SenderId), SenderAlias );
        }
    }

    private readonly Property<int> _privateSenderVSPointProperty = new Property<int>();

    public Property<int> SenderVSPointProperty
    {
        get
        {
            return _privateSenderVSPointProperty;
        }
    }

    public int SenderVSPoint
    {
        get
        {
            return SenderVSPointProperty.GetValue();
        }
        set
        {
            SenderVSPointProperty.SetValue( value );
        }
    }

    private readonly Property<bool> _privateMoreRequestVisibleProperty = new Property<bool>();

    public Property<bool> MoreRequestVisibleProperty
    {
        get
        {
            return _privateMoreRequestVisibleProperty;
        }
    }

    public bool MoreRequestVisible
    {
        get
        {
            return MoreRequestVisibleProperty.GetValue();
        }
        set
        {
            MoreRequestVisibleProperty.SetValue( value );
        }
    }

    private readonly Property<string> _privateToggleRequestTextProperty = new Property<string>();

    public Property<string> ToggleRequestTextProperty
    {
        get
        {
            return _privateToggleRequestTextProperty;
        }
    }

    public string ToggleRequestText
    {
        get
        {
            return ToggleRequestTextProperty.GetValue();
        }
        set
        {
            ToggleRequestTextProperty.SetValue( value );
        }
    }

    private readonly Property<bool> _privateLessViewProperty = new Property<bool>();

    public Property<bool> LessViewProperty
    {
        get
        {
            return _privateLessViewProperty;
        }
    }

    public bool LessView
    {
        get
        {
            return LessViewProperty.GetValue();
        }
        set
        {
            LessViewProperty.SetValue( value );
        }
    }

    /// <summary>
    /// In the collapsed view only the first item of a multi-request run shows the toggle, labelled
    /// ViewMore. In the expanded view only the last one does, labelled ViewLess. Example: with 3
    /// requests expanded, index 2 shows it. A single request never shows it, and ToggleRequestText
    /// keeps its old value while hidden.
    /// </summary>
    public void SetRequestIndex(int index,int requestNum,bool lessView)
    {
        LessView = lessView;
        if ( lessView )
        {
            if ( requestNum > 1 && index == 0 )
            {
                MoreRequestVisible = true;
                ToggleRequestText = MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "ViewMore" );
            }
            else
            {
                MoreRequestVisible = false;
            }
        }
        else
        {
            if ( requestNum > 1 && index == requestNum - 1 )
            {
                MoreRequestVisible = true;
                ToggleRequestText = MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "ViewLess" );
            }
            else
            {
                MoreRequestVisible = false;
            }
        }
        // Every item passed through here is flagged as a request, whatever its position.
        isRequestMsg = true;
    }

    /// <summary>
    /// Only broadcasts the message. LessView is set only through SetRequestIndex.
    /// </summary>
    public void ToggleMoreRequest()
    {
        Messenger.Broadcast( "ToggleMoreRequest" );
    }
}
