/*
 * Base for the dogfight states. DFMStateMachine sets machine before calling Enter, calls Execute
 * on each update and calls Exit when leaving. DebugDfm logs only when isDebug is true.
 */
using UnityEngine;

//狗斗状态基类
public  abstract class DFMState
{
    public DFMStateMachine machine;


    private bool isDebug = false;

	public abstract void Enter();

	public abstract void Execute();

	public abstract void Exit();

    public void DebugDfm(string msg)
    {
        if(isDebug)
        MyDebug.Debug.Log(msg);
    }
}
