/*
 * Spins the object every frame by forward times speed degrees per second, running in edit mode
 * too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotateGameObject : MonoBehaviour
{
	private Transform myTransform;
	public float speed = 10.0f;
	public Vector3 forward = new Vector3(0, 0, 1);

	void Awake()
	{
		myTransform = transform;
	}

	void Start()
	{
	}

	void Update()
	{
		myTransform.Rotate(forward * speed * Time.deltaTime);
	}
}
