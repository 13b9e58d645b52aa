/*
 * Shows the result screen for crafting one piece of equipment: it plays a waiting animation until
 * a "CreateEquipmentSuccess" message brings the new item's full index, fills the bound model with
 * that item's name, icons, attribute and reclaim cost, then plays a fade-out followed by a finish
 * animation. OnBringIn resets the flags, registers both listeners and rewinds the tweens;
 * OnFinishBringIn starts the Waiting and Insure coroutines; OnDismiss unregisters and stops them.
 * The Waiting coroutine and the two message handlers talk only through isWaiting,
 * isUserProfileUpdated and lastUserProfileUpdatedTime. Insure marks the model finished after about
 * 20 seconds unless the page is dismissed first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 合成装备 完成页
/// </summary>
public class CreateEquipCompletePage : BasePage
{
    /// <summary>
    /// Bound to the view as its data context in Awake; Refresh writes display values into it, and
    /// IsFinished is raised by the fade-out callback or by Insure.
    /// </summary>
    private CreateEquipCompletePageModel model;

    public UISimplePlayTween waitingAnim;
    public UISimplePlayTween createFadeoutAnim;
    public UISimplePlayTween finishAnim;

    /// <summary>
    /// Cleared only by OnCreateEquipmentSuccess, which is what lets the Waiting loop move on to the
    /// closing animations.
    /// </summary>
    private bool isWaiting;
    /// <summary>
    /// Time of the most recent "UserProfileUpdate" message; Waiting allows 2 seconds after it for
    /// the success message to arrive.
    /// </summary>
    private float lastUserProfileUpdatedTime;
    private bool isUserProfileUpdated;

    private void Awake()
    {
        PageEventComponent.Attach(gameObject);
        model = new CreateEquipCompletePageModel(this);
        View.SetContext(model);

        // Recycle has to exist before Refresh, which writes CostIcon, CostValue and CostScale
        // straight into it.
        model.Recycle = new UICostItemModel();
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData param)
    {
        base.OnBringIn(param);

        isWaiting = true;
        isUserProfileUpdated = false;
        // Added on every bring-in and removed in OnDismiss, so the two calls must stay paired or a
        // handler would run twice per message.
        Messenger<string>.AddListener("CreateEquipmentSuccess", OnCreateEquipmentSuccess);
        Messenger.AddListener("UserProfileUpdate", OnUserProfileUpdate);

        SetTweenToInit();
        model.IsFinished = false;
    }

    public override void OnFinishBringIn(PageData param)
    {
        base.OnFinishBringIn(param);

        // Stopping by name first keeps a repeated finish-bring-in from running two Waiting loops
        // at once.
        StopCoroutine("Waiting");
        StartCoroutine("Waiting");
        StartCoroutine("Insure");
    }

    public override void OnDismiss(PageData param)
    {
        base.OnDismiss(param);

        Messenger<string>.RemoveListener("CreateEquipmentSuccess", OnCreateEquipmentSuccess);
        Messenger.RemoveListener("UserProfileUpdate", OnUserProfileUpdate);

        finishAnim.EnableTweens(false);
        createFadeoutAnim.EnableTweens(false);
        waitingAnim.EnableTweens(false);

        StopCoroutine("Insure");
    }

    /// <summary>
    /// 设置Tween到初始状态
    /// </summary>
    private void SetTweenToInit()
    {
        finishAnim.ResetToBeginning();
        createFadeoutAnim.ResetToBeginning();
        waitingAnim.ResetToBeginning();
    }

    /// <summary>
    /// 等待服务器操作
    /// </summary>
    /// <returns></returns>
    private IEnumerator Waiting()
    {
        waitingAnim.Play();

        float startTime = Time.time;
        while (isWaiting)
        {
            yield return null;

            // Each profile update restarts a 2-second window: an update at t=5.0 with no success
            // by t=7.1 closes the page.
            if (isUserProfileUpdated && Time.time - lastUserProfileUpdatedTime > 2f)
            {
                ForceExit();
                yield break;
            }

            // Overall limit taken from the WWWTimeOut config value, counted from when Waiting
            // started.
            if (Time.time - startTime > DataMgrSingleton<GameEtcCfgMgr>.Inst.WWWTimeOut)
            {
                ForceExit();
                yield break;
            }
        }

        // Keeps the waiting animation on screen for at least 1.5 s in total: success at 0.4 s
        // waits 1.1 s more, success at 3 s goes on at once.
        while (Time.time - startTime < 1.5f)
        {
            yield return null;
        }

        // The list is replaced, not appended to, so this is the only callback; IsFinished turns
        // true only when the fade-out ends, and the finish animation follows it.
        createFadeoutAnim.onFinished = new List<EventDelegate>() { new EventDelegate(() =>
        {
            model.IsFinished = true;
            finishAnim.Play();
        }) };

        createFadeoutAnim.Play();
    }

    /// <summary>
    /// 防止逻辑上的错误，而导致动画一直不能退出
    /// </summary>
    /// <returns></returns>
    private IEnumerator Insure()
    {
        // One frame is skipped before the 20-second count starts.
        yield return null;

        float startTime = Time.time;
        while (Time.time - startTime < 20f)
        {
            yield return null;
        }

        model.IsFinished = true;
    }

    /// <summary>
    /// 强制退出
    /// </summary>
    private void ForceExit()
    {
        Hide();
    }

    /// <summary>
    /// 刷新页面
    /// </summary>
    private void Refresh(string equipFullIdx)
    {
        // The raw index is kept on the model and split into its parts, which drive every lookup
        // below.
        model.equipFullIdx = equipFullIdx;

        EquipmentRecordIndexDetail detail = EquipmentRecordIndexDetail.DissectToDetail(equipFullIdx);

        model.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CreateComplete");
        model.Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CreateCompleteHint");
        model.EquipName = LocalizeUtils.GetEquipmentName(detail);
        model.EquipIcon = UIDataUtils.GetEquipmentIcon(equipFullIdx);
        model.BgSprite2 = UIDataUtils.GetEquipmentBgSprite1(detail.level);
        model.BgSprite3 = UIDataUtils.GetEquipmentBgSprite3(detail.level);
        model.NatureIcon = UIDataUtils.GetEquipmentNatureIcon(detail.nature);

        // Engine and crane icons are shown rotated 120 degrees about Z; all other types are
        // unrotated.
        if (detail.equipType == EquipmentType.engine || detail.equipType == EquipmentType.crane)
        {
            model.LocalAngle = new Vector3(0, 0, 120);
        }
        else
        {
            model.LocalAngle = Vector3.zero;
        }

        EquipmentType equipType = EquipmentDataMgr.GetEquipmentType(detail.code);
        EquipmentEffect effect = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentEffect(equipType, detail.effectIdx);
        float value = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentAttrValue(detail.code, detail.level, detail.idxInLevel, detail.effectIdx);
        // The looked-up value is a fraction turned into a percentage: 0.25 gives "+25%".
        model.Attr = LocalizeUtils.GetEquipmentEffect(effect) + " +" + value * 100f + "%";

        // The reclaim cost for this type and level fills the Recycle cost item.
        Cost cost = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetReclaim(equipType, detail.level);
        model.Recycle.CostIcon = UIDataUtils.GetCostSprite(cost.CostType);
        model.Recycle.CostValue = cost.CostValue;
        model.Recycle.CostScale = Vector3.one;
    }

    private void OnCreateEquipmentSuccess(string equipIdx)
    {
        // The model is filled before isWaiting is cleared, so it is complete before the closing
        // animations run.
        Refresh(equipIdx);

        isWaiting = false;
    }

    private void OnUserProfileUpdate()
    {
        isUserProfileUpdated = true;
        lastUserProfileUpdatedTime = Time.time;
    }
}
