/*
 * Returns true, claiming the AI tick, while BattleManager reports that a movie is playing;
 * otherwise returns false.
 */
using UnityEngine;

public class InMovieState : State
{
	public InMovieState ()
	{
	}
	
	public void AIEnter( AIEntity entity )
	{
	}
	
	public bool AIExcute( ref AIEntity entity )
	{
		//播放电影回调开始行为
		if( BattleManager.Inst.isInMovie )
		{
			return true;
		}

		return false;
	}
	
	public void AIExit( AIEntity entity )
	{
	}
}
