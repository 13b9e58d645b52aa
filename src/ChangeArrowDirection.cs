/*
 * Rotates the object a further 180 degrees about its local Z axis on each Change call.
 */
using UnityEngine;

public class ChangeArrowDirection : MonoBehaviour
{
    private Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }

    public void Change()
    {
        transform.localEulerAngles = myTransform.localEulerAngles + new Vector3(0f, 0f, 180f);
    }
}
