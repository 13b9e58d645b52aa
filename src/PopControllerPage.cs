using System;

// 弹出界面(PopPage)的容器: 返回时先执行子界面登记的返回动作
public class PopControllerPage : BaseSingletonPage<PopControllerPage>
{
    private Action backAction;

    public void RegisterBackAction(Action action)
    {
        backAction = action;
    }

    public void UnRegisterBackAction()
    {
        backAction = null;
    }

    public void ClickBack()
    {
        if (backAction != null)
        {
            backAction();
        }
        else
        {
            GoBack();
        }
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnDismiss(PageData data)
    {
        backAction = null;
        base.OnDismiss(data);
    }
}
