/*
 * Fills the result page for map modes. Awake creates the shared model and binds it to the view,
 * and the model must exist before OnCreate uses it. OnCreate writes the mode name, the victory
 * flag, the button text and a colored title into the model, then starts the base class grid
 * refresh.
 */
using UnityEngine;

public class MapCommonModeOverPage : BaseGameOverPage
{
    private CommonModeOverPageModel model;

    private void Awake()
    {
        this.model = new CommonModeOverPageModel();
        this.View.SetContext(this.model);
    }

    public override void OnCreate(PageData data)
    {
        this.RefreshPage();
        base.StartCoroutine(this.RefreshGrid(this.model));
    }

    private void RefreshPage()
    {
        GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
        // Boss maps take their name from the mission index rather than from the game mode.
        if (gameMode == GameModes.Map_Boss)
        {
            string bossName = LocalizeUtils.GetBossName(MonoSingleton<BeforeGameInfo>.inst.MissionIndex);
            this.model.GameModeName = bossName;
        }
        else
        {
            this.model.GameModeName = LocalizeUtils.GetGameModeName(gameMode);
        }
        this.model.IsVictory = MonoSingleton<FightStatusDataMgr>.inst.IsComplete;
        this.model.BtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Return", new object[0]);
        if (this.model.IsVictory)
        {
            // The localized text is wrapped in an inline color tag, and the closing "[-]" ends the
            // color.
            this.model.Title = "[c1ef72]" + MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Result_MapComplete", new object[0]) + "[-]";
        }
        else
        {
            this.model.Title = "[FF8869]" + MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Result_MapFailed", new object[0]) + "[-]";
        }
    }

    public void OnTapHangar()
    {
        this.pageAnim.CancelPlay();
        // The guard stops a second tap from starting another return coroutine while one is already
        // running.
        if (!this.isInBackingCoroutine)
        {
            base.StartCoroutine(this.BackToHangar());
        }
    }
}
