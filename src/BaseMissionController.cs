/*
 * Holds the state a mission controller gathers when a mission begins. MissionStart copies the
 * battle manager, mission index, game mode and terrain from BeforeGameInfo, fetches the fight
 * status singleton and sets isFighting. Subclasses read these protected fields, so MissionStart
 * has to run before they are used.
 */
using UnityEngine;
using System.Collections.Generic; //用于使用List；


public class BaseMissionController : MonoBehaviour
{
    protected PlayerPlaneAction playerPlaneAction;
    protected BattleManager battleMgr;
    protected bool isFighting;
    protected FightStatusDataMgr fightStatus;
    protected GameModes gameMode;
    protected TerrainNames terrain;
    /// <summary>
    /// The mission ID is kept inside an XInt and is read and written only through the missionID
    /// property, not as a plain int.
    /// </summary>
    private XInt __missionID = new XInt();

    protected int missionID
    {
        get {
            return this.__missionID.Value;
        }
        set {
            this.__missionID.Value = value;
        }
    }

    protected virtual void MissionStart()
    {
        this.battleMgr = BattleManager.Inst;
        this.missionID = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        this.gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
        this.terrain = MonoSingleton<BeforeGameInfo>.inst.TerrainName;
        this.isFighting = true;
        this.fightStatus = MonoSingleton<FightStatusDataMgr>.inst;
    }
}
