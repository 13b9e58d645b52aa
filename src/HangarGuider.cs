/*
 * Runs the hangar tutorial as a chain of guide states. EnterState shows each step's dialog or
 * popup, or waits for a button tap. CompleteState picks the next step and enters it either at once
 * or after a delay through Invoke. UI clicks, the alias-change message and server errors feed back
 * into this cycle. All of them read the shared curHGState to decide whether the event applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HangarGuider : MonoBehaviour
{
    private const int guideGold = 1800;
    private const int guideDiamond = 20;
    private const int guidePowerFragment = 12;

    private static HangarGuider _inst = null;
    /// <summary>
    /// Reuses an existing HangarGuider in the scene, or creates a new GameObject with one, and
    /// caches it in _inst for later calls.
    /// </summary>
    public static HangarGuider Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType(typeof(HangarGuider)) as HangarGuider;
                if (_inst == null)
                {
                    GameObject instObj = new GameObject("HangarGuider");
                    _inst = instObj.AddComponent<HangarGuider>();
                }
            }

            return _inst;
        }
    }

    /// <summary>
    /// The step the guide is currently on; OnActiveUIObjClick and the dialog callbacks check or
    /// complete this value.
    /// </summary>
    HangarGuideState curHGState;
    /// <summary>
    /// Target state for the pending Invoke; EnterStateDelay and CompleteStateDelay both write it,
    /// so the most recent call decides what a pending invoke acts on.
    /// </summary>
    HangarGuideState delayHGState;
    public HangarGuideState CurHGState
    {
        get
        {
            return curHGState;
        }
    }

    /// <summary>
    /// Listeners live exactly as long as this component, from Awake until OnDestroy.
    /// </summary>
    void Awake()
    {
        AddListener();
    }

    void OnDestroy()
    {
        RemoveListener();
    }

    public void EnterState(HangarGuideState _state)
    {
        // The broadcast runs before curHGState is assigned, so listeners reading CurHGState during
        // it still see the previous state.
        Messenger<HangarGuideState>.Broadcast("HGEnterState", _state);
        curHGState = _state;
        switch (_state)
        {
            // Init completes immediately, which schedules Welcome 0.5 seconds later.
            case HangarGuideState.EF5_Han_Init:
                CompleteState(curHGState);
                break;
            case HangarGuideState.EF5_Han_Welcome:
                List<DialogText> dialogs = new List<DialogText>()
                {
                    new DialogText(LanguageManager.inst.GetValue("tHint_WelcomeToHangar")),
                    new DialogText(LanguageManager.inst.GetValue("tHint_Han_SetName")),
                };

                PageData page1 = PageData.Hash("dialogText", dialogs, "block", true, "alpha", 0.8f);
                StoryDialog.ShowDialog(page1, () =>
                {
                    // The lambda reads curHGState when the dialog closes, so it completes whatever
                    // state is current at that moment.
                    CompleteState(curHGState);
                });
                break;
            case HangarGuideState.EF5_Han_SetName:
                GameObject onlyinputObj = MonoSingleton<PageController>.inst.ShowPopPage("InputPage");
                // This step finishes only when the input popup is dismissed.
                onlyinputObj.GetComponent<BasePage>().onFinishDismissCallback = () => { CompleteState(curHGState); };
                break;
            case HangarGuideState.EF5_Han_GiveSomeGift:
                dialogs = new List<DialogText>()
                {
                    new DialogText(LanguageManager.inst.GetValue("tHint_InitInHangar")),
                };

                PageData page = PageData.Hash("dialogText", dialogs, "block", true, "alpha", 0.8f);
                StoryDialog.ShowDialog(page, () =>
                {
                    CompleteState(curHGState);
                });
                break;
            // Entering a wait state only records it; OnActiveUIObjClick advances it when the
            // matching button tag arrives.
            case HangarGuideState.EF5_A01_WaitEnterMap:
                break;
            case HangarGuideState.EF5_A02_WaitTapBuilding:
                break;
            case HangarGuideState.EF5_A03_WaitTapAttack:
                break;
        }
    }

    /// <summary>
    /// Maps a finished step to its successor. Dialog steps move on through a delayed EnterState,
    /// and tap steps move on immediately. For example, finishing Welcome marks the ChangeName stage
    /// and enters SetName 1 second later.
    /// </summary>
    void CompleteState(HangarGuideState _state)
    {
        switch (_state)
        {
            case HangarGuideState.EF5_Han_Init:
                EnterStateDelay(HangarGuideState.EF5_Han_Welcome, 0.5f);
                break;
            case HangarGuideState.EF5_Han_Welcome:
                EnterStateDelay(HangarGuideState.EF5_Han_SetName, 1f);
                TutorialMgr.Inst.CompleteStage(TutorialStage.ChangeName, true);
                break;
            case HangarGuideState.EF5_Han_SetName:
                EnterStateDelay(HangarGuideState.EF5_Han_GiveSomeGift, 1f);
                break;
            case HangarGuideState.EF5_Han_GiveSomeGift:
                EnterStateDelay(HangarGuideState.EF5_A01_WaitEnterMap, 1f);
                break;
            case HangarGuideState.EF5_A01_WaitEnterMap:
                EnterState(HangarGuideState.EF5_A02_WaitTapBuilding);
                break;
            case HangarGuideState.EF5_A02_WaitTapBuilding:
                EnterState(HangarGuideState.EF5_A03_WaitTapAttack);
                break;
            case HangarGuideState.EF5_A03_WaitTapAttack:
                TutorialMgr.Inst.CompleteStage(TutorialStage.EnterBattlefield, true);
                // Resetting to None means later taps match none of the wait states in
                // OnActiveUIObjClick.
                curHGState = HangarGuideState.None;
                TutorialMgr.Inst.StopWork();
                break;
        }
    }

    void CompleteStateDelay(HangarGuideState _state, float _delay)
    {
        delayHGState = _state;
        // Cancelling first keeps a single pending call; a second request inside the delay replaces
        // the first target.
        CancelInvoke("DoDelayCompleteState");
        Invoke("DoDelayCompleteState", _delay);
    }

    void DoDelayCompleteState()
    {
        CompleteState(delayHGState);
    }

    public void EnterStateDelay(HangarGuideState _delayState, float _delay, HangarGuideState _fakeCurState = HangarGuideState.None)
    {
        delayHGState = _delayState;
        // Same single-pending rule as CompleteStateDelay: a repeated call restarts the timer with
        // the newest state.
        CancelInvoke("DoDelayEnterState");
        Invoke("DoDelayEnterState", _delay);
    }

    void DoDelayEnterState()
    {
        EnterState(delayHGState);
    }

    IEnumerator ShowConfirmDialogDelay(float _delay, string _title, string _message, string _centerBtnTxt, Action _btnEvtHandle)
    {
        yield return Yielders.GetWaitForSeconds(_delay);
    }

    /// <summary>
    /// A tag counts only in its own wait state; for example, "AttackButton" arriving during
    /// EF5_A02_WaitTapBuilding is ignored.
    /// </summary>
    public void OnActiveUIObjClick(string _tag)
    {
        if (curHGState == HangarGuideState.EF5_A01_WaitEnterMap)
        {
            if (_tag == "EnterMapButton")
            {
                CompleteState(curHGState);
            }
        }
        else if (curHGState == HangarGuideState.EF5_A02_WaitTapBuilding)
        {
            if (_tag == "MapBuildingButton")
            {
                CompleteState(curHGState);
            }
        }
        else if (curHGState == HangarGuideState.EF5_A03_WaitTapAttack)
        {
            if (_tag == "AttackButton")
            {
                CompleteState(curHGState);
            }
        }
    }

    void OnPlayerChangeAlias()
    {
        // Reacts only while the tutorial is running and the guide is on the matching state.
        if (TutorialMgr.Inst.IsWork)
        {
            if (curHGState == HangarGuideState.Sb02_WaitChangeName)
            {
                CompleteStateDelay(curHGState, 1.0f);
            }
        }
    }

    void OnRequestServerError()
    {
        if (TutorialMgr.Inst.IsWork)
        {
            // CancelInvoke with no arguments drops every pending invoke on this behaviour, so no
            // delayed enter or complete fires after the reset.
            CancelInvoke();
            // Entering None broadcasts the reset to "HGEnterState" listeners; None has no case in
            // the switch, so nothing else runs.
            EnterState(HangarGuideState.None);
            TutorialMgr.Inst.StopWork();
        }
    }

    void AddListener()
    {
        Messenger.AddListener("PlayerChangeAlias", OnPlayerChangeAlias);
        Messenger.AddListener("DefinedResponseError", OnRequestServerError);
    }

    void RemoveListener()
    {
        Messenger.RemoveListener("PlayerChangeAlias", OnPlayerChangeAlias);
        Messenger.RemoveListener("DefinedResponseError", OnRequestServerError);
    }
}
