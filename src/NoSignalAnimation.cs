using UnityEngine;

// HUD 上的无信号动画; 代码只按类型引用它
public class NoSignalAnimation : MonoBehaviour
{
}
