/*
 * Starts two endless back-and-forth DOTween moves: cubeA through the Transform shortcut, cubeB
 * through a getter/setter pair, each offset by (-2, 2, 0) relative to its start over one second.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        // Sets DOTween's global options before any tween exists: recycling off, safe mode on,
        // errors-only logging.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        //补间动画起止数值按照默认的 X++式相对偏移位置播放，从当前位置到相对偏移后的位置，默认1秒播完全程
        //方式1：直接绑定，操作Transform
        //DOTween.To()可以实现类似该方法的功能，效果完全一样，T是指定数值类型，该方法通过绑定setter和getter的方式操作，适应于任何类型，因为可以操作继承MonoBehaviour的对象的属性
        //但是如果绑定到了Transform上，效果和当前写法完全一样
        //添加动画循环播放 .SetLoops(-1);-1为无限循环
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        //方式2：通过DOTween.TO()方式绑定到Cube的Transform组件上
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
