/*
 * Inspector-assigned references to HUD, look-on and auto cameras; no behaviour.
 */
using UnityEngine;
using DG.Tweening;

public class Bridge : MonoBehaviour
{
    public GameObject HUDCamera;
    public Camera HUDCamera_camera;
    public GameObject lookOnCamera;
    public Camera autoCamera;

}
