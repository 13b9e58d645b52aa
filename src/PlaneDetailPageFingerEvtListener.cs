/*
 * Empty MonoBehaviour that adds no behavior to the object it is attached to.
 */
using UnityEngine;


public class PlaneDetailPageFingerEvtListener : MonoBehaviour
{
}
