/*
 * Every LateUpdate, also in the editor, copies the renderer's two transform matrices into its
 * shared material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlaneObjectToWorld : MonoBehaviour
{
	void LateUpdate () {
		this.renderer.sharedMaterial.SetMatrix("localToWorldMatrix",  this.renderer.localToWorldMatrix);
		this.renderer.sharedMaterial.SetMatrix("worldToLocalMatrix",  this.renderer.worldToLocalMatrix);
	}
}
