/*
 * Keeps the attached UIPanel clipped to the full active UI area. It sets a hard-edged soft clip at
 * start and again on every screen resize, and unsubscribes when destroyed.
 */
using UnityEngine;

/// <summary>
/// TabPage的裁减区域满足特殊比例
/// 此类响应了特殊比例的屏幕适配问题
/// </summary>
public class TabPageConstrain : MonoBehaviour {
	UIPanel panel;
	void Awake()
	{
		UICamera.onScreenResize += onScreenResize;
	}
	
	void Start()
	{
		SetPanelClipRegion();
	}
	
	void OnDestroy()
	{
		UICamera.onScreenResize -= onScreenResize;
	}
	
	void onScreenResize()
	{
		SetPanelClipRegion();
	}
	
	void SetPanelClipRegion()
	{
		if(panel == null){
			panel = GetComponent<UIPanel>();
		}
		
		if(panel != null){
			panel.clipping = UIDrawCall.Clipping.SoftClip;
			panel.clipSoftness = Vector2.zero;
			// NGUI reads this as a centre of (0, 0) plus a width and height, so the clip spans the
			// whole active screen.
			panel.baseClipRegion = new Vector4(0, 0,
			                                   MonoSingleton<UIRootManager>.inst.ActiveWidth,
			                                   MonoSingleton<UIRootManager>.inst.ActiveHeight);
		}
	}
}
