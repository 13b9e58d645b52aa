/*
 * Holds the config fields of one scuffle entry: the NPC names and level, the game time, and the
 * experience and gold for each kill.
 */
using System.Collections.Generic;

public class ScuffleData
{
	public List<string> NpcNameList = new List<string>();
	public int NpcLev;
	public float GameTime;
	public int KillNpcExp;
	public int KillNpcGold;
}
