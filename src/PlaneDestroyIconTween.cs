/*
 * Plays a tween when a plane with a chosen index is set up again after being destroyed. It listens
 * for PlaneInitAfterPlaneDestroy and compares the index it receives with carePlaneIdx.
 */
using UnityEngine;

public class PlaneDestroyIconTween : MonoBehaviour
{
    [SerializeField]
    private UISimplePlayTween playTween;

    [SerializeField]
    private int carePlaneIdx;

    private void Awake()
    {
        Messenger<int>.AddListener("PlaneInitAfterPlaneDestroy", OnPlaneInitAfterPlaneDestroy);
    }

    private void OnDestroy()
    {
        Messenger<int>.RemoveListener("PlaneInitAfterPlaneDestroy", OnPlaneInitAfterPlaneDestroy);
    }

    private void OnPlaneInitAfterPlaneDestroy(int destroyPlaneIdx)
    {
        if (destroyPlaneIdx == carePlaneIdx)
        {
            PlayTween();
        }
    }

    private void PlayTween()
    {
        // A tween left unassigned in the inspector makes the event do nothing.
        if (playTween != null)
        {
            playTween.Play();
        }
    }
}
