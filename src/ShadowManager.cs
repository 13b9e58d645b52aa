/*
 * Keeps a flat shadow under the hangar plane. UpdateShadow records the plane's shadow texture name
 * and transform, and Update then swaps the material texture when that name changes and turns the
 * shadow to follow the plane's yaw. Textures are loaded from Resources once per path and cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShadowManager : MonoBehaviour {
    private string planeShadowName;
    private string mainTextureName;

    private Transform currentPlaneTransform;

    public Transform shadowTrans;
    public Material shadowMat;

    private Dictionary<string, Texture2D> shadowTextures = new Dictionary<string, Texture2D>();

    public void UpdateShadow(string planeCode, Transform currentPlaneTransform) {
        string planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(planeCode);
        planeShadowName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneShadowTexture(planeName);
        this.currentPlaneTransform = currentPlaneTransform;
        // Called directly so the shadow matches the new plane in the same frame.
        Update();
    }

    private Texture2D LoadTexture(string path) {
        if (!shadowTextures.ContainsKey(path))
        {
            Texture2D texture = Resources.Load<Texture2D>(path);
            // Failed loads are logged, return null and are not cached, so the next request for
            // that path tries again.
            if (texture != null)
            {
                shadowTextures.Add(path,texture);
            }
            else
            {
                MyDebug.Debug.LogError("Error path:" + path);
            }

            return texture;
        }

        return shadowTextures[path];
    }

    private void Update() {
        if (currentPlaneTransform != null) {
            if (shadowMat.mainTexture == null || mainTextureName != planeShadowName) {
                mainTextureName = planeShadowName;

                Texture2D t2 = LoadTexture("Texture/Shadow/" + planeShadowName);
                shadowMat.mainTexture = t2;
            }

            Vector3 t = currentPlaneTransform.eulerAngles;
            Vector3 rotation = shadowTrans.eulerAngles;
            // Shadow yaw trails the plane by 150 degrees; a plane yaw of 200 gives a shadow yaw of
            // 50.
            rotation.y = t.y - 150;
            shadowTrans.localPosition = Vector3.zero;
            shadowTrans.eulerAngles = rotation;
            shadowTrans.localPosition = new Vector3(shadowTrans.localPosition.x, 0, shadowTrans.localPosition.z);
        }
    }
}
