/*
 * Drives one entity's AI through a current state, lazily created search and fire states, an
 * ordered list of global states, and a cache of move states keyed by requested type.
 * ChangeMoveToState may first swap the requested type for its mirror, then fetches or creates the
 * cached state and switches to it. ChangeState exits the old state before entering the new one.
 * machineExcute runs the global states in order and reaches the current state only when none of
 * them returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using MyDebug;

public class AIStateMachine {
    private State currentState;
    private AIEntity ownerEntity;

    private SearchTargetState searchTargetState;
    private CannonFireState fireCannonState;
    private FireState fireMissileState;

    private List<State> globalStateList = new List<State> ();
    private Dictionary<AIMoveStateType, AIMoveStateBeta> moveStateDic = new Dictionary<AIMoveStateType, AIMoveStateBeta> ();

    public AIStateMachine (AIEntity ownerEntity) {
        this.ownerEntity = ownerEntity;
        moveStateDic.Clear ();
    }

    public void ChangeMoveToState (AIMoveStateType moveStateType) {
        AIMoveStateType newStateType = ModifyStateType (moveStateType);
        AIMoveStateBeta state = GetOrCreateMoveState (newStateType);
        ChangeState (state);
    }

    /// <summary>
    /// Cached instances are reused, so each state's AIEnter must reset any per-entry fields.
    /// </summary>
    private AIMoveStateBeta GetOrCreateMoveState (AIMoveStateType moveStateType) {
        AIMoveStateBeta state = null;
        if (!moveStateDic.TryGetValue (moveStateType, out state)) {
            state = CreateMoveState (moveStateType);
            moveStateDic[moveStateType] = state;
        }
        return state;
    }

    private AIMoveStateBeta CreateMoveState (AIMoveStateType moveStateType) {
        AIMoveStateBeta state = null;
        switch (moveStateType) {
            case AIMoveStateType.far_top:
            case AIMoveStateType.far_topLeft:
            case AIMoveStateType.far_topRight:
            case AIMoveStateType.far_down:
            case AIMoveStateType.far_downLeft:
            case AIMoveStateType.far_downRight:
            case AIMoveStateType.far_leftHoriz:
            case AIMoveStateType.far_leftHorizIn:
            case AIMoveStateType.far_leftHorizOut:
            case AIMoveStateType.far_rightHoriz:
            case AIMoveStateType.far_rightHorizIn:
            case AIMoveStateType.far_rightHorizOut:
                state = new AIMs_far ();
                break;
            case AIMoveStateType.mid_leftHoriz:
            case AIMoveStateType.mid_leftHorizIn:
            case AIMoveStateType.mid_leftHorizOut:
            case AIMoveStateType.mid_leftTop:
            case AIMoveStateType.mid_leftTopIn:
            case AIMoveStateType.mid_leftTopOut:
            case AIMoveStateType.mid_leftDown:
            case AIMoveStateType.mid_leftDownIn:
            case AIMoveStateType.mid_leftDownOut:
            case AIMoveStateType.mid_rightHoriz:
            case AIMoveStateType.mid_rightHorizIn:
            case AIMoveStateType.mid_rightHorizOut:
            case AIMoveStateType.mid_rightTop:
            case AIMoveStateType.mid_rightTopIn:
            case AIMoveStateType.mid_rightTopOut:
            case AIMoveStateType.mid_rightDown:
            case AIMoveStateType.mid_rightDownIn:
            case AIMoveStateType.mid_rightDownOut:
            case AIMoveStateType.mid_top:
            case AIMoveStateType.mid_topIn:
            case AIMoveStateType.mid_topOut:
            case AIMoveStateType.mid_down:
            case AIMoveStateType.mid_downIn:
            case AIMoveStateType.mid_downOut:
                state = new AIMs_mid ();
                break;
            case AIMoveStateType.near_leftCircle:
                state = new AIMs_near_leftCircle ();
                break;
            case AIMoveStateType.near_leftSpiral:
                state = new AIMs_near_leftSpiral ();
                break;
            case AIMoveStateType.near_leftFlee:
                state = new AIMs_near_leftFlee ();
                break;
            case AIMoveStateType.near_rightCircle:
                state = new AIMs_near_rightCircle ();
                break;
            case AIMoveStateType.near_rightSpiral:
                state = new AIMs_near_rightSpiral ();
                break;
            case AIMoveStateType.near_rightFlee:
                state = new AIMs_near_rightFlee ();
                break;
            case AIMoveStateType.etc_leftCross:
                state = new AIMs_etc_leftCross ();
                break;
            case AIMoveStateType.etc_rightCross:
                state = new AIMs_etc_rightCross ();
                break;
            // The fallback is initialized as far_leftHorizIn but is still cached under the
            // requested key, so later requests for that type reuse it.
            default:
                MyDebug.Debug.LogError ("invalid state: " + moveStateType);
                moveStateType = AIMoveStateType.far_leftHorizIn;
                state = new AIMoveStateGen ();
                break;
        }
        // Required before the state is entered, since move states read their parameters on entry.
        state.InitMoveState (moveStateType);
        return state;
    }

    /// <summary>
    /// Returns the requested type unchanged when there is no target, no parameters, keepTrend is
    /// off, or no mirror type is set.
    /// </summary>
    private AIMoveStateType ModifyStateType (AIMoveStateType originStateType) {
        AIMoveStateType newStateType = originStateType;
        Transform targetTrans = ownerEntity.targetTransform;
        if (targetTrans == null) {
            return newStateType;
        }

        AIMoveStateParam stateParam = DataMgrSingleton<AIMoveStateParamMgr>.Inst.GetParam (originStateType);
        if (stateParam == null || !stateParam.keepTrend || stateParam.symStateType == AIMoveStateType.NULL) {
            return newStateType;
        }

        int targetRightSide = 0;
        Vector3 selfForwardDir = ownerEntity.AIObj.transform.forward;
        Vector3 targetRightDir = targetTrans.right;
        // 2 when the entity's forward points along the target's right, and 1 otherwise, including
        // exactly perpendicular.
        if (Vector3.Dot (selfForwardDir, targetRightDir) > 0) {
            targetRightSide = 2;
        } else {
            targetRightSide = 1;
        }
        float turnProb = DataMgrSingleton<AIMoveStateParamMgr>.Inst.GetAiKeepDirProb (ownerEntity.intelligent);

        // If dirFlag matches that side, the parameter's own type is preferred, otherwise its
        // mirror; the preferred type wins with probability turnProb. Example: dirFlag 2, side 2
        // and turnProb 0.7 keep msType 70% of the time and pick symStateType 30% of the time.
        int turnFlag = stateParam.dirFlag;
        AIMoveStateType filterType = turnFlag == targetRightSide ? stateParam.msType : stateParam.symStateType;
        AIMoveStateType reverseType = turnFlag == targetRightSide ? stateParam.symStateType : stateParam.msType;
        newStateType = Random.Range (0.0f, 1.0f) < turnProb ? filterType : reverseType;

        return newStateType;
    }

    public void EnterSearchTargetState () {
        // Search and fire states are created on first use and reused afterwards, so re-entering
        // one runs AIEnter on the same instance.
        if (searchTargetState == null) {
            searchTargetState = new SearchTargetState ();
        }
        ChangeState (searchTargetState);
    }

    public void EnterFireCannonState () {
        if (fireCannonState == null)
            fireCannonState = new CannonFireState ();
        ChangeState (fireCannonState);
    }

    public void EnterFireMissileState () {
        if (fireMissileState == null)
            fireMissileState = new MissileFireStateAI ();
        ChangeState (fireMissileState);
    }

    /// <summary>
    /// The first call has no current state, so only AIEnter runs. Switching to the state already
    /// current exits and re-enters that same instance.
    /// </summary>
    public void ChangeState (State state) {
        if (currentState != null)
            currentState.AIExit (ownerEntity);
        SetCurrentState (state);
        currentState.AIEnter (ownerEntity);
    }

    public void machineExcute () {
        //先执行globalState
        if (globalStateList.Count != 0) {
            for (int i = 0; i < globalStateList.Count; i++) {
                State globalState = globalStateList[i];
                if (globalState == null)
                    continue;
                // The first global state returning true ends the tick. A TargetNullState that does
                // so also switches to searching. The current state's own return value is ignored.
                if (globalState.AIExcute (ref ownerEntity)) {
                    if (globalState is TargetNullState) {
                        EnterSearchTargetState ();
                    }
                    return;
                }
            }
        }
        //再执行当前State
        if (currentState != null)
            currentState.AIExcute (ref ownerEntity);
    }

    /// <summary>
    /// Insertion order is the order machineExcute checks them.
    /// </summary>
    public void AddGlobalState (State globalState) {
        globalStateList.Add (globalState);
    }

    public void SetCurrentState (State state) {
        currentState = state;
    }

    public State getCurrentState () {
        return currentState;
    }

    /// <summary>
    /// Enters every global state once; nothing in this class exits them.
    /// </summary>
    public void EnterAllGlobalState () {
        for (int i = 0; i < globalStateList.Count; i++) {
            globalStateList[i].AIEnter (ownerEntity);
        }
    }
}
