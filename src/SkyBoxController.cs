/*
 * Keeps the skybox centred on the active camera every frame, in the editor as well, at a height
 * set by a per-terrain offset taken from config. Awake caches the transform and finds the Skybox2
 * child, Start picks the offset, and Refresh does the placement, which Update repeats.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkyBoxController : MonoSingleton<SkyBoxController>
{
    Vector3 position;
    private Transform myTransform;
    public Transform skybox2;

    float offset;

    private void Awake()
    {
        myTransform = transform;
        if (skybox2 == null)
        {
            skybox2 = myTransform.FindChild("Skybox2");
        }
    }

    void Start()
    {
        RefreshSkyOffsetValue();
        Refresh();
    }

    void Update()
    {
        Refresh();
    }
    

    void RefreshSkyOffsetValue()
    {
        // Without BeforeGameInfo the HG offset is used. The offset is read only here, so a later
        // terrain change keeps the old value.
        TerrainNames terrainName = MonoSingleton<BeforeGameInfo>.Exist() ? MonoSingleton<BeforeGameInfo>.inst.TerrainName : TerrainNames.HG;
        switch (terrainName)
        {
            case TerrainNames.HG:
                offset = DataMgrSingleton<GameEtcCfgMgr>.Inst.SkyOffset_HG;
                break;
            case TerrainNames.HM:
                offset = DataMgrSingleton<GameEtcCfgMgr>.Inst.SkyOffset_HM;
                break;
            case TerrainNames.HY:
                offset = DataMgrSingleton<GameEtcCfgMgr>.Inst.SkyOffset_HY;
                break;
            case TerrainNames.XS:
                offset = DataMgrSingleton<GameEtcCfgMgr>.Inst.SkyOffset_XS;
                break;
            case TerrainNames.DXG:
                offset = DataMgrSingleton<GameEtcCfgMgr>.Inst.SkyOffset_DXG;
                break;
            default:
                offset = DataMgrSingleton<GameEtcCfgMgr>.Inst.SkyOffset;
                break;
        }
    }

    public void Refresh()
    {
        Camera currentCamera = null;

        // The camera manager's camera takes priority and Camera.main is the fallback; with
        // neither, the skybox stays where it is.
        if (MonoSingleton<CameraManager>.Exist() && MonoSingleton<CameraManager>.inst.CurrentCamera)
        {
            currentCamera = MonoSingleton<CameraManager>.inst.CurrentCamera;
        }
        else if (Camera.main!=null)
        {
            currentCamera = Camera.main.camera;
        }

        if (currentCamera == null)
        {
            return;
        }

       
        position = currentCamera.transform.position;

        float cameraHeight = currentCamera.transform.position.y;
        // Above 1500 the skybox rises by 0.7 of the extra height: a camera at y 2000 with offset
        // 100 gives 100 + 500 × 0.7 = 450.
        if (cameraHeight > 1500f)
        {
            position.y = offset + (cameraHeight - 1500f) * 0.7f;
        }
        else
        {
            position.y = offset;
        }
        myTransform.position = position;

        float height = myTransform.position.y;

        if (skybox2 != null)
        {
            // Skybox2 is mirrored to the negative height, so with the skybox at 450 it sits at y
            // -450.
            skybox2.position = new Vector3(skybox2.position.x, -height, skybox2.position.z);
        }


       
    }

    public override void Release()
    {
        
    }
}
