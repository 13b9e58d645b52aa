/*
 * Fades a cloud sprite according to its distance from the active camera. After the terrain loads,
 * it takes CloudManager's colour at zero alpha and spins its parent to a random angle. Then, each
 * frame while visible, it faces the camera and recomputes alpha.
 */
using UnityEngine;
using System.Collections;

public class CloudController : MonoBehaviour {

	SpriteRenderer cloud;
	Transform myTransform;
	Transform camTrans;
	CloudManager manager;
	public Color color = new Color(1, 1, 1, 1);
	float distance;
	/// <summary>
	/// All three thresholds are compared against squared distance, so they stand for 3000, 2000 and
	/// 500 units.
	/// </summary>
	int showDis = 9000000;
	int standDis = 4000000;
	int unShowDis = 250000;
	float a;

	bool isStart = false;
	Vector3 position;

	float maxAlpha = 0.9f;

	void Awake() {
		myTransform = transform;
		cloud = myTransform.GetComponent<SpriteRenderer>();
		manager = myTransform.root.GetComponent<CloudManager>();
	}

	IEnumerator Start() {
		while (!TerrainManager.inst.IsTerrainLoaded) {
			yield return null;
		}
		isStart = true;
		color = manager.cloudColor;
		color.a = 0;
		cloud.color = color;
		myTransform.parent.Rotate(0, 0, Random.value * 360);
	}
	
	// Update is called once per frame
	void Update () {
		if (cloud.isVisible && isStart) {
			if (CameraManager.Exist() && CameraManager.inst.CurrentCamera)
			{
				camTrans = CameraManager.inst.CurrentCamera.transform;
			}
			else 
			{
				camTrans = Camera.main.transform;
			}
			if (camTrans) 
			{
				position = camTrans.position;
				distance = (myTransform.position - position).sqrMagnitude;
				myTransform.LookAt(position);
				// * 开发文档P.102有相关公式
				if (distance > showDis) {
					a = 0;
				} else if (distance > standDis) {
					// Alpha ramps linearly between 3000 and 2000 units; for example, a squared
					// distance of 6500000 gives 1 - 2500000/5000000 = 0.5, which shows as 0.45
					// after maxAlpha.
					a = 1 - (distance - standDis) / (showDis - standDis);
				} else if (distance > unShowDis) {
					a = 1.0f;
				} else if (distance <= unShowDis) {
					a = distance / unShowDis;
				}
				
				if(cloud.enabled)
				{
					color.a = Mathf.Clamp01(a);
					color.a *= maxAlpha;
					cloud.color = color;
				}
			}
		}
	}
}
