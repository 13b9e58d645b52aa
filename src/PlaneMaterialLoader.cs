/*
 * Loads the material at Resources path Material/<planeName> and assigns it as the shared material
 * of every Renderer under this object, inactive ones included.
 */
using UnityEngine;

// 飞机模型的材质按机型加载(Resources/Material/<机型>)
public class PlaneMaterialLoader : MonoBehaviour
{
    public void Load(string planeName)
    {
        Material material = Resources.Load<Material>("Material/" + planeName);
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.sharedMaterial = material;
        }
    }
}
