/*
 * Each frame, turns the Escape key into a quit confirmation dialog on Android and in the macOS
 * editor. Nothing happens until the OBB data is loaded, in level 0 or 3, or during a battle whose
 * over page is not ready.
 */
using UnityEngine;

public class Back : MonoBehaviour
{
    private void Update()
    {
        if ( !ObbManager.ObbLoaded )
        {
            return;
        }

        if (LevelManager.IsInLevel0())
        {
            return;
        }
        if(LevelManager.IsInLevel3())
        {
            return;
        }
        if ( BattleManager.Exist() && !BattleManager.Inst.OverPageReady )
        {
            return;
        }

        if ( Input.GetKeyDown( KeyCode.Escape ) )
        {
            bool bIsShowQuit = false;
            // On other platforms, Escape is read but ignored.
            if ( Application.platform == RuntimePlatform.Android )
            {
                bIsShowQuit = true;
            }
            else if(Application.platform == RuntimePlatform.OSXEditor)
            {
                bIsShowQuit = true;
            }

            if ( bIsShowQuit )
            {
                // The broadcast goes out before the dialog opens. Choosing Cancel leaves the game
                // running.
                Messenger.Broadcast( "WannaQuitGame" );
                var closebtn = "Cancel";
                var quitbtn = "Quit";
                DialogPage.Show( "Quit", "ExitInfo", closebtn, null, quitbtn, () =>
                {
                    Application.Quit();
                }, null );
            }
        }
    }
}
