using UnityEngine;

// 战斗 HUD 的缩放适配; 代码只按类型引用它
public class HUDScaleControl : MonoBehaviour
{
}
