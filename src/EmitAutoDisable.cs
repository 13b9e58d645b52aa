/*
 * Deactivates its own GameObject when End runs; Start and Update do nothing.
 */
using UnityEngine;
public class EmitAutoDisable : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    void End()
    {
        gameObject.SetActive(false);
    }
}
