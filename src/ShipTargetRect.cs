/*
 * Keeps a HUD frame over a world target. Each LateUpdate it projects the target through the
 * current game camera to screen space, then back through the HUD camera into HUD space. Awake
 * reparents the frame under HUDPanel and Start caches the HUD camera. InitTarget sets the target
 * and shows the frame; SetVisiable toggles it. While hidden, or when there is no current camera,
 * the frame is parked far off at INVISIABLE_POS.
 */
using UnityEngine;

public class ShipTargetRect : MonoBehaviour {
    private Transform trans;
    private static readonly Vector3 INVISIABLE_POS = new Vector3(0, -200000f, 0);
    private Transform targetTransform;

    private Camera HUDCamera_camera;

    private Vector3 screenPosition = new Vector3();

    //HUD节点
    private GameObject HUDPanel;

    private bool visiable = true;

    void Awake()
    {
        HUDPanel = GameObject.Find("HUDPanel");
        transform.parent = HUDPanel.transform;
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    void Start () {
        GameObject hudCamera = GameObject.Find("HUDCamera");
        // Uses the legacy camera shortcut property on GameObject.
        HUDCamera_camera = hudCamera.camera;
        trans = transform;
    }

    /// <summary>
    /// LateUpdate runs after this frame's movement, so the frame follows the target's final
    /// position.
    /// </summary>
    void LateUpdate() {
        UpdateTargetRect();
    }

    /// <summary>
    /// 加载并初始化玩家对应的目标外框列表
    /// </summary>
    /// <param name="tgtTrans"></param>
    public void InitTarget(Transform tgtTrans) {
        targetTransform = tgtTrans;
        visiable = true;
    }

    public void SetVisiable(bool visiable) {
        this.visiable = visiable;
    }

    /// <summary>
    /// 更新玩家的目标外框
    /// </summary>
	void UpdateTargetRect () {
        if (visiable) {
            // When either transform is missing, the frame keeps its last position.
            if (trans && targetTransform) {
                if (CameraManager.inst.CurrentCamera) {
                    screenPosition = CameraManager.inst.CurrentCamera.WorldToScreenPoint(targetTransform.position);
                    // Depth is replaced with a fixed ±10, so the point sits at a set distance from
                    // the HUD camera whatever the target's real depth.
                    if (screenPosition.z > 0) {
                        screenPosition.z = 10;
                    } else {
                        screenPosition.z = -10f;
                    }
                    // HUDPanel's local position is added as an offset to the converted world
                    // point.
                    trans.position = HUDCamera_camera.ScreenToWorldPoint(screenPosition) + HUDPanel.transform.localPosition;
                } else {
                    trans.position = INVISIABLE_POS;
                }
            }
        } else {
            //不显示
            trans.position = INVISIABLE_POS;
        }

    }
}
