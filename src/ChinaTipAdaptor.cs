/*
 * Pins the assigned anchor to the screen top on the China channel, otherwise the bottom, then
 * re-triggers screen-resize layout.
 */
using UnityEngine;

public class ChinaTipAdaptor : MonoBehaviour {
	public UIAnchor anchor;

	void Awake(){
		if(anchor != null){
			if (MonoBehaviourSingleton<ChannelManager>.inst.IsChinaChannel ()) {
				anchor.side = UIAnchor.Side.Top;
			} else {
				anchor.side = UIAnchor.Side.Bottom;
			}
			UICamera.TriggerOnScreenResize ();
		}
	}
}
