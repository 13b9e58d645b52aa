/*
 * Holds the bob motion shared by the guide arrows. InitTweenPoint stores the current local
 * position as the target and sets a tail point offset away from it, and the two Jump methods
 * ping-pong between these points through iTween completion callbacks.
 */
using UnityEngine;

public class GuideArrowBase : MonoBehaviour {
    public enum Direction
    {
        down,//注,箭头朝上.默认方向
        up,
        left,
        right
    }
    public Direction direction;
    public int offset = 30;
    protected Vector3 targetPoint;
    protected Vector3 tailPoint;
    protected bool initPos = false;
    protected void InitTweenPoint()
    {
        initPos = true;
        targetPoint = transform.localPosition;
        tailPoint = targetPoint;
        // The tail lies on the side opposite the pointing direction: with offset 30 and target
        // (0,0), down gives a tail at (0,30) and right gives (-30,0).
        switch (direction)
        {
            case Direction.down:
                tailPoint.y += offset;
                break;
            case Direction.up:
                tailPoint.y -= offset;
                break;
            case Direction.left:
                tailPoint.x += offset;
                break;
            case Direction.right:
                tailPoint.x -= offset;
                break;
        }
        
    }
    protected void JumpToTail()
    {
        // Moves back at speed 60, half the speed of the move toward the target, then calls
        // JumpToTarget by name on the same object.
        iTween.MoveTo(gameObject,iTween.Hash("position", tailPoint, "easetype", iTween.EaseType.linear, "islocal", true, "speed", 60, "oncompletetarget", gameObject, "oncomplete", "JumpToTarget"));
    }
    protected void JumpToTarget()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", targetPoint, "islocal", true, "easetype", iTween.EaseType.linear, "speed", 120, "oncompletetarget", gameObject, "oncomplete","JumpToTail"));
    }
}
