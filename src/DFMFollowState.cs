/*
 * Main dogfight phase: it keeps turning the plane toward a point just ahead of the locked target,
 * at the plane's dfmFollowAngle rate. It exits when the lock is lost, dfmFollowTime runs out, or
 * the target stays outside the screen ring for over a second. It writes a scaled yaw rate into
 * machine.followOffset and broadcasts ring flicker messages.
 */
using UnityEngine;

public class DFMFollowState : DFMState
{
	private static DFMFollowState _instance;
    private Transform myTransform;
	private Transform target;
	private float dfmRingDis;
    private Vector2 centerOfScreen;
    private float beginFollowTime;
    private float outTime;

    public static DFMFollowState GetInstacne()
	{
		if (_instance == null)
		{
			_instance = new DFMFollowState();
		}
		return _instance;
	}

    public void Init()
    {
        // The screen centre is captured once on entry.
        centerOfScreen = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        outTime = 0;
        DFMStateMachine.dfmStateEnum = DfmStateEnum.Following;

        myTransform = machine.transform;

        target = machine.playerPlaneAction.LockedTarget;

        // Ring radius in screen pixels, compared against the target's distance from the screen
        // centre.
        dfmRingDis = 300;

        beginFollowTime = Time.time;

        if (target == null)
        {
            machine.ChangeState(DFMExitState.GetInstacne());
        }
        else
        {
            MonoSingleton<CamStateMachine>.inst.ChangeState(CamDfmFollowState.GetInstacne());
        }
    }

	public override void Enter()
	{
        DebugDfm("DFMFollowState Enter");

        Init();
    }

	public override void Execute()
	{
        target = machine.playerPlaneAction.LockedTarget;
        if (target == null || Time.time - beginFollowTime > machine.playerPlaneAction.planeProperty.dfmFollowTime)
        {
            machine.ChangeState(DFMExitState.GetInstacne());
            return;
        }

        // The ring check starts after one second of following. While the target is outside the
        // ring, outTime accumulates frame time and the ring flickers; past 1 second the state
        // exits. The return skips steering while the target is outside.
        if (Time.time - beginFollowTime > 1 && !IsTargetInDfmRing())
        {
            outTime += Time.deltaTime;
            Messenger.Broadcast("FlickerDfmRing");

            if (outTime > 1.0f)
            {
                Messenger.Broadcast("StopFlickerDfmRing");
                machine.ChangeState(DFMExitState.GetInstacne());
            }
            return;
        }
        else
        {
            Messenger.Broadcast("StopFlickerDfmRing");
        }

		Vector3 targetToPosition = target.position;
		float dis = Vector3.Distance(target.position, myTransform.position);
        // The lead grows with distance: factor is distance over 1500, capped at 0.5, times 200
        // units along the target's forward. At 300 units the lead is 0.2*200 = 40; at 750 or more
        // it is 100.
        float factor = dis / 1500;
        factor = Mathf.Clamp(factor, 0f, 0.5f);

		Vector3 offset = factor * target.forward * 200;
        targetToPosition = target.position + offset;

        // Cleared here so only consecutive frames outside the ring count toward the exit.
        outTime = 0;

		Quaternion newRot = Quaternion.LookRotation(targetToPosition - myTransform.position, target.up);

		Vector3 oldEular = myTransform.eulerAngles;

		myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, newRot, machine.playerPlaneAction.planeProperty.dfmFollowAngle * Time.deltaTime);

		float deltaY = myTransform.eulerAngles.y - oldEular.y;

		// Yaw change as degrees per second, then divided by 60. For example, 0.5 degrees over 0.02
		// s gives 25, so followOffset is about 0.42.
		float targetAngle = deltaY / Time.deltaTime;
		
		machine.followOffset = targetAngle / 60;

	}

	public override void Exit()
	{
        DebugDfm("DFMFollowState Exit");
    }

    /// <summary>
    /// True only when the target projects, through the current camera, to under 300 pixels from
    /// screen centre.
    /// </summary>
    private bool IsTargetInDfmRing()
    {
        if (target)
        {
            Vector3 targetScreenPos = MonoSingleton<CameraManager>.inst.CurrentCamera.WorldToScreenPoint(target.position);
            float dis = Vector2.Distance(targetScreenPos, centerOfScreen);
            if (dis < dfmRingDis)
            {
                return true;
            }
        }

        return false;
    }
}
