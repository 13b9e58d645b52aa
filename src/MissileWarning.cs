/*
 * Calling ShowWarning again cancels the pending hide. For example, Show(3) at 0s followed by
 * Show(2) at 1s hides at 3s.
 */
using UnityEngine;

// 导弹警告: 显示 sustain 秒后隐藏
public class MissileWarning : MonoBehaviour
{
    public void ShowWarning(float sustain)
    {
        gameObject.SetActive(true);
        CancelInvoke("HideWarning");
        Invoke("HideWarning", sustain);
    }

    void HideWarning()
    {
        gameObject.SetActive(false);
    }
}
