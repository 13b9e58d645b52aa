/*
 * Right-hand circle: same manoeuvre with nearDirectionLeft false, reversing the ring winding.
 */
using UnityEngine;

/// <summary>
/// 距离内右旋机动
/// </summary>
public class AIMs_near_rightCircle : AIMs_near_leftCircle
{
    public AIMs_near_rightCircle() { }

    protected override void ResetDirection(AIEntity entity)
    {
        entity.nearDirectionLeft = false;
    }
}
