/*
 * Opens the team page popup on its EditTeam subpage when the player's team button is clicked.
 */
using UnityEngine;

public class NotInTeam : SubPage
{
    public NotInTeam()
    {
    }

    public override void OnCreate(PageData param)
    {
    }

    public override void OnBringIn(PageData data)
    {
    }

    public void ClickTeamButtton()
    {
        MonoSingleton<PageController>.inst.ShowPopPage("TeamPage", PageData.Hash("SubPage", "EditTeam"));
    }
}
