/*
 * Opening phase of a dogfight. It turns the player plane toward where the locked target is
 * predicted to be, then hands over to DFMFollowState once needTime has passed, or to DFMExitState
 * if the lock is lost. Instances are singletons reused between dogfights, so fields keep their
 * previous values until Enter sets them again.
 */
using UnityEngine;

public class DFMEnterState : DFMState
{
	private static DFMEnterState _instance;
	private Transform myTransform;
	private Transform target;
	private Vector3 preTargetPos;
	private float beginTime;
	private float needTime;

	private Quaternion rot;
	private float deltaY;
    private float lastY;

    public static DFMEnterState GetInstacne()
	{
		if (_instance == null)
		{
			_instance = new DFMEnterState();
		}
		return _instance;
	}

	public override void Enter()
	{
		DebugDfm("DFMEnterState Enter");
		myTransform = machine.transform;
		target = machine.playerPlaneAction.LockedTarget;

        lastY = myTransform.eulerAngles.y;

        DFMStateMachine.dfmStateEnum = DfmStateEnum.Entering; 

        beginTime = Time.time;
		
		// Without both a lock and a transform, the state leaves at once for the exit state.
		if (target && myTransform)
		{
            MonoSingleton<CamStateMachine>.inst.ChangeState(CamDfmEnterState.GetInstacne());
			//播放dfm进入音效
			UnitsAudioHelper.PlayClip("EnterDfm", myTransform);
			
			preTargetPos = target.position;
		}
		else
		{
			machine.ChangeState(DFMExitState.GetInstacne());
		}
	}

	public override void Execute()
	{
		target = machine.playerPlaneAction.LockedTarget;
		float targetAngle = 0;
		if (Time.time - beginTime > needTime)
		{
			machine.ChangeState(DFMFollowState.GetInstacne());
			return;
		}
		else if (!target)
		{
			machine.ChangeState(DFMExitState.GetInstacne());
			return;
		}

		float dis = Vector3.Distance(target.position, myTransform.position);
		float maxSpd = DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(PlaneAttrType.CSpd);
		// Prediction time is distance divided by the basic CSpd attribute. For example, 600 units
		// at a CSpd of 300 gives 2 seconds.
		float predictTime = dis / maxSpd;

		// Target velocity is estimated from its movement since the last frame. A 5 unit move over
		// a deltaTime of 0.02 gives 250 units per second, and the aim point leads by that velocity
		// times predictTime.
		Vector3 targetSpeed = (target.position - preTargetPos) / Time.deltaTime;
		Vector3 targetToPosition = target.position + targetSpeed * predictTime;
		Quaternion newRot = Quaternion.LookRotation(targetToPosition - myTransform.position, target.up);
		// Stored so that next frame's velocity estimate starts from this position.
		preTargetPos = target.position;

		deltaY = myTransform.eulerAngles.y - lastY;
		lastY = myTransform.eulerAngles.y;

		targetAngle = (deltaY) / Time.deltaTime;
		if (targetAngle > 0)
		{
			targetAngle = 90;
		}
		else
		{
			targetAngle = -90;
		}

		// Turning is capped at 30 degrees per second.
		myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, newRot, 30 * Time.deltaTime);
	}

	public override void Exit()
	{
	}
}
