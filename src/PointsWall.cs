/*
 * Connects to the offer-wall SDK at startup and, once connected, creates one placement and keeps
 * requesting its content so the wall can be shown on demand. SDK callbacks arrive through static
 * events hooked in OnEnable and unhooked in OnDisable; each readiness or dismiss callback raises
 * onAdAvailabilityChange so listeners can re-read PointsWallAvailable.
 */
using System;
using MyDebug;
using TapjoyUnity;

public class PointsWall : MonoSingleton<PointsWall>
{
	/// <summary>
	/// Null until the connect succeeds, so ShowPointsWall only logs before then.
	/// </summary>
	TJPlacement p;
	string sdkKey = "TAPJOY_SDK_KEY";
	float multiplier = 1.4f;
	string placement= "PointWall";

	public event Action onAdAvailabilityChange;

	void Awake()
	{
		TapjoyUnity.Internal.ApiBindingAndroid.Install();
		Tapjoy.SetDebugEnabled(Debug.isDebugBuild);
		Tapjoy.Connect(sdkKey);
	}

	void OnEnable()
	{
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		Tapjoy.OnConnectFailure += HandleConnectFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentDismiss += HandlePlacementDismiss;
		TJPlacement.OnRequestFailure += OnRequestFailure;
	}

	/// <summary>
	/// A wall that is not loaded yet is requested instead of shown; listeners learn of its
	/// readiness through onAdAvailabilityChange.
	/// </summary>
	public void ShowPointsWall()
	{
		if (p != null)
		{
			if (p.IsContentReady ())
			{
				p.ShowContent();
			}
			else
			{
				p.RequestContent();
			}
		}
		else
		{
			Debug.Log("placement is null");
		}	
	}

	public bool PointsWallAvailable
	{
		get { return p != null && p.IsContentReady(); }
	}


	public void HandleConnectSuccess()
	{
		Debug.Log("Connect Success");
		Tapjoy.SetUserID(Identifys.UserId);
		Tapjoy.SetCurrencyMultiplier(multiplier);
		p = TJPlacement.CreatePlacement(placement);
		p.RequestContent();
	}

	public void HandleConnectFailure()
	{
		Debug.Log("Connect failure");
	}

	public void OnRequestFailure(TJPlacement placement, string error)
	{
		Debug.Log("OnRequestFailure : " + error);
		if (p != null)
		{
			// Inside a battle whose over page is not ready, a failed request is not retried.
			if(BattleManager.Exist() && !BattleManager.Inst.OverPageReady)
			{
				return;
			}
			p.RequestContent();
		}
	}

	public void HandlePlacementContentReady(TJPlacement tjPlacement)
	{
		Debug.Log("HandlePlacementContentReady " + tjPlacement.GetName() + "  IsContentReady : " + tjPlacement.IsContentReady());
		if(onAdAvailabilityChange != null)
			onAdAvailabilityChange();
	}

	public void HandlePlacementDismiss(TJPlacement tjPlacement)
	{
		Debug.Log("HandlePlacementDismiss " + tjPlacement.GetName() + "  IsContentReady : " + tjPlacement.IsContentReady());
		if(onAdAvailabilityChange != null)
			onAdAvailabilityChange();
		// After dismissal, a placement with no ready content is requested again so a later
		// ShowPointsWall can show it at once.
		if (!tjPlacement.IsContentReady ())
			tjPlacement.RequestContent ();
	} 

	void OnDisable()
	{
		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		Tapjoy.OnConnectFailure -= HandleConnectFailure;
		TJPlacement.OnContentReady -= HandlePlacementContentReady;
		TJPlacement.OnContentDismiss -= HandlePlacementDismiss;
		TJPlacement.OnRequestFailure -= OnRequestFailure;
	}

	public override void Release()
	{
	}
}
