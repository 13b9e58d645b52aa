/*
 * Static events let any listener hear gestures without a reference to the recognizer's object.
 * Each handler forwards its gesture only when someone has subscribed.
 */
using System;
using UnityEngine;

public delegate void OnTapDelegate(TapGesture gesture);

// 把同一物体上手势识别器的消息(OnTap, OnDoubleTap, OnDrag, OnSwipe)转成全局事件
public class ExtFingerGestures : MonoBehaviour
{
    /// <summary>
    /// Being static, handlers stay subscribed across object lifetimes until they remove themselves.
    /// </summary>
    public static event OnTapDelegate OnTapEvt;
    public static event OnTapDelegate OnDoubleTapEvt;
    public static event Action<DragGesture> OnDragEvt;
    public static event Action<SwipeGesture> OnSwipeEvt;

    void OnTap(TapGesture gesture) { OnTapEvt?.Invoke(gesture); }

    void OnDoubleTap(TapGesture gesture) { OnDoubleTapEvt?.Invoke(gesture); }

    void OnDrag(DragGesture gesture) { OnDragEvt?.Invoke(gesture); }

    void OnSwipe(SwipeGesture gesture) { OnSwipeEvt?.Invoke(gesture); }
}
