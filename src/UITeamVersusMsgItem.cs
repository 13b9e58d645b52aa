/*
 * Team chat item inviting members to a team battle, with a countdown until the invitation expires.
 * ClickStart joins using the stored server, room, mode and battle id. Update counts down from the
 * send time and reports expiry before disabling itself.
 */
using UnityEngine;
using System;
using EZData;

public class UITeamVersusMsgItem : UITeamChatMsgItem
{
    public string ServerId;
    public string RoomName;
    public string BattleId;
    public GameModes GameMode;

    private readonly Property<string> _privateCurrentPlaneProperty = new Property<string>();

    public Property<string> CurrentPlaneProperty
    {
        get
        {
            return _privateCurrentPlaneProperty;
        }
    }

    public string CurrentPlane
    {
        get
        {
            return CurrentPlaneProperty.GetValue();
        }
        set
        {
            CurrentPlaneProperty.SetValue( value );
        }
    }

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

    private readonly Property<string> _privateActiveTimeProperty = new Property<string>();

    public Property<string> ActiveTimeProperty
    {
        get
        {
            return _privateActiveTimeProperty;
        }
    }

    public string ActiveTime
    {
        get
        {
            return ActiveTimeProperty.GetValue();
        }
        set
        {
            ActiveTimeProperty.SetValue( value );
        }
    }

    public void ClickStart()
    {
        if(ButtonVisible)
        {
            // The broadcast goes out before the join call.
            Messenger.Broadcast( "OtherJoinTeamBattle" );

            MonoSingleton<TeamManager>.inst.JoinTeamBattle(ServerId, RoomName, GameMode, BattleId );
        }
    }

    void Update()
    {
        // Unlike the base item, this runs whether or not the item is visible. Example: with a 300
        // s interval and 120 s elapsed, 180 s remain for display.
        double sec = Math.Round( ( MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS - SendTime ) / 1000d );
        int nSec = (int)sec;

        // Clamp 一下，有可能客戶端跟server時間不一致
        nSec = Mathf.Clamp( nSec, 0, DataMgrSingleton<UtilArgs>.Inst.TeamBattleTimeoutInterval );

        int nLeftSec = DataMgrSingleton<UtilArgs>.Inst.TeamBattleTimeoutInterval - nSec;
        ActiveTime = TimeFormatter.SecondToMinSecFormate( nLeftSec, false );

        // Disabling stops further Update calls, so expiry is reported once unless the component is
        // enabled again.
        if ( nLeftSec <= 0 )
        {
            MonoSingleton<TeamManager>.inst.TeamBattleExpired( BattleId );
            // stop update time for effcient
            this.enabled = false;
        }
    }
}
