/*
 * Help page that sets its title to the localized VersusRoom text.
 */
using UnityEngine;

public class RoomHelpPage : CommonPage
{
    public override void InitPage()
    {
        root.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("VersusRoom");
    }
}
