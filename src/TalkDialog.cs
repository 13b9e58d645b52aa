/*
 * Popup page that plays a list of DialogText lines one at a time, showing each on the left or
 * right speaker module. ShowDialog opens the page and passes parameters through SetParam. Once the
 * page has finished bringing in, the Refresh coroutine steps through the lines and then hides the
 * page. Each line waits about three seconds or until a tap. On dismissal the finish callback runs
 * and the flags are reset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class TalkDialog : BasePage
{
    public GameObject leftModule;
    public GameObject rightModule;
    public UILabel[] label_msg;
    public UITexture[] texture_role;

    private int textIdx = 0;
    private bool autoContinue;
    private bool allowSkip;
    private Action skipHandle;
    private Action finishHandle;
    private float sustain;
    private List<DialogText> textList=new List<DialogText>();

    public void OnTapContinue()
    {
        // Taps only count when skipping is allowed. Then the skip callback runs, and zeroing
        // sustain ends Refresh's wait at its next 0.1 s tick.
        if (allowSkip)
        {
            if (skipHandle!=null)
            {
                skipHandle();
            }
            sustain = 0;
        }
    }

    void ClearParam()
    {
        autoContinue = false;
        allowSkip = false;
        skipHandle = null;
        finishHandle = null;
    }

    public void SetParam(PageData paraTable,Action skipHandle,Action finishHandle)
    {
        this.skipHandle = skipHandle;
        this.finishHandle = finishHandle;
        autoContinue = paraTable.ContainsKey("autoContinue") ? (bool)paraTable["autoContinue"] : false;
        allowSkip = paraTable.ContainsKey("allowSkip") ? (bool)paraTable["allowSkip"] : false;
        skipHandle = paraTable.ContainsKey("skipHandle") ? (Action)paraTable["skipHandle"] : null;
        finishHandle = paraTable.ContainsKey("finishHandle") ? (Action)paraTable["finishHandle"] : null;
        textList = (List<DialogText>)paraTable["dialogText"];
        textIdx = 0;
        if (textList == null)
        {
            MyDebug.Debug.LogError("dialogText error");
        }

        // With neither flag set, every line would wait forever, so skipping is forced on to let
        // taps advance.
        if (autoContinue == false && allowSkip == false)
        {
            MyDebug.Debug.LogError("param error");
            allowSkip = true;
        }
    }

    public void SetFinishHandle(Action finishHandle)
    {
        this.finishHandle = finishHandle;
    }

    private void Prepare()
    {
        leftModule.SetActive(false);
        rightModule.SetActive(false);
    }

    #region Life Cycle
    public override void OnCreate(PageData data)
    {
    }


    #endregion

    #region Hooks
    public override void OnBringIn(PageData data)
    {
        Prepare();
    }

    public override void OnFinishDismiss(PageData data)
    {
        if (finishHandle != null)
        {
            finishHandle();
        }
        // Resetting after the callback means a reused page starts from defaults until SetParam
        // runs again.
        ClearParam();
    }

    public override void OnFinishBringIn(PageData data)
    {
        base.OnFinishBringIn(data);
        StartCoroutine("Refresh");
    }
    #endregion

    #region private

    IEnumerator Refresh()
    {
        while (textIdx <textList.Count)   
        {
            DialogText curtext = textList[textIdx];
            // Flag 0 shows the left speaker, and any other value shows the right.
            var leftActive = curtext.flag == 0;
            leftModule.SetActive(leftActive);
            rightModule.SetActive(!leftActive);
            if(label_msg!=null)
                foreach (var item in label_msg)
                {
                    item.text = curtext.text;
                }

            // The index moves before the wait, so after the wait it already points at the next
            // line.
            textIdx += 1;
            if (autoContinue)
            {
                sustain = 3;
            }
            else
            {
                // float.MaxValue minus 0.1 rounds back to float.MaxValue, so only a tap can end
                // this wait.
                sustain = float.MaxValue;
            }
            // With autoContinue, 3 drops by 0.1 per tick, which takes about thirty ticks or
            // roughly three seconds.
            while (sustain > 0)
            {
                yield return Yielders.GetWaitForSeconds(0.1f);
                sustain -= 0.1f;
            }
            // Between lines both modules hide for 0.5 s. After the last line the page hides at
            // once.
            if (textIdx < textList.Count)
            {
                Prepare();
                yield return Yielders.GetWaitForSeconds(0.5f);
            }
        }
        Hide();
        yield return null;
    }

    public static void TestShowDialog()
    {
        List<DialogText> textList = new List<DialogText>() {
            new DialogText("你好啊,二大王,我要挑战你!",0),
            new DialogText("小子,你胆子挺大呀!",1),
            new DialogText("那就走着瞧呗!",0),
            new DialogText("居然小看我,看我等下怎么收拾你!",0),
            new DialogText("哈哈哈哈哈哈~~~~",0),
        };
        // No auto-continue and skipping allowed, so each of the five lines waits for a tap.
        PageData data = PageData.Hash("dialogText", textList, "block", false, "alpha", 0f, "autoContinue",false,"allowSkip",true);
        ShowDialog(data, null, null);
    }

    public static void ShowDialog(PageData param, Action skipHandle = null, Action finishHandle = null)
    {
        GameObject go = MonoSingleton<PageController>.inst.ShowPopPage("TalkDialog", param);
        TalkDialog dialog = go.GetComponent<TalkDialog>();
        // Parameters are applied to the page after ShowPopPage returns. Refresh, started from
        // OnFinishBringIn, reads textList, autoContinue and allowSkip.
        dialog.SetParam(param, skipHandle, finishHandle);
    }
    #endregion
}
