/*
 * Turns up to six optional nozzle transforms in response to InUpSpeed (open to 15°) and
 * InAdjustSpeed (close to 0°). The angle is smoothed with SmoothDampAngle only when one of these
 * messages arrives, so the nozzles move only on frames where a message is broadcast. InDownSpeed
 * is not handled, so slowing down leaves the nozzles where they are.
 */
using UnityEngine;

public class TailpipeControl : MonoBehaviour {
	public Transform l1, l2, l3, r1, r2, r3;

	float velocity;

	float tempAngle;

	public float tempTailpipeAngle;

	private float tailpipeAngle = 15;

	void Awake () {
		Messenger.AddListener ("InUpSpeed", UpSpeed);
		Messenger.AddListener ("InAdjustSpeed", AdjustSpeed);
	}

	void OnDestroy () {
		Messenger.RemoveListener ("InUpSpeed", UpSpeed);
		Messenger.RemoveListener ("InAdjustSpeed", AdjustSpeed);
	}

	/// <summary>
	/// Left and right pieces get opposite signs so each pair opens symmetrically; missing
	/// transforms are skipped.
	/// </summary>
	void TailpipeAnim () {
		tempAngle = Mathf.SmoothDampAngle (tempAngle, tempTailpipeAngle, ref velocity, 0.2f);
		if (l1 != null) {
			l1.localEulerAngles = new Vector3 (-tempAngle, 0, 0);
		}
		if (r1 != null) {
			r1.localEulerAngles = new Vector3 (-tempAngle, 0, 0);
		}
		if (l2 != null) {
			l2.localEulerAngles = new Vector3 (0, -tempAngle, 0);
		}
		if (r2 != null) {
			r2.localEulerAngles = new Vector3 (0, tempAngle, 0);
		}
		if (l3 != null) {
			l3.localEulerAngles = new Vector3 (0, tempAngle, 0);
		}
		if (r3 != null) {
			r3.localEulerAngles = new Vector3 (0, -tempAngle, 0);
		}
	}

	void AdjustSpeed () {
		tempTailpipeAngle = 0;
		TailpipeAnim ();
	}

	void UpSpeed () {
		tempTailpipeAngle = tailpipeAngle;
		TailpipeAnim ();
	}

}
