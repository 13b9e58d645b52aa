/*
 * Shows an interstitial ad for eligible players, holding a touch-blocking mask page up for one
 * second before the ad appears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PopAd : MonoSingleton<PopAd>
{
	//弹出的广告，返回true说明成功弹出
	public bool AutoPop()
	{
		// An ADShow of 0 or a level below AutoPopADLevel skips the ad entirely.
		if (UserProfile.inst.ADShow == 0 || UserProfile.inst.Level < DataMgrSingleton<GameEtcCfgMgr>.Inst.AutoPopADLevel)
			return false;
		
		return ShowAd ();
	}

	void Awake()
	{
		Chartboost.Init ();
	}

	bool ShowAd()
	{
		if(Chartboost.AdAvailable())
		{
			//防止误触
			MonoSingleton<PageController>.inst.ShowPopPage("MaskPage", PageData.Hash("depth", 1000, "block", true));
			StartCoroutine (Show_Coroutine());
			return true;
		}

		return false;
	}

	IEnumerator Show_Coroutine()
	{
		// ShowAd has already returned true before this wait ends.
		yield return Yielders.GetWaitForSeconds(1);

		MonoSingleton<PageController>.inst.HidePage ("MaskPage", null);
		Chartboost.ShowAd ();
	}

	public override void Release()
	{
		
	}

}
