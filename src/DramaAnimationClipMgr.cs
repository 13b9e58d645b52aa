/*
 * Singleton that maps drama clip names to their timing and maps naval battle mission and level
 * keys to the ordered clips played on entry. The constructor fills both tables once. Lookups use
 * the dictionary indexer, so an unknown name or key throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drama animation clip mgr.
/// </summary>
public class DramaAnimationClipMgr
{
	private Dictionary<string,DramaAnimClipAttr> clipAttrDic;

	private static DramaAnimationClipMgr _inst;
	private DramaAnimationClipMgr ()
	{
		InitClipAttr();

		InitNavalBattleEntryClipList();
	}

	/// <summary>
	/// The first read builds the instance, which fills both tables; later reads return that same
	/// object.
	/// </summary>
	public static DramaAnimationClipMgr Inst
	{
		get{
			if(_inst==null)
			{
				_inst=new DramaAnimationClipMgr();
			}
			return _inst;
		}
	}

	void InitClipAttr()
	{
		clipAttrDic=new Dictionary<string, DramaAnimClipAttr>();

		// Every registered clip uses the same timing: fade in from 0 for 0.5 s, fade out from 7.5
		// s for 0.5 s, and show the message at 1.5 s.
		clipAttrDic["DramaAnim_a1"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
		clipAttrDic["DramaAnim_a2"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
		clipAttrDic["DramaAnim_a3"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);

		clipAttrDic["DramaAnim_b4"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
		clipAttrDic["DramaAnim_b5"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
		clipAttrDic["DramaAnim_b6"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
		
		clipAttrDic["DramaAnim_c7"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
		clipAttrDic["DramaAnim_c8"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
		clipAttrDic["DramaAnim_c9"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
		clipAttrDic["DramaAnim_c10"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);

		clipAttrDic["DramaAnim_d1"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
		clipAttrDic["DramaAnim_d2"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
		clipAttrDic["DramaAnim_d3"]=new DramaAnimClipAttr(0.000f, 0.500f, 7.500f, 0.500f,1.500f);
	}

	void InitNavalBattleEntryClipList()
	{
		nbEntryClipListDic=new Dictionary<string, List<string>>();
		
		// The three levels of a mission share one List instance, so changing a returned list
		// changes it for every level of that mission.
		List<string> clipGroup1=new List<string>(){ "DramaAnim_a1","DramaAnim_a2","DramaAnim_a3"};
		List<string> clipGroup2=new List<string>(){ "DramaAnim_b4","DramaAnim_b5","DramaAnim_b6"};
		List<string> clipGroup3=new List<string>(){ "DramaAnim_c7","DramaAnim_c8","DramaAnim_c9","DramaAnim_c10"};
		List<string> clipGroup4=new List<string>(){ "DramaAnim_d1","DramaAnim_d2","DramaAnim_d3"};
		
		nbEntryClipListDic["NB_1_1"]=clipGroup1;
		nbEntryClipListDic["NB_1_2"]=clipGroup1;
		nbEntryClipListDic["NB_1_3"]=clipGroup1;
		
		nbEntryClipListDic["NB_2_1"]=clipGroup2;
		nbEntryClipListDic["NB_2_2"]=clipGroup2;
		nbEntryClipListDic["NB_2_3"]=clipGroup2;
		
		nbEntryClipListDic["NB_3_1"]=clipGroup3;
		nbEntryClipListDic["NB_3_2"]=clipGroup3;
		nbEntryClipListDic["NB_3_3"]=clipGroup3;
		
		nbEntryClipListDic["NB_4_1"]=clipGroup4;
		nbEntryClipListDic["NB_4_2"]=clipGroup4;
		nbEntryClipListDic["NB_4_3"]=clipGroup4;
	}

	/// <summary>
	/// Gets the drama animation clip attribute.
	/// </summary>
	/// <returns>The drama animation clip attribute.</returns>
	/// <param name="clipName">Clip name.</param>
	public DramaAnimClipAttr GetDramaAnimClipAttr(string clipName)
	{
		// Throws KeyNotFoundException for a name not registered in InitClipAttr.
		return clipAttrDic[clipName];
	}

	Dictionary<string,List<string>> nbEntryClipListDic;
	/// <summary>
	/// Gets the naval battle entry clip name list.
	/// </summary>
	/// <returns>The naval battle entry clip name list.</returns>
	/// <param name="missionID">Mission ID.</param>
	/// <param name="levelID">Level ID.</param>
	public List<string> GetNavalBattleEntryClipNameList(int missionID,int levelID)
	{
		// The key has the form NB_{mission}_{level}. For example, missionID 2 and levelID 3 give
		// NB_2_3, which maps to clips b4 to b6. Missions outside 1–4 or levels outside 1–3 throw.
		string key="NB_"+missionID+"_"+levelID;
		return  nbEntryClipListDic[key];
	}

}
