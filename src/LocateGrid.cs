/*
 * Every frame, edit mode included, sets this object's local x to the x of the panel's final clip
 * region.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LocateGrid : MonoBehaviour {
	public UIPanel panel;
	Transform myTransform;

	void Awake() {
		myTransform = this.transform;
	}

	void Locate(){
		Vector3 pos = myTransform.localPosition;
		pos.x = panel.finalClipRegion.x;
		myTransform.localPosition = pos;
	}
	void Update(){
		Locate ();
	}
}
