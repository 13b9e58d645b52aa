/*
 * Forwards each trigger entry on this collider up the hierarchy as a "RecieveTriggerMessager"
 * message, unless the component is disabled.
 */
using UnityEngine;

public class FighterOnTrigger : MonoBehaviour 
{
	private void OnTriggerEnter(Collider other)
	{
		// Unity still sends trigger events to disabled scripts, so the check is made here.
		if (enabled == false)  return;
		this.SendMessageUpwards("RecieveTriggerMessager", other);
	}
}
