/// <summary>
/// Dialog page that, after the base bring-in, shows only the center button when BtnNum is 1, only
/// the left and right pair when it is 2, and none for any other value.
/// </summary>
public class ConfirmDialogPage : DialogPage
{
    public enum Layout
    {
        Layout1 = 1,
        Layout2 = 2,
    }

    // 按钮只创建一次: 只显示本次按钮数的按钮
    public override void OnBringIn(PageData param)
    {
        base.OnBringIn(param);
        if (centerButton != null)
            centerButton.SetActive(BtnNum == 1);
        if (leftButton != null)
            leftButton.SetActive(BtnNum == 2);
        if (rightButton != null)
            rightButton.SetActive(BtnNum == 2);
    }
}
