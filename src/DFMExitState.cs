/*
 * Final dogfight state. Entering it hides the ring via "UnShowDfmRing", resets the shared
 * dfmStateEnum to None and returns the camera to its normal state. It then stays current, doing
 * nothing each frame, until another state is entered.
 */
using UnityEngine;

public class DFMExitState : DFMState 
{
	private static DFMExitState _instance;
	public static DFMExitState GetInstacne()
	{
		if(_instance == null)
		{
			_instance = new DFMExitState();
		}
		return _instance;
	}
	
	public override void Enter() 
	{
		Messenger.Broadcast("UnShowDfmRing");
		DebugDfm("DFMExitState Enter");

		DFMStateMachine.dfmStateEnum = DfmStateEnum.None;

        MonoSingleton<CamStateMachine>.inst.ChangeState(CamToNormalState.GetInstacne());
	}

	public override void Execute()
	{
    }

	public override void Exit()
	{

	}
	
}
