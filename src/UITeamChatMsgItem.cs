/*
 * Chat list entry for team messages that shows how long ago the inherited SendTime was. EZData
 * properties hold the sender title, the time text and the item type, and the item type selects
 * which BKGS sprite the bounding box anchors to.
 */
using UnityEngine;
using System;
using EZData;

public class UITeamChatMsgItem : UIChatMsgItem
{
    /// <summary>
    /// Indexed by ChatItemType, so every type value must stay within the array bounds.
    /// </summary>
    public UISprite[] BKGS = new UISprite[ 4 ];
    private readonly Property<string> _privateSenderTitleProperty = new Property<string>();

    public Property<string> SenderTitleProperty
    {
        get
        {
            return _privateSenderTitleProperty;
        }
    }

    public string SenderTitle
    {
        get
        {
            return SenderTitleProperty.GetValue();
        }
        set
        {
            SenderTitleProperty.SetValue( value );
        }
    }

    private readonly Property<string> _privateTimeProperty = new Property<string>();

    public Property<string> TimeProperty
    {
        get
        {
            return _privateTimeProperty;
        }
    }

    public string Time
    {
        get
        {
            return TimeProperty.GetValue();
        }
        set
        {
            TimeProperty.SetValue( value );
        }
    }

    private readonly Property<int> _privateChatItemTypeProperty = new Property<int>();

    public Property<int> ChatItemTypeProperty
    {
        get
        {
            return _privateChatItemTypeProperty;
        }
    }

    public int ChatItemType
    {
        get
        {
            return ChatItemTypeProperty.GetValue();
        }
        set
        {
            ChatItemTypeProperty.SetValue( value );
            // An empty array skips anchoring. Otherwise ChatItemType must index an existing
            // sprite.
            if (BKGS.Length > 0)
            {
                boundingBox.SetAnchor( BKGS[ChatItemType].gameObject, 0, 0, 0, 0 );
            }
        }
    }

    void Update()
    {
        // The label is recomputed every frame, but only while the item is visible.
        if ( boundingBox.isVisible )
        {
            // SendTime is compared with server milliseconds and rounded to seconds. Example:
            // 7,500,000 ms gives 7500 s, which lands in the hour bucket as 7500/3600 = 2. A
            // negative gap, with the send time ahead, shows JustNow.
            double sec = Math.Round( ( MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS - SendTime ) / 1000d );
            int nSec = (int)sec;

            if ( nSec < 60 )
            {
                Time = MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "JustNow" );
            }
            else if ( nSec < 3600)
            {
                Time = MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "MinutesAgo", nSec / 60 );
            }
            else if ( nSec < 3600 * 24 )
            {
                Time = MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "HoursAgo", nSec / 3600 );
            }
            else
            {
                Time = MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "DaysAgo", nSec / ( 3600 * 24 ) );
            }
        }
    }
}
