/*
 * Runs the player's entrance sequence once the level is fully ready. It hides the HUD part and
 * starts EnterAnimMgr's begin animation, and a frame later it either fades the screen in for a
 * first appearance or schedules the HUD to return. WaitPlayFinish then disables the Animation
 * component once EnterAnimMgr stops playing. The class is marked obsolete in favour of
 * PlayerEnterAnimTrigger.
 */
using UnityEngine;
using System.Collections;

[System.Obsolete("使用 PlayerEnterAnimTrigger")]
public class BeginAnimation : MonoBehaviour {
	public AnimationClip[] animClips;

	Animation mAnimation;
	
	bool isPlaying = false;
	bool IsPlaying
	{
		get { return isPlaying; }
	}

	void Awake()
	{	
		mAnimation = GetComponent<Animation>();
	}

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(WaitForLevelFullReady());
	}

	IEnumerator WaitForLevelFullReady()
	{
		while (!Level4.inst.LevelFullReady)
		{
			yield return null;
		}
		
		// HUD退出
		Messenger.Broadcast("HUDPartZoomOut");
		
		// 入场动画
		Play();
		
		// 一帧
		yield return null;
		
		if (IsTheFirstPlayer())
		{
			// 玩家第一次出场时，不播HUD动画，屏幕直接显示出来
			// 快速让遮罩消失（避免玩家感觉到地形加载延时）
			FadeControl.inst.ToTransparent();
			
			if (BeforeGameInfo.inst.GameMode != GameModes.LABS_NAVAL_BATTLE)
			{
				Invoke("PlayHUDPartTween", 0.2f);
			}
		}
		else
		{
			// 梅林好像有问题，HUD会一直显示，不知道是不是这个动画把hud系统搞乱了，临时让HUD动画晚点播放
			Invoke("PlayHUDPartTween", 0.5f);
		}
	}

	
	// 判断是不是玩家第1次登场
	bool IsTheFirstPlayer()
	{
		// True when no BattleManager exists or when no player kill has been counted yet.
		bool isFirst = true;
		if (BattleManager.Exist())
		{
			if (FightStatusDataMgr.inst.PlayerKilledCnt > 0)
			{
				isFirst = false;
			}
		}
		return isFirst;
	}

	void Play()
	{
		
		isPlaying = true;
		EnterAnimMgr.Inst.PlayPlayerBeginAnim();
		
		// The coroutine is started by name, so StopCoroutine("WaitPlayFinish") can stop it.
		StartCoroutine("WaitPlayFinish");
	}

	IEnumerator WaitPlayFinish()
	{
		while (EnterAnimMgr.IsAnimPlaying)
		{
			yield return null;
		}
		mAnimation.enabled = false;
		isPlaying = false;
	}
	
	void PlayHUDPartTween()
	{
		Messenger.Broadcast("HUDPartZoomIn");
	}
}
