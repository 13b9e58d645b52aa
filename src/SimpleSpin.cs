/*
 * With the default of -360, it turns one full revolution per real second.
 */
using UnityEngine;

// 绕Z轴匀速旋转(等待圈等), 不受timeScale影响
public class SimpleSpin : MonoBehaviour
{
    public float speed = -360f;

    void Update()
    {
        transform.Rotate(0f, 0f, speed * Time.unscaledDeltaTime);
    }
}
