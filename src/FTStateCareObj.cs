/*
 * Shows or hides its GameObject according to the fight-tutorial state delivered by "FTEnterState"
 * messages. Outside the tutorial the object only follows hideIfNotInTutorial. Inside it, the
 * object is active when the state is listed in careState, with the result inverted by reverse, and
 * it can be shown after a real-time delay. With sustainAfterActive, the object stays shown once
 * activated until the calibrate state clears isActived.
 */
using UnityEngine;

public class FTStateCareObj : MonoBehaviour
{
	public FightTutorialState[] careState;

	public bool reverse;

	public bool sustainAfterActive;

	public bool hideIfNotInTutorial;

	private bool isActived;

	public float activeDelay;

	private void Awake()
	{
		Messenger<FightTutorialState>.AddListener("FTEnterState", OnFTEnterState);
	}

	private void Start()
	{
		// Hides first, then applies whatever state the tutorial is already in.
		base.gameObject.SetActive(false);
		OnFTEnterState(TutorialController.CurFTState);
	}

	private void OnDestroy()
	{
		Messenger<FightTutorialState>.RemoveListener("FTEnterState", OnFTEnterState);
	}

	private void OnFTEnterState(FightTutorialState _state)
	{
		if (!TutorialMgr.Inst.IsWork)
		{
			isActived = !hideIfNotInTutorial;
			base.gameObject.SetActive(isActived);
			return;
		}
		if (_state == FightTutorialState.s02_Calibrate)
		{
			isActived = false;
		}
		if (sustainAfterActive && isActived)
		{
			return;
		}
		bool active = IsCareState(_state);
		if (reverse)
		{
			active = !active;
		}
		isActived = active;
		if (!active)
		{
			base.gameObject.SetActive(false);
		}
		else if (activeDelay == 0f)
		{
			base.gameObject.SetActive(true);
		}
		else
		{
			// Any pending delayed show is dropped before a new one is scheduled; SetActiveDelay
			// also rechecks isActived, so a later deactivating state wins.
			RealTimeInvoker.CancelInvoke(SetActiveDelay);
			RealTimeInvoker.InvokeDelay(SetActiveDelay, activeDelay);
		}
	}

	private void SetActiveDelay()
	{
		if (isActived)
		{
			base.gameObject.SetActive(isActived);
		}
	}

	private bool IsCareState(FightTutorialState _state)
	{
		foreach (FightTutorialState state in careState)
		{
			if (state == _state)
			{
				return true;
			}
		}
		return false;
	}
}
