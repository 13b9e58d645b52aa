/*
 * Holds a player's star count for one career mission. The mode and ID are fixed at construction,
 * while SetStarNum overwrites the count without checking it against any limit.
 */
using UnityEngine;

/// <summary>
/// 生涯模式 关卡 记录
/// </summary>
public class CareerRecord
{
    private GameModes gameMode;
    private int missionID;
    private int starNum;

    public CareerRecord(GameModes gameMode, int missionID,int starNum)
    {
        this.gameMode = gameMode;
        this.missionID = missionID;
        this.starNum = starNum;
    }

    public GameModes GameMode
    {
        get { return gameMode; }
    }

    public int MissionID
    {
        get { return missionID; }
    }

    public int StarNum
    {
        get { return starNum; }
    }

    public void SetStarNum(int _starNum)
    {
        starNum = _starNum;
    }
}
