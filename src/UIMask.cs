/*
 * Sets alpha, click blocking and collider state on an overlay's components through write-only
 * properties.
 */
using UnityEngine;

public class UIMask : MonoBehaviour {
    public UIWidget widget;
    public BoxCollider2D collider;
    public NGUIOnClickBinding clickBinding;

    public float Alpha {
        set {
            // An unassigned component makes the setter do nothing.
            if (widget) {
                widget.alpha = value;
            }
        }
    }

    public bool Block {
        set {
        if (clickBinding) {
                clickBinding.block = value;
            }
        }
    }

    public bool ActiveCollider {
        set {
            if (collider) {
                collider.enabled = value;
            }
        }
    }
}
