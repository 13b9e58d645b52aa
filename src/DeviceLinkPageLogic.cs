/*
 * Drives a device-linking subpage through numbered steps stored in a ChooseDeviceModel that Awake
 * creates and binds to the view. While enabled, the page listens for "UpdateSecurityCode" and
 * "BindingSuccess" messages. A code that arrives at the security-code step moves the page to the
 * use-code step, formats the code and starts a once-per-second countdown against server time. When
 * the countdown reaches zero, a dialog sends the user back to the settings page. Disabling removes
 * both listeners and stops the countdown.
 */
using UnityEngine;

public class DeviceLinkPageLogic : SubPage
{
    const int StepSecurityCode = 2;
    const int StepEnterCode = 3;
    const int StepUseCode = 4;

    ChooseDeviceModel model;

    public UIInput input;

    double effectiveTime = -1;

    private void Awake()
    {
        model = new ChooseDeviceModel(this);
        this.View.SetContext(model);
    }

    private void OnEnable()
    {
        Messenger<string, double>.AddListener("UpdateSecurityCode", UpdateSecurityCode);
        Messenger.AddListener("BindingSuccess", BindingSuccess);
    }

    private void OnDisable()
    {
        Messenger<string, double>.RemoveListener("UpdateSecurityCode", UpdateSecurityCode);
        Messenger.RemoveListener("BindingSuccess", BindingSuccess);
        // Stops a running CountDown so it cannot tick while the page is hidden.
        CancelInvoke();
    }

    private void BindingSuccess()
    {
        //当前界面是输入安全码
        if (model.Step == StepEnterCode)
        {
            //进入下一步-使用遥控器
            model.ClickStart();
        }
    }

    public override void OnCreate(PageData data)
    {

    }

    public override void OnBringIn(PageData data)
    {
        model.ClickStart();
    }

    void UpdateSecurityCode(string securityCode, double effectiveTime)
    {
        // Codes arriving at any other step are ignored.
        if (model.Step == StepSecurityCode)
        {
            BaseSingletonPage<PopControllerPage>.inst.UnRegisterBackAction();
            model.Step = StepUseCode;
            // Splits the code into three groups of four, so it needs at least 12 characters; for
            // example "123456789012" shows as "1234 5678 9012".
            model.SecurityCode = securityCode.Substring(0, 4) + " " + securityCode.Substring(4, 4) + " " + securityCode.Substring(8, 4);
            this.effectiveTime = effectiveTime;
            // Clearing earlier invokes first keeps only one countdown running if a second code
            // arrives.
            CancelInvoke();
            InvokeRepeating("CountDown", 0f, 1f);
        }
    }

    void CountDown()
    {
        if (model.Step == StepUseCode)
        {
            // Remaining whole seconds, truncated; effectiveTime 1000.0 with server time 940.7
            // gives 59.
            model.EffectiveTime = (int)(effectiveTime - TimeManager.inst.ServerTime); ;
            model.EffectiveTimeStr = TimeFormatter.ConvertToTimeIgnoreHours(model.EffectiveTime);

            // Zero or negative means the code has expired, so the repeat stops before the dialog
            // opens.
            if (model.EffectiveTime <= 0)
            {
                CancelInvoke();
                DialogPage.Show("SecurityCodeInvalid", "SecurityCodeInvalidMsg", "Ok", () =>
                {
                    PageController.inst.ShowPopPage("SettingPage", PageData.Hash(
                         new object[] { "SubPage", "Setting" }));
                });
            }
        }
        else
        {
            // Once the step has moved on, the countdown has nothing to show and stops itself.
            CancelInvoke();
        }
    }

    public void OnInputChanged()
    {
        // Twelve characters is the full code length without spaces; only then does the button turn
        // orange.
        if (input.value.Length == 12)
        {
            model.ButtonSprite = "H_BTN_Orange_S";
        }
        else
        {
            model.ButtonSprite = "H_BTN_Gray_S";
        }
    }
}
