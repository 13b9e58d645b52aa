/*
 * SetCallback stores the building and two callbacks. Either button hides the dialog first, then
 * runs its callback if one was given. While enabled, the dialog listens for "CloseMapDialogMsg"
 * and hides on it, whatever argument comes. IsMatchTarget lets callers ask whether this dialog
 * belongs to a given building.
 */
using System;
using EZData;

// 地图建筑的弹出框: 指向建筑, 两个按钮各调建筑给的回调; 地图被拖动或别的建筑弹框时关闭
public class MapDialog_Common : BasicDirectionPopMsgDialog
{
    public readonly Property<string> TitleProperty = new Property<string>();
    private UIMapBuilding_Basic target;
    private Action onTapLeft;
    private Action onTapRight;

    private void OnEnable()
    {
        Messenger<UIMapCloseDialogPlayAni>.AddListener("CloseMapDialogMsg", OnCloseMapDialogMsg);
    }

    private void OnDisable()
    {
        Messenger<UIMapCloseDialogPlayAni>.RemoveListener("CloseMapDialogMsg", OnCloseMapDialogMsg);
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        // The "as" cast turns a non-string title into null.
        TitleProperty.SetValue(data["Title"] as string);
    }

    public bool IsMatchTarget(UIMapBuilding_Basic building)
    {
        return target == building;
    }

    public void SetCallback(UIMapBuilding_Basic building, Action onTapLeft, Action onTapRight)
    {
        target = building;
        this.onTapLeft = onTapLeft;
        this.onTapRight = onTapRight;
    }

    public void OnTapLeft()
    {
        Tap(onTapLeft);
    }

    public void OnTapRight()
    {
        Tap(onTapRight);
    }

    private void Tap(Action action)
    {
        // Hide runs before the callback, so the callback always sees this dialog already hidden.
        Hide();
        if (action != null)
        {
            action();
        }
    }

    private void OnCloseMapDialogMsg(UIMapCloseDialogPlayAni playAni)
    {
        Hide();
    }
}
