/*
 * Runs the same ready-wait, HUD and fade sequence as BeginAnimation, but watches for the end of
 * EnterAnimMgr's animation in LateUpdate. When the animation ends, it sets IsFinished, resets
 * FlightAcceleration input and disables itself.
 */
using UnityEngine;
using System.Collections;

public class PlayerEnterAnimTrigger : MonoBehaviour 
{
    private bool isPlaying;
    private bool isFinished;
    public bool IsFinished
    {
        get { return isFinished; }
    }

    void Awake()
    {
        isFinished = false;
    }

    void Start()
    {
        StartCoroutine(WaitForLevelFullReady());
    }

    void LateUpdate()
    {
        // isPlaying is only set by Play, so nothing can finish before the animation has been
        // started.
        if (isPlaying && !EnterAnimMgr.IsAnimPlaying)
        {
            isPlaying = false;
            isFinished = true;

            FlightAcceleration.ResetInput();
            // Disabling stops only LateUpdate; the coroutine and any pending PlayHUDPartTween
            // Invoke still run.
            enabled = false;
        }

    }

    IEnumerator WaitForLevelFullReady()
    {
        while (!Level4.inst.LevelFullReady)
        {
            yield return null;
        }

        // HUD退出
        Messenger.Broadcast("HUDPartZoomOut");

        // 入场动画
        Play();

        // 一帧
        yield return null;

        if (IsTheFirstPlayer())
        {
            // 玩家第一次出场时，不播HUD动画，屏幕直接显示出来
            // 快速让遮罩消失（避免玩家感觉到地形加载延时）
            FadeControl.inst.ToTransparent();

            // On a first appearance in LABS_NAVAL_BATTLE mode, HUDPartZoomIn is not broadcast from
            // here at all.
            if (BeforeGameInfo.inst.GameMode != GameModes.LABS_NAVAL_BATTLE)
            {
                Invoke("PlayHUDPartTween", 0.2f);
            }
        }
        else
        {
            // 梅林好像有问题，HUD会一直显示，不知道是不是这个动画把hud系统搞乱了，临时让HUD动画晚点播放
            Invoke("PlayHUDPartTween", 0.5f);
        }
    }

    bool IsTheFirstPlayer()
    {
        // Counts as a first appearance unless a BattleManager exists and has counted a player
        // kill.
        bool isFirst = true;
        if (BattleManager.Exist())
        {
            if (FightStatusDataMgr.inst.PlayerKilledCnt > 0)
            {
                isFirst = false;
            }
        }
        return isFirst;
    }

    void Play()
    {
        EnterAnimMgr.Inst.PlayPlayerBeginAnim();
        isPlaying = true;
    }

    void PlayHUDPartTween()
    {
        Messenger.Broadcast("HUDPartZoomIn");
    }
}
