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
}
