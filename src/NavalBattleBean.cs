/*
 * Data for one naval battle mission: its ID, whether it is open, and its levels, with a lookup by
 * level number and a JSON-based ToString.
 */
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Naval battle bean.
/// 海战章节的Bean
/// </summary>
public class NavalBattleBean 
{
	public int missionID;

	public bool isOpen;

	public List<NavalBattleLevelBean> levelBeanList;

	public int LevelCnt{
		get{ return levelBeanList.Count;}
	}
	
	public NavalBattleLevelBean GetLevelBean(int level)
	{
		// Returns null when no level matches; if several match, the first one wins.
		return levelBeanList.Where(item=>item.level==level).FirstOrDefault();
	}

	public override string ToString ()
	{
		return string.Format ("[NavalBattleBean: missionID={0}, isOpen={1}, levelBeanList={2}]", missionID, isOpen,MiniJSON.Json.Serialize(levelBeanList));
	}


}
