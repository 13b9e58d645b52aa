/*
 * Shows a credits message that scrolls up from the bottom edge of the active UI height until the
 * label's bottom passes the top edge, then plays a tween; OnTweenFinished or the close button
 * hides the page. InitPage runs on every bring-in, so reopening the page restarts the scroll from
 * the bottom.
 */
using UnityEngine;

public class CreditPageLogic : BasePage
{
	public UILabel msg;
    public UITweener tweener;
    private bool move;
    private float speed;

    public float time = 10f;

	public override void OnCreate(PageData data){
	}
	public override void OnBringIn(PageData data)
	{
        InitPage();
	}

    private void InitPage()
    {
        move = true;
        tweener.ResetToBeginning();
        msg.transform.localPosition = new Vector3(0f, -MonoSingleton<UIRootManager>.inst.ActiveHeight / 2, 0f);
        var now = MonoBehaviourSingleton<TimeManager>.inst.Now;
        if (MonoBehaviourSingleton<ChannelManager>.inst.IsChinaChannel())
        {
            msg.text = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CreditMsg_China", MonoSingleton<GameConfigManager>.inst.Config.CurrentConfig.displayVersion, now.Year);
        }
        else
        {
            msg.text = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CreditMsg_International", MonoSingleton<GameConfigManager>.inst.Config.CurrentConfig.displayVersion, now.Year);
        }

        // Speed covers one full ActiveHeight in time seconds; for example, height 1280 and time 10
        // give 128 units per second, and a label 400 high starting at -640 stops once y reaches
        // 1040, after about 13.1 seconds.
        speed = MonoSingleton<UIRootManager>.inst.ActiveHeight / time;
    }

    void Update()
    {
        if (move)
        {
            msg.transform.localPosition += new Vector3(0f, speed * Time.deltaTime, 0f);
            if ((msg.transform.localPosition - new Vector3(0f, msg.height, 0f)).y >= MonoSingleton<UIRootManager>.inst.ActiveHeight / 2)
            {
                move = false;
                tweener.PlayForward();
            }
        }
    }

    public void OnTweenFinished()
    {
        Hide();
    }
	
	public void ClickClose()
	{
		Hide();
	}
	
}
