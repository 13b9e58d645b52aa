/*
 * Builds a DOTween sequence on start: rise while rotating, then squash Y, plus a relative X move
 * spanning the whole sequence, played four times yoyo.
 */
using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour
{
    public Transform target;
    void Start()
    {
        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(target.DOMoveY(2, 1));
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        mySequence.Append(target.DOScaleY(0.2f, 1));                    //动画结束（变形到0.2）
        // Measured before SetLoops, so this is the single 2-second pass.
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration(true)).SetRelative()); //动画整体完成时间为2，设置该动画到第0秒开始播放，并改变时间为现有时间
        mySequence.SetLoops(4, LoopType.Yoyo);                        //动画循环播放4次，还有循环播放类型yoyo？？？
    }
}
