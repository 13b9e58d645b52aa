/*
 * Switches the view between a main page and a close-up page, toggled by a double tap inside
 * fingerRect or by a direct call to Action. Awake subscribes to the double-tap event and Release
 * unsubscribes. Each Action broadcasts the state being entered, plays the camera focus, flips
 * IsCloseUp and shows the matching page. Double taps only count while the main or close-up page is
 * active.
 */
using System;
using UnityEngine;

public class CameraCloseUp : MonoSingleton<CameraCloseUp>
{
	public bool IsCloseUp { get; private set; }

	public FingerRect fingerRect;

	public GameObject focusPlane;

	public ViewControl vc;

	public float autoRotateSpeed = 10f;

	private void Awake()
	{
		ExtFingerGestures.OnDoubleTapEvt += OnDoubleTapEvt;
	}

	private void OnDoubleTapEvt(TapGesture gesture)
	{
		if (!MonoSingleton<PageController>.inst.IsMainPageActive && !MonoSingleton<PageController>.inst.IsCloseUpPageActive)
		{
			return;
		}
		Camera mainCamera = UICamera.mainCamera;
		if (mainCamera != null)
		{
			Vector3 vector = UICamera.mainCamera.ScreenToWorldPoint(gesture.StartPosition);
			if (this.fingerRect.Contain(vector))
			{
				this.Action();
			}
		}
	}

	public void Action()
	{
		// Both the broadcast and Play get the state being entered, worked out before IsCloseUp
		// flips below, so moving the flip earlier would send the old state.
		Messenger<bool>.Broadcast("MainUICloseUpUpdate", !this.IsCloseUp);
		this.Play(!this.IsCloseUp);
		this.IsCloseUp = !this.IsCloseUp;
		if (this.IsCloseUp)
		{
			MonoSingleton<PageController>.inst.ShowBasePage("CloseUpPage");
		}
		else
		{
			MonoSingleton<PageController>.inst.ShowBasePage("MainPage");
		}
	}

	private void Play(bool forward)
	{
		if (forward && this.focusPlane != null)
		{
			this.vc.cameraOribitParams.target = MonoSingleton<Han>.inst.stand;
		}
		this.vc.Focus(forward);
	}

	public override void Release()
	{
		ExtFingerGestures.OnDoubleTapEvt -= OnDoubleTapEvt;
	}
}
