// Stand-in for NGUI's UICamera: NGUI's events are messages sent to a widget's GameObject ("OnClick", "OnPress", "OnDrag", "OnKey" ...), and Notify sends them (so a test clicks); the first enabled UICamera is the event camera.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public delegate void OnScreenResize();
	public delegate void VoidDelegate(GameObject go);

	public static OnScreenResize onScreenResize;
	public static VoidDelegate onClick;
	public static Camera currentCamera;
	public static Vector3 lastWorldPosition;
	static readonly List<UICamera> s_List = new List<UICamera>();

	public static Camera mainCamera { get { return s_List.Count == 0 ? null : s_List[0].GetComponent<Camera>(); } }

	public static void TriggerOnScreenResize()
	{
		if (onScreenResize != null) onScreenResize();
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (funcName == "OnClick" && onClick != null) onClick(go);
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	void OnEnable() { s_List.Add(this); }
	void OnDisable() { s_List.Remove(this); }
	void Update() { if (s_List[0] == this) currentCamera = GetComponent<Camera>(); }
}
