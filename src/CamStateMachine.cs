/*
 * ChangeState runs Enter at once, even for the state already current; LateUpdate runs Execute each
 * frame until the state is null.
 */
using UnityEngine;

// 相机状态机: 每帧末执行当前相机状态
public class CamStateMachine : MonoSingleton<CamStateMachine>
{
	private CamState currentState;

	public void ChangeState(CamState state)
	{
		currentState = state;
		if (state != null)
		{
			state.Enter();
		}
	}

	private void LateUpdate()
	{
		if (currentState != null)
		{
			currentState.Execute();
		}
	}

	public override void Release()
	{
	}
}
