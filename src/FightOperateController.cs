/*
 * Turns player input from HUD buttons and swipes into broadcast messages for cannon, missile,
 * speed and aerobatic actions, and tracks the audio handles of aerobatic sound clips so they can
 * be paused, resumed or stopped. SetPlayer must run before a swipe arrives, since FingerSwipe
 * reads the player's PlayerControl5, PlayerAutoPilot and PlayerPlaneAction components. Most input
 * methods return early while the entry animation plays or time is paused, then broadcast through
 * Messenger. Listeners for player destruction, manual pause and game over are added in Awake and
 * removed in OnDestroy. The pause handler pauses the clips whose handles are stored in
 * playSpecialClip and resumes them unless the game has ended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightOperateController : MonoBehaviour
{
	private PlayerPlaneAction playerPlaneAction;
	private PlayerControl5 playerControl;
	private PlayerAutoPilot playerAutoPilot;

	// <游戏暂停前正在播放的Clip, ClipHandle>
	private Dictionary<string, int> playSpecialClip = new Dictionary<string, int>();

	/// <summary>
	/// Holds only the sources that were actually playing when the game was manually paused. It
	/// stays null until the first pause, is resumed and cleared on unpause, and is cleared without
	/// resuming on game over.
	/// </summary>
	private List<MyBaseAudioSource> audioListBeforPause;

	/// <summary>
	/// Sub-horizontal direction of the last swipe that got past all of FingerSwipe's gating checks,
	/// exposed through SwipeSubHorizDir.
	/// </summary>
	private FingerGestures.SwipeDirection swipeSubHorizDir;

    /// <summary>
    /// Set by OnGameOver and reset by SetPlayer; while true, unpausing does not restart the stored
    /// audio sources.
    /// </summary>
    private bool isGameOver;
	#region 单例及访问
	private static FightOperateController _inst;

	/// <summary>
	/// When no instance exists, a new GameObject carrying this component is created, so the getter
	/// does not return null; Awake runs on that new component and adds the message listeners.
	/// </summary>
	public static FightOperateController Inst
	{
		get
		{
			if( _inst == null )
			{
				var instGo = new GameObject( "FightOperateController" );
				_inst = instGo.AddComponent<FightOperateController>();
			}
			
			return _inst;
		}
	}
	
	/// <summary>
	/// Checks for an instance without creating one, unlike Inst.
	/// </summary>
	public static bool IsExist { get { return _inst != null; } }
	#endregion

	#region 访问
	public FingerGestures.SwipeDirection SwipeSubHorizDir
	{
		get
		{
			return swipeSubHorizDir;
		}
	}

	#endregion
	
  #region Unity 消息
	void Awake()
	{
		AddListener();
	}

	/// <summary>
	/// Clearing _inst lets a later access to Inst build a fresh controller instead of returning the
	/// destroyed one.
	/// </summary>
	void OnDestroy()
	{
		RemoveListener();

		_inst = null;
	}
	#endregion

	#region 接口
	/// <summary>
	/// Caches the three player components used by swipe handling and audio playback, and resets
	/// per-round state. Stored clip handles are dropped without being stopped, and the game-over
	/// flag is cleared.
	/// </summary>
	public void SetPlayer( GameObject player )
	{
		playerControl = player.GetComponent<PlayerControl5>();
		playerPlaneAction = player.GetComponent<PlayerPlaneAction>();
		playerAutoPilot = player.GetComponent<PlayerAutoPilot>();

		playSpecialClip.Clear();

		isGameOver = false;
	}

	// 射击
	public void ShootingCannon()
	{
		if( TimeEx.IsPaused )
		{
			return;
		}
		if( EnterAnimMgr.IsAnimPlaying )
		{
			return;
		}

		Messenger<bool>.Broadcast("CannonPress", true);
	}

	/// <summary>
	/// Sends the release without the pause or animation checks that ShootingCannon makes.
	/// </summary>
	public void CancelShootingCannon()
	{
		// 客户端发送“取消开炮”消息
		Messenger<bool>.Broadcast("CannonPress", false);

	}
	
	// 开火
	public void LaunchMissile()
	{
		if( TimeEx.IsPaused )
		{
			return;
		}

		// Only the first 2 seconds of the entry animation block the missile; at a PlayedTime of
		// 2.5 the fire goes through even though the animation is still playing.
		if( EnterAnimMgr.IsAnimPlaying && EnterAnimMgr.Inst.PlayedTime < 2f )  // 避免锁定按钮，可以在点击开始后开火
		{
			return;
		}

		// The MissileFire1 broadcast happens one frame later, in LaunchMissileDelay.
		StartCoroutine("LaunchMissileDelay");
	}
	
	// 开加速
	public void SpeedingUp()
	{
		if( EnterAnimMgr.IsAnimPlaying )
		{
			return;
		}
		// 客户端发送加速消息
		Messenger<bool>.Broadcast("UpSpeedAction", true);
	}
	// 取消加速
	public void CanncelSpeedingUp()
	{
		if( EnterAnimMgr.IsAnimPlaying )
		{
			return;
		}
		// 客户端发送停止加速消息
		Messenger<bool>.Broadcast("UpSpeedAction", false);
	}
	
	// 减速
	public void SpeedingDown()
	{
		if( EnterAnimMgr.IsAnimPlaying )
		{
			return;
		}
		Messenger<bool>.Broadcast("DownSpeedAction", true);
	}
	// 取消减速
	public void CancelSpeedingDown()
	{
		if( EnterAnimMgr.IsAnimPlaying )
		{
			return;
		}
		Messenger<bool>.Broadcast("DownSpeedAction", false);
	}

	public void Dfm()
	{
		if( EnterAnimMgr.IsAnimPlaying )
		{
			return;
		}

		Messenger.Broadcast("DfmBtn");
	}
	
	// 延迟一帧开火
	IEnumerator LaunchMissileDelay()
	{
		yield return null;
		Messenger.Broadcast("MissileFire1");
	}

	#endregion
	#region 消息处理
	
	void AddListener()
	{
		Messenger.AddListener("PlayerDestroy", OnPlayerDestroy);
		Messenger<bool>.AddListener("ManualPauseGame", OnManualPauseGame);
		Messenger.AddListener("GameOver", OnGameOver);
	}
	
	void RemoveListener()
	{
		Messenger.RemoveListener("PlayerDestroy", OnPlayerDestroy);
		Messenger<bool>.RemoveListener("ManualPauseGame", OnManualPauseGame);
		Messenger.RemoveListener("GameOver", OnGameOver);
	}

	void OnGameOver()
	{
		if(audioListBeforPause != null)
			audioListBeforPause.Clear();
        isGameOver = true;
	}

	void OnPlayerDestroy()
	{
		StopSpecialMoveAudioClip();
	}

	/// <summary>
	/// On pause, looks up the audio sources behind the stored clip handles, keeps only those still
	/// playing and pauses each one. On resume, plays them again unless the game is over, then
	/// empties the list.
	/// </summary>
	void OnManualPauseGame( bool paused )
	{
		if( paused )  // 暂停
		{
			/*暂停已经在播放的objectsound ontroller中的音效*/
			List<int> playingAudioList = new List<int>();
			playingAudioList.AddRange (playSpecialClip.Values);
			audioListBeforPause = UnitsAudioHelper.GetAudioSourceList(playingAudioList);
			// The index only advances when an entry is kept, because RemoveAt shifts the next
			// entry into slot i. For [playing, stopped, playing], the loop pauses index 0, removes
			// index 1, then pauses the former index 2, which is now at 1.
			if(audioListBeforPause != null) for(var i=0;i<audioListBeforPause.Count;)
			{
				var playingAudio = audioListBeforPause[i];
				if( playingAudio != null && playingAudio.audioSource != null && playingAudio.audioSource.isPlaying )
				{
					playingAudio.audioSource.Pause();
					i++;
				}
				
				else
				{
					audioListBeforPause.RemoveAt(i);
				}
			}

    }
		else  // 继续
		{
			/*继续播放已经在播放的并且进程部件中管理的音效*/
			if (audioListBeforPause != null)
			{
				if (!isGameOver)
				{
					foreach (var playingAudio in audioListBeforPause)
					{
						if (playingAudio != null && playingAudio.audioSource != null)
						{
							playingAudio.audioSource.Play();
						}
					}
				}
				// Cleared even after game over, so a later resume cannot restart these sources.
				audioListBeforPause.Clear();
			}
		}
	}
	#endregion
	

	/// <summary>
	/// Maps a swipe to an aerobatic only after a chain of gates: a missing gesture or player, a
	/// movie, the entry animation, an aerobatic or autopilot already running, a pause, or a swipe
	/// that starts on a HUD collider each cancel it. The chosen aerobatic must also be open in the
	/// tutorial and have enough energy, otherwise an energy warning is broadcast.
	/// </summary>
	public void FingerSwipe( PresentSwipeGesture gesture )
	{
		if(gesture == null)
		{
			return;
		}

		if( MonoSingleton<GameInfo>.inst.Player == null ||
		   BattleManager.Inst.isInMovie)
		{
			return;
		}

		if( EnterAnimMgr.IsAnimPlaying )
		{
			return;
		}

		if( playerControl.IsAerobatic || playerAutoPilot.IsAutoPiloting )
		{
			return;
		}
		
		if( TimeEx.IsPaused )
		{
			return;
		}
		
		Vector2 startPos = gesture.InitPosition;
		FingerGestures.SwipeDirection dir = gesture.Direction;

		if( playerControl && playerControl.IsAerobatic )
		{
			return;
		}

		// Converts the swipe's start point into HUD-camera world space so it can be tested against
		// 2D colliders.
		Vector2 touchPos = MonoSingleton<CameraManager>.inst.HUDCamera.ScreenToWorldPoint(startPos);
		if( Physics2D.OverlapPoint(touchPos, 1<<8) )  //1<<8 means HUDMask
		{
			return;
		}

		// Stored before the direction branches, so it is updated even when the tutorial or energy
		// check then refuses the aerobatic.
		swipeSubHorizDir = gesture.SubHorizDirection;

		if(dir == FingerGestures.SwipeDirection.Up)
		{
			if( !IsAerobaticOpenInTutorial( AerobaticType.Climbout ) )
			{
				return;
			}
			if( playerPlaneAction.EnoughEnergyToClimbout() )
			{
				Climbout();
			}
			else
			{
				WarnEnergyNotEnough();
			}
			
		}
		else if(dir == FingerGestures.SwipeDirection.Down)
		{
			if( !IsAerobaticOpenInTutorial( AerobaticType.FlipFlop ) )
			{
				return;
			}
			if( playerPlaneAction.EnoughEnergyToBackRoll() )
			{
				BackRoll();
			}
			else
			{
				WarnEnergyNotEnough();
			}

		}
		else if(dir == FingerGestures.SwipeDirection.Left 
		        || dir == FingerGestures.SwipeDirection.SubLeft
		        || dir == FingerGestures.SwipeDirection.UpLeft )
		{
			if( !IsAerobaticOpenInTutorial( AerobaticType.RollLeft ) )
			{
				return;
			}
			if( playerPlaneAction.EnoughEnergyToHoriRoll() )
			{
				HoriRollLeft();
			}
			else
			{
				WarnEnergyNotEnough();
			}
		}
		else if(dir == FingerGestures.SwipeDirection.Right
		        || dir == FingerGestures.SwipeDirection.SubRight
		        || dir == FingerGestures.SwipeDirection.UpRight )
		{
			if( !IsAerobaticOpenInTutorial( AerobaticType.RollRight ) )
			{
				return;
			}

			if( playerPlaneAction.EnoughEnergyToHoriRoll() )
			{
				HoriRollRight();
			}
			else
			{
				WarnEnergyNotEnough();
			}
		}

	}

	/// <summary>
	/// With no tutorial controller, every aerobatic is allowed.
	/// </summary>
	bool IsAerobaticOpenInTutorial( AerobaticType aerobaticType )
	{
		if( TutorialController.Inst == null )
		{
			return true;
		}
		
		return TutorialController.Inst.IsAerobaticOpen( aerobaticType );
	}
	
	private void Climbout()
	{
		BrocastStartAerobaticMsg(AerobaticType.Climbout);

		PlaySpecialMoveAudioClip( "SpecialMove_Climbout" );
	}
	
	private void BackRoll()
	{
		BrocastStartAerobaticMsg(AerobaticType.FlipFlop);

		PlaySpecialMoveAudioClip( "SpecialMove_BackRoll1" );
	}
	
	private void HoriRollLeft()
	{
		BrocastStartAerobaticMsg(AerobaticType.RollLeft);

		PlaySpecialMoveAudioClip( "SpecialMove_HoriRoll" );
	}
	
	private void HoriRollRight()
	{
		BrocastStartAerobaticMsg(AerobaticType.RollRight);

		PlaySpecialMoveAudioClip( "SpecialMove_HoriRoll" );
	}

	void BrocastStartAerobaticMsg(AerobaticType aType)
	{
		Messenger<AerobaticType>.Broadcast("StartAerobatic", aType);
	}

	void WarnEnergyNotEnough()
	{
		Messenger.Broadcast("WarnEnergyNotEnough");
	}

	/// <summary>
	/// Plays the clip at the player plane's transform and records its handle under the clip ID, so
	/// pause and player destruction can reach it later.
	/// </summary>
	public void PlaySpecialMoveAudioClip( string clipID )
	{
		int handle = UnitsAudioHelper.PlayClip( clipID ,playerPlaneAction.transform);
		playSpecialClip[clipID] = handle;
	}
	
	void StopSpecialMoveAudioClip()
	{
		foreach( var clip in playSpecialClip )
		{
			UnitsAudioHelper.StopClip( clip.Value );
		}
		playSpecialClip.Clear();
	}

}
