/*
 * Sub-page showing a localized locked-team title; the title is filled once in OnCreate with
 * GameFuncMgr.TeamLimit as the text's argument.
 */
using EZData;
using UnityEngine;

public class TeamLockPage : SubPage
{
    private readonly Property<string> _privateTeamLockedTitleProperty = new Property<string>();

    /// <summary>
    /// The view binds to this property object; TeamLockedTitle reads and writes through it.
    /// </summary>
    public Property<string> TeamLockedTitleProperty
    {
        get
        {
            return this._privateTeamLockedTitleProperty;
        }
    }

    public string TeamLockedTitle
    {
        get
        {
            return this.TeamLockedTitleProperty.GetValue();
        }
        set
        {
            this.TeamLockedTitleProperty.SetValue(value);
        }
    }

    public override void OnCreate(PageData data)
    {
        TeamLockedTitle = LanguageManager.inst.GetValue("TeamUnlock",GameFuncMgr.TeamLimit);
    }
}
