// Stand-in for NGUI's helpers: NGUITools (hierarchy, layers, cameras, sound), NGUIMath (widget bounds), NGUIText (stripping its markup).
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform t in go.transform) SetLayer(t.gameObject, layer);
	}

	public static Camera FindCameraForLayer(int layer)
	{
		// Takes the first camera in Camera.allCameras whose culling mask has the layer, where NGUI
		// checks the UICamera cameras and Camera.main before the rest.
		foreach (Camera c in Camera.allCameras)
		{
			if ((c.cullingMask & (1 << layer)) != 0) return c;
		}
		return null;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	// widgets look their parents up when asked, so there is nothing to mark
	public static void MarkParentAsChanged(GameObject go) { }

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		if (clip == null || listener == null) return null;
		AudioSource source = listener.GetComponent<AudioSource>();
		if (source == null) source = listener.gameObject.AddComponent<AudioSource>();
		// Setting clip and calling Play restarts this one shared source and cuts off a sound it is
		// still playing; NGUI plays through PlayOneShot, so sounds overlap.
		source.clip = clip;
		source.volume = volume;
		source.Play();
		return source;
	}
}

public static class NGUIMath
{
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans) { return WidgetBounds(trans, null); }

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return WidgetBounds(content, relativeTo); }

	// the enabled widgets under content, in relativeTo's space (the world's if null)
	static Bounds WidgetBounds(Transform content, Transform relativeTo)
	{
		Bounds b = new Bounds(relativeTo == null ? content.position : Vector3.zero, Vector3.zero);
		bool any = false;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = relativeTo == null ? c : relativeTo.InverseTransformPoint(c);
				if (any) b.Encapsulate(p);
				else b = new Bounds(p, Vector3.zero);
				any = true;
			}
		}
		return b;
	}
}

public static class NGUIText
{
	static readonly Regex s_Markup = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?su[bp]|url=[^\]]*|/url)\]");

	public static string StripSymbols(string text) { return text == null ? null : s_Markup.Replace(text, ""); }
}
