/*
 * Runs the dogfight states for the player plane. The "DfmBegin" and "DfmExit" messages start or
 * end a dogfight. ChangeState exits the old state, binds the new one to this machine and enters
 * it, while UpdateOfDFMStateMachine, called from elsewhere, runs the current state's Execute.
 * dfmStateEnum is static, so it is shared by every instance, and is reset to None on Start and
 * OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class DFMStateMachine : MonoBehaviour
{

	private DFMState currentState;
	public PlayerPlaneAction playerPlaneAction;
	public ExecuteOrder executeOrder;
	public List<DFMState> globalStates = new List<DFMState>();
    public float followOffset;

    public static DfmStateEnum dfmStateEnum = DfmStateEnum.None;

    void Start()
    {
        Messenger.AddListener("DfmBegin", BeginDfm);
        Messenger.AddListener("DfmExit", ChangeToExitState);
        executeOrder = GetComponent<ExecuteOrder>();
        // playerPlaneAction is copied from ExecuteOrder, so that field must already be filled when
        // Start runs.
        playerPlaneAction = executeOrder.playerPlaneAction;

        dfmStateEnum = DfmStateEnum.None;
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("DfmBegin", BeginDfm);
        Messenger.RemoveListener("DfmExit", ChangeToExitState);
        dfmStateEnum = DfmStateEnum.None;
    }

	public void BeginDfm()
	{
		// A dogfight cannot begin during an aerobatic move.
		if (!executeOrder.playerControl.IsAerobatic)
		{
			Messenger.Broadcast("ShowDfmRing");
			ChangeState(DFMEnterState.GetInstacne());
		}
	}

	/// <summary>
	/// States call this from their own Enter, so one change can nest another; the last state
	/// entered stays current. Passing null exits the current state but leaves it current.
	/// </summary>
	public void ChangeState(DFMState state)
	{
		if(currentState != null)
		{
			currentState.Exit();
		}
		if(state != null)
		{
			currentState = state;
			currentState.machine = this;
			currentState.Enter();
		}
	}

	public void ChangeToExitState()
	{
		ChangeState(DFMExitState.GetInstacne());
	}

	public void UpdateOfDFMStateMachine()
	{
        if (currentState != null)
        {
            currentState.Execute();
        }
	}
}
