/*
 * An empty component marked to execute in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ButtonSizeAndPosEditor : MonoBehaviour {
}
