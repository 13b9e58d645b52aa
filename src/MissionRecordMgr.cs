/*
 * Holds a mission-active flag and the server time at which it opened, and reports how much of a
 * 24-hour window remains.
 */
using UnityEngine;

public class MissionRecordMgr : MonoSingleton<MissionRecordMgr>
{


	private bool missionActive;
	private double missionOpenTime;

	public override void Release()
	{
		
	}


	public void OpenMission(int missionIdx)
	{
	}
	

	public bool IsMissionActive()
	{
		return missionActive;
	}
	
	public int GetCurrentMissionInProgress()
	{
		return 0;
	}
	
	public bool IsIntelligenceEnoughToOpenMission( int missionIdx )
	{
		int maxIntelligence = 10;
		int needIntelligence = DataMgrSingleton<MissionDataMgr>.Inst.GetMissionItem(missionIdx).GetNumberOfIntelligence(maxIntelligence);
		int intelligence = 0;
		return intelligence >= needIntelligence;
	}
	
	public bool HasPermissionToOpenMission()
	{
		return false;
	}
	
	public double MissionTimeLeft()
	{
		if( missionActive )
		{
			// 60*60*24 = 86400 is added to the open time in ServerTime's units. With an open time
			// of 1000 and a ServerTime of 5000 the result is 82400, and it goes negative once the
			// window has passed.
			return 60 * 60 * 24 + missionOpenTime - MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
		}
		else
		{
			// -1 means no mission is active.
			return -1;
		}
	}
	
	private void Check()
	{
		if( IsMissionActive() )
		{
			double missionLeft = MissionTimeLeft();
			if( missionLeft <= 0 )
			{
			}
		}
	}
	
	public void CalcResult()
	{
	}
}
