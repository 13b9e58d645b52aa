/*
 * Moves a single streak sprite along its local x axis from a random start point, raising its alpha
 * while each run lasts. When a run ends it starts a new one while isActive is true; otherwise it
 * deactivates its GameObject. SpeedLineManager sets its parameters and isActive.
 */
using UnityEngine;

public class SpeedLine : MonoBehaviour {
	SpriteRenderer spriteRender;

	Transform myTransform;

	float moveTime;

	float currentMoveTime;

	public bool isActive;

	public Transform targetTrans;
	Vector3 localEulerAngles;

	public float speed = 100f;
	public Color color = Color.white;
	public float gene = 1.0f;
	public int width = 20;
	public float beginPosXMin = 20;
	public float beginPosxMax = 45;
	public float beginPosZMin = 200;
	public float beginPosZMax = 230;
	public int colorGene = 1;

	public float alphaRadio = 0.8f;

	void Awake() {
		myTransform = this.transform;
		targetTrans = myTransform.parent;
		spriteRender = this.GetComponent<SpriteRenderer>();
		localEulerAngles = myTransform.localEulerAngles;
	}

	/// <summary>
	/// Tilts the sprite about x by the angle between its xy position and the x axis, so a line at
	/// (30, 30) gets 45°.
	/// </summary>
	void Update() {
            Vector3 currentLocalPos = myTransform.localPosition;
			Vector3 targetPos = new Vector3 (currentLocalPos.x, 0, 0);
			float angleX = Vector3.Angle (targetPos, new Vector3 (currentLocalPos.x, currentLocalPos.y, 0));

			localEulerAngles.x = angleX;
			myTransform.localEulerAngles = localEulerAngles;

            if (currentMoveTime < moveTime)
            {
                // Alpha is raised and then scaled each frame: with frame time 0.02, colorGene 1
                // and alphaRadio 0.8, it goes 0 → 0.016 and settles near 0.08.
                color.a = Mathf.Clamp01(color.a + Time.deltaTime * colorGene);
				color.a *= alphaRadio;
				SetColor (color);
				currentMoveTime += Time.deltaTime;
				myTransform.Translate (new Vector3(speed * Time.deltaTime, 0, 0));
            }
            else if (isActive)
            {
                BeginMove(moveTime);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
	}

	void SetColor (Color newCol)
    {
		spriteRender.color = newCol;
	}

	/// <summary>
	/// Picks a random point at radius 45·gene. If it lands within width of the centre on both x and
	/// y, x is moved to ±[beginPosXMin, beginPosxMax]; z is always redrawn from its own range.
	/// </summary>
	public void BeginMove (float time)
    {
		color.a = 0;
		Vector3 pos = UnityEngine.Random.onUnitSphere * 45 * gene;
		if (Mathf.Abs (pos.x) < width && Mathf.Abs (pos.y) < width) {
			pos.x = UnityEngine.Random.Range (beginPosXMin, beginPosxMax);
			if (UnityEngine.Random.value > 0.5) {
				pos.x *= -1;
			}
		}
		pos.z = UnityEngine.Random.Range (beginPosZMin, beginPosZMax);
		myTransform.localPosition = pos;
        moveTime = time;

		currentMoveTime = 0;
		SetColor (color);
	}
}
