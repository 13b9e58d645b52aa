/*
 * Plane purchase page used for pushed planes. Awake swaps in a PushPlanePurchaseModel as the view
 * context. OnBringIn reads "pushTag" from the page data and picks the buy handler: "normal",
 * "festival" or none. While enabled, UpdateExpireTime runs every second to refresh the expiry text
 * from PushPlaneManager or from the festival config. Both buy handlers stop if the plane is owned
 * or its purchase count is not positive; otherwise PurchaseWorkflow's callback sends the server
 * request, adds the plane locally, focuses it and broadcasts ChangePlane.
 */
using System;
using UnityEngine;

public class PushPlanePurchasePageLogic : PlanePurchasePageLogic
{
	private string pushTag;

	public PushPlanePurchasePageLogic()
	{
	}

	protected override void Awake()
	{
		// Replaces the base model, so the casts to PushPlanePurchaseModel in OnBringIn rely on
		// this override having run.
		this.planePurchaseModel = new PushPlanePurchaseModel(this);
		this.View.SetContext(this.planePurchaseModel);
	}

	public override void OnBringIn(PageData data)
	{
		base.OnBringIn(data);
		// Page data must contain "pushTag" as a string; any tag other than "normal" or "festival"
		// leaves no buy handler.
		this.pushTag = (string)data["pushTag"];
		if (this.pushTag == "normal")
		{
			(this.planePurchaseModel as PushPlanePurchaseModel).OnTapBuyHandle = new Action(this.OnTapBuyNormal);
		}
		else if (this.pushTag == "festival")
		{
			(this.planePurchaseModel as PushPlanePurchaseModel).OnTapBuyHandle = new Action(this.OnTapBuyFestival);
		}
		else
		{
			(this.planePurchaseModel as PushPlanePurchaseModel).OnTapBuyHandle = null;
		}
	}

	private void OnEnable()
	{
		// Runs at once (0 s delay) and then every second while enabled; OnDisable cancels it.
		base.InvokeRepeating("UpdateExpireTime", 0f, 1f);
	}

	private void OnDisable()
	{
		base.CancelInvoke("UpdateExpireTime");
	}

	private void UpdateExpireTime()
	{
		if (this.pushTag == "normal")
		{
			double pushPlaneLeftTime = Singleton<PushPlaneManager>.inst.GetPushPlaneLeftTime();
			this.planePurchaseModel.ExpireTime = TimeFormatter.FormatTime(pushPlaneLeftTime, TimeFormatter.TimeUnitType.t1);
		}
		else if (this.pushTag == "festival")
		{
			FestivalPlaneDataMgr.FestivalPushPlaneCfgItem festivalPushPlaneCfgItem = null;
			string planeCode = DataMgrSingleton<FestivalPlaneDataMgr>.Inst.GetPushPlane(out festivalPushPlaneCfgItem);
			// The text is updated only when the festival push plane is the plane on this page and
			// its config exists; otherwise the previous text stays.
			if (planeCode == this.planePurchaseModel.PlaneCode && festivalPushPlaneCfgItem != null)
			{
				this.planePurchaseModel.ExpireTime = TimeFormatter.FormatTime(festivalPushPlaneCfgItem.GetTimeLeft(), TimeFormatter.TimeUnitType.t1);
			}
		}
	}

	private void OnTapBuyNormal()
	{
		string planeCode = this.planePurchaseModel.PlaneCode;
		if (Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode))
		{
			return;
		}
		Cost cost = new Cost();
		int num = 0;
		// GetPurchaseInfo fills num and cost through ref; a num of zero or less means there is
		// nothing to buy.
		DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPurchaseInfo(planeCode, ref num, ref cost);
		if (num <= 0)
		{
			return;
		}
		Singleton<PurchaseWorkflow>.inst.StartPurchase(cost, delegate
		{
			// The normal request includes the plane category, while the festival request omits it.
			MonoSingleton<Client>.inst.Request("PurchasePushPlane", new object[]
			{
				planeCode,
				num,
				DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeCode),
				MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId()
			});
			Singleton<PlaneRecordMgr>.inst.AddPlaneAfterPurchaseSuccess(planeCode);
			MonoSingleton<Han>.inst.FocusPlane(planeCode);
			Messenger<string>.Broadcast("ChangePlane", planeCode);
		});
	}

	private void OnTapBuyFestival()
	{
		string planeCode = this.planePurchaseModel.PlaneCode;
		if (Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode))
		{
			return;
		}
		// Festival purchases also require the plane to be active in the current festival.
		if (!DataMgrSingleton<FestivalPlaneDataMgr>.Inst.IsPlaneActiveInFestival(planeCode))
		{
			return;
		}
		Cost cost = new Cost();
		int num = 0;
		DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPurchaseInfo(planeCode, ref num, ref cost);
		if (num <= 0)
		{
			return;
		}
		Singleton<PurchaseWorkflow>.inst.StartPurchase(cost, delegate
		{
			MonoSingleton<Client>.inst.Request("PurchaseFestivalPushPlane", new object[]
			{
				planeCode,
				num,
				MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId()
			});
			Singleton<PlaneRecordMgr>.inst.AddPlaneAfterPurchaseSuccess(planeCode);
			MonoSingleton<Han>.inst.FocusPlane(planeCode);
			Messenger<string>.Broadcast("ChangePlane", planeCode);
		});
	}
}
