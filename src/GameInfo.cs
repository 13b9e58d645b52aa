/*
 * Holds shared battle information as a MonoSingleton: the player's camp, the player object with
 * its cached transform and tag, a global target, the current plane name, and lists of friend and
 * enemy unit managers. Awake takes the camp from Photon player data in the 1v1 and 2v2 Photon
 * modes and uses Blue in every other mode. Setting the current plane name also records it through
 * PlaneRecordMgr. Static helpers report whether the game is in a battlefield, the tutorial
 * battlefield or the hangar by checking which singletons exist.
 */
using UnityEngine;

using System.Collections.Generic;
using XLua;

//关于游戏中共同的信息
//start中　player == null 则游戏没开始! CameraMovie外部调用
//做这个类的原因有const类的变量不能在inspector中修改, 其次 start中循环引用,寻找camtrans时还没找到.写成独立的类可以提供更好的入口
public class GameInfo : MonoSingleton<GameInfo>
{
	public Camps camp;
	private GameObject player;
	private Transform playerTrans;
	private string playerTag;
	public Transform GlobalTarget;
	private string currentPlaneName;

    public List<UnitManager> enemyUnitMangerList = new List<UnitManager>();
    public List<UnitManager> friendUnitMangerList = new List<UnitManager>();
	//锁定目标无限距离设置
    public static float TargetChangeDistaceSqr = 25000000f;
    //自动驾驶家锁定目标最大距离
    public static float AutoTargetChangeDistaceSqr = 16000000f;

    public GameObject Player 
    {
        get { return player; }
        set 
        {
            player = value; 
            // The transform and tag are cached only for a non-null player. Assigning null leaves
            // the previous transform and tag in place.
            if (player != null)
            {
                playerTrans = player.transform;
                playerTag = player.transform.tag;
            }
        }
    }

    public string PlayerTag
    {
        get { return playerTag; }
    }

    public Transform PlayerTrans
    {
        get
        {
            return playerTrans;
        }
    }

    /// <summary>
    /// 玩家当前位置，如果获取不到玩家，则取出生点位置
    /// </summary>
    public Vector3 PlayerPosition
    {
        get
        {
            if (Player != null)
            {
                return Player.transform.position;
            }
            else
            {
                return PlayerAutoPilot.centerPoint;
            }
        }
    }

    //当前使用的机型
    public string CurrentPlaneName
    {
        get
        {
            return currentPlaneName;
        }
        set
        {
            currentPlaneName = value;
            PlaneRecordMgr.inst.SetCurrentCategoryPlane(currentPlaneName);
        }
    }

	void Awake ()
	{
        if(MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_1V1 ||
            MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.PHOTON_VER_2V2)
        {
		    camp = PhotonDataMgr.inst.GetMyPlayerCamp();
        }
        else
        {
            camp = Camps.Blue;
        }
	}

    private void Start()
    {
    }

    public override void Release()
    {
        // Release clears the field directly rather than through CurrentPlaneName, so
        // PlaneRecordMgr is not told of the change.
        currentPlaneName = string.Empty;
    }

	/// <summary>
	/// The tutorial check needs both an existing BattleManager and the TUTORIAL game mode.
	/// </summary>
	public static bool IsInTutorialBattlefield() { 	if(BattleManager.Exist() && MonoSingleton<BeforeGameInfo>.inst.GameMode == GameModes.TUTORIAL) return true; return false; }		//教学关战场
	public static bool IsInBattlefield() {			if(BattleManager.Exist()) return true; 							return false; }		//战场
	public static bool IsInHangar() {				if(MonoSingleton<Han>.Exist()) return true;								return false; }		//机库

    // Enemy
    public int EnemyUnitCount
    {
        get
        {
            // The null check keeps the count at 0 if the public list field has been set to null.
            if (enemyUnitMangerList == null)
                return 0;
            else
                return enemyUnitMangerList.Count;
        }
    }
}
