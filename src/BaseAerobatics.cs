/*
 * Base for maneuvers that share the player and camera transforms and the message helpers. Init
 * pulls those references from ExecuteOrder and derives aeroTimePro, which subclasses use to scale
 * their configured times and speeds. ResetEnd is an empty hook for subclasses to override.
 */
using UnityEngine;
/// <summary>
/// 飞机特技基类
/// </summary>
public abstract class BaseAerobatics{

    protected Transform thisTransform;
    protected Transform modelTF;
    protected Transform aeroRotate;
    protected Transform layerX;

	//camera框架相关
    protected Transform currentCamera;
	protected Transform cameraOffsetTF;
	protected Transform cameraAero;
	

    protected PlayerControl5 playerControl;
    protected FlyControl flyControl;
    protected ZoomCameraCombine zoomCameraCombine;

    protected ExecuteOrder executeOrder;
    protected PlayerAerobaticControl aerobaticControl;
    protected bool stateRest = false;
    protected bool isSendEndMsg = false;
	
	//特技时间对速度的影响比率
	protected float aeroTimePro = 1;
	
	/// <summary>
	/// 条件检测，是否能继续作特技
	/// </summary>
	/// <returns><c>true</c>, if do next aerobatic was caned, <c>false</c> otherwise.</returns>
	protected abstract bool canDoNextAerobatic();



	public virtual void Init(ExecuteOrder executeOrderPara){
        stateRest = false;
        isSendEndMsg = false;

		executeOrder = executeOrderPara;
		aerobaticControl = executeOrder.specialMove;
		thisTransform = executeOrder.thisTransform;
		modelTF = executeOrder.FightRotate;
		aeroRotate = executeOrder.AeroRotate;
		cameraOffsetTF = executeOrder.cameraOffsetTF;
		cameraAero = aerobaticControl.CameraAero;
		
		layerX = executeOrder.LayerX;

        playerControl = executeOrder.playerControl;
		flyControl = playerControl.flyControl;
		
		zoomCameraCombine = executeOrder.zoomCameraCombine;
		
		float totalTime = DataMgrSingleton<EtcParam>.Inst.horizStep1Time + DataMgrSingleton<EtcParam>.Inst.horizStep2Time + DataMgrSingleton<EtcParam>.Inst.horizStep3Time;
        float dodgeMotionSpd = executeOrder.playerPlaneAction.planeProperty.dodgeMotionSpd;
		//飞机原始时间为：1 / dodgeMotion;
		float plantTotalTime = 1/dodgeMotionSpd;
		// aeroTimePro stretches the three configured horizontal-roll step times to the plane's own
		// duration, 1 / dodgeMotionSpd. With dodgeMotionSpd 0.5 and a configured total of 3.3 s it
		// is about 0.606, so CalTime turns 1.7 s into about 1.03 s and the scaled times sum to 2
		// s. Every subclass gets this ratio from the horizontal-roll times.
		aeroTimePro = plantTotalTime/totalTime;
	}


    public virtual void ResetEnd(bool normalEnd)
    {
        
    }

    //发送特技即将结束距离完成的消息
    protected void SendMsgEndingForTrail(AerobaticType type, float endingLeftTime)
    {
        Messenger<AerobaticType, float>.Broadcast("EndingAeroHorizRoll", type, endingLeftTime);
    }

    //发送特技结束的消息
    protected void SendMsgEndForTrail()
    {
        Messenger.Broadcast("EndAero");
    }
	
	/// <summary>
	/// 修正角度
	/// </summary>
	/// <returns>The rot.</returns>
	/// <param name="rot">Rot.</param>
	protected float CorrectRot(float rot){
		// Maps an angle into the -180..180 range with a single 360 shift, and snaps values within
		// 0.05 of zero to 0. For example, 350 gives -10 and -200 gives 160.
		float newRot = 0;
		if(rot >= 0){
			if(rot <= 0.05f){
				newRot = 0;
			}else{
				newRot = rot <= 180 ? rot:rot - 360;
			}
		}else{
			if(rot >= -0.05f){
				newRot = 0;
			}else{
				newRot = rot > -180 ? rot:rot + 360;
			}
		}
		
		return newRot;
	}

	protected float CalTime(float initTime){
		float tempTime = initTime * aeroTimePro;
		
		return tempTime;
	}
}
