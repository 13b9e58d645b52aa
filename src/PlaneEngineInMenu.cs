/*
 * Controls one engine emitter in the menu. The emitter starts switched off and emits only while
 * the main menu close-up is on, the plane last chosen through "ChangePlane" is the one bound by
 * Init, and that plane is owned. Listeners are added in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class PlaneEngineInMenu : MonoBehaviour
{
	string bindPlane;
	ParticleEmitter emitter;
	bool isPlaneFocus = false;
	/// <summary>
	/// AddComponent runs Awake before AppearanceControl calls Init, so bindPlane is null until Init
	/// runs.
	/// </summary>
	private void Awake()
	{
		emitter = gameObject.GetComponent<ParticleEmitter>();
		emitter.emit = false;
		AddListener();
	}
	private void OnDestroy()
	{
		RemoveListener();
	}
	public void Init(string bindPlane)
	{
		this.bindPlane = bindPlane;
	}

	private void AddListener()
	{
		Messenger<string>.AddListener("ChangePlane", OnChangePlane);
		Messenger<bool>.AddListener("MainUICloseUpUpdate",OnMainUICloseUpUpdate);
	}
	private void RemoveListener()
	{
		Messenger<string>.RemoveListener("ChangePlane", OnChangePlane);
		Messenger<bool>.RemoveListener("MainUICloseUpUpdate", OnMainUICloseUpUpdate);
	}

	private void OnChangePlane(string planeName)
	{
		// Only the latest ChangePlane counts. The emitter itself changes only on the next close-up
		// update.
		isPlaneFocus = (planeName == bindPlane);
	}

	private void OnMainUICloseUpUpdate(bool focus)
	{
		//已拥有,且聚焦,且处于主界面特写 ----> emit=true,否则emit=false
		bool shouldEmit = focus && isPlaneFocus && Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(bindPlane);
		emitter.emit = shouldEmit;
	}
}
