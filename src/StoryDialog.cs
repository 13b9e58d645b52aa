/*
 * Plays a scripted conversation as a popup page, advancing one line per tap or every three
 * seconds, with a figure on each side. Callers open it through ShowDialog or ShowDialogSmall with
 * a DialogText list under dialogText. OnBringIn reads the options and sets the figures,
 * OnFinishBringIn shows the first line, and each Refresh swaps sides with hide and bring-in
 * animations when the speaker changes. After the last line the page hides itself, and
 * OnFinishDismiss runs the finish handler and resets the options.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// One line of dialogue; flag 0 puts it on the left side, and any other value puts it on the right.
/// </summary>
public class DialogText
{       
    public string text;
    public int flag;
    public DialogText()
    { }
    public enum TalkingSide { Me, AI }
    public DialogText(string text, int flag = 0)
    {
        this.text = text;
        this.flag = flag;
    }
    public override string ToString()
    {
        return string.Format("[DialogText: text={0}, flag={1}]", text, flag);
    }
}
public class StoryDialog : BasePage
{
    private List<DialogText> textList = new List<DialogText>();
    private int textIdx;
    private Action finishHandle;

    public StoryDialogTweenCtl leftDialog;
    public StoryDialogTweenCtl rightDialog;
    /// <summary>
    /// Taps advance only while this is true; OnBringIn forces it back to true unless autoContinue
    /// is on.
    /// </summary>
    private bool allowSkip = true;
    private bool autoContinue;

    public override void OnCreate(PageData data)
    {

    }

    public void OnTapContinue()
    {
        if (allowSkip)
        {
            Refresh();
        }
    }

    private void Prepare(FigureTextureEnum leftFigure, FigureTextureEnum rightFigure)
    {
        leftDialog.Hide(true);
        rightDialog.Hide(true);
        leftDialog.SetFigureTexture(leftFigure, true);
        rightDialog.SetFigureTexture(rightFigure, false);
    }

    public void SetFinishHandle(Action finishHandle)
    {
        this.finishHandle = finishHandle;
    }

    /// <summary>
    /// Cancels the pending timed call first, so a tap and the three-second timer never both
    /// advance. Invoke finds this method by its name, so renaming it breaks auto-continue.
    /// </summary>
    private void Refresh()
    {
        CancelInvoke("Refresh");
        // Past the last line, the visible side (left is checked first) hides its text and then its
        // figure before the page hides; with neither side active, the page hides at once.
        if (textIdx >= textList.Count)
        {
            StoryDialogTweenCtl curActiveDialog = null;
            if (leftDialog.IsActive)
            {
                curActiveDialog = leftDialog;
            }
            else if (rightDialog.IsActive)
            {
                curActiveDialog = rightDialog;
            }
            if (curActiveDialog != null)
            {
                curActiveDialog.HideDialog(() =>
                {
                    curActiveDialog.BringOutFigure(() =>
                    {
                        curActiveDialog.Hide(true);
                        Hide();
                    });
                });
            }
            else
            {
                Hide();
            }
            return;
        }
        DialogText curtext = textList[textIdx];
        bool isLeft = curtext.flag == 0;
        // The index advances now rather than in the animation callbacks, which use the captured
        // curtext.
        textIdx++;

        StoryDialogTweenCtl needActiveDialog = isLeft ? leftDialog : rightDialog;
        StoryDialogTweenCtl needHideDialog = isLeft ? rightDialog : leftDialog;
        // When the speaker changes, the other side's text and figure leave before this side's
        // figure enters and the text shows; with the same speaker, only the text is swapped.
        if (needHideDialog.IsActive)
        {
            needHideDialog.HideDialog(() =>
            {
                needHideDialog.BringOutFigure(() =>
                {
                    needHideDialog.Hide(true);
                    needActiveDialog.Hide(false);
                    needActiveDialog.BringInFigure(() =>
                    {
                        needActiveDialog.ShowDialog(curtext.text);
                    });
                });
            });
        }
        else if (needActiveDialog.IsActive)
        {
            needActiveDialog.ShowDialog(curtext.text);
        }
        else
        {
            needActiveDialog.Hide(false);
            needActiveDialog.BringInFigure(() =>
            {
                needActiveDialog.ShowDialog(curtext.text);
            });
        }
        // The timer starts at once, so the three seconds count from the start of the line's
        // animations.
        if (autoContinue)
        {
            Invoke("Refresh", 3f);
        }

    }
    public override void OnBringIn(PageData data)
    {
        // Defaults are Teammate_Female on the left if any line has flag 0 and Boss on the right if
        // any line has another flag. A side with no lines keeps None unless leftFigure or
        // rightFigure is given, and those values are unboxed as int.
        textList = (List<DialogText>)data["dialogText"];
        FigureTextureEnum leftFigure = FigureTextureEnum.None;
        FigureTextureEnum rightFigure = FigureTextureEnum.None;
        for (int i = 0; i < textList.Count; i++)
        {
            if (textList[i].flag == 0)
            {
                leftFigure = FigureTextureEnum.Teammate_Female;
            }
            else
            {
                rightFigure = FigureTextureEnum.Boss;
            }
        }
        if (data.ContainsKey("leftFigure"))
        {
            leftFigure = (FigureTextureEnum)((int)data["leftFigure"]);
        }
        if (data.ContainsKey("rightFigure"))
        {
            rightFigure = (FigureTextureEnum)((int)data["rightFigure"]);
        }
        allowSkip = data.ContainsKey("allowSkip") ? (bool)data["allowSkip"] : true;
        autoContinue = data.ContainsKey("autoContinue") ? (bool)data["autoContinue"] : false;
        // Without auto-continue, a tap is the only way forward, so skipping is re-enabled.
        // Example: allowSkip false with autoContinue false ends as true.
        if (!autoContinue)
        {
            allowSkip = true;
        }
        textIdx = 0;
        Prepare(leftFigure, rightFigure);
    }

    public override void OnFinishBringIn(PageData data)
    {
        base.OnFinishBringIn(data);
        Refresh();
    }

    /// <summary>
    /// The handler is cleared after it runs, so a reused instance does not call it again.
    /// </summary>
    public override void OnFinishDismiss(PageData data)
    {
        if (finishHandle != null)
            finishHandle();
        Clear();
    }

    private void Clear()
    {
        finishHandle = null;
        allowSkip = true;
        autoContinue = false;
        CancelInvoke("Refresh");
    }

    /// <summary>
    /// Shows five sample lines, one of them on the right, through ShowDialog.
    /// </summary>
    public static void TestShowDialog()
    {
        List<DialogText> dialogText = new List<DialogText>()
        {
            new  DialogText("你好啊,二大王,我要挑战你!",0),
            new  DialogText("小子,你胆子挺大呀!",1),
            new  DialogText("那就走着瞧呗!",0),
            new  DialogText("居然小看我,看我等下怎么收拾你!",0),
            new  DialogText("哈哈哈哈哈哈~~~~",0),
        };
        PageData pageData = PageData.Hash("dialogText", dialogText, "block", true, "alpha", 0.2f);
        ShowDialog(pageData, null);
    }


    /// <summary>
    /// The finish handler is set after ShowPopPage returns; it only runs on dismissal, which comes
    /// after the lines have played.
    /// </summary>
    public static void ShowDialog(PageData param, Action finishHandle)
    {
        GameObject dialog = PageController.inst.ShowPopPage("StoryDialog", param);
        StoryDialog storyDialog = dialog.GetComponent<StoryDialog>();
        storyDialog.SetFinishHandle(finishHandle);
    }


    public static void TestShowDialogSmall()
    {
        List<DialogText> dialogText = new List<DialogText>()
        {
            new  DialogText("你好啊,二大王,我要挑战你!",0),
            new  DialogText("小子,你胆子挺大呀!",1),
            new  DialogText("那就走着瞧呗!",0),
            new  DialogText("居然小看我,看我等下怎么收拾你!",0),
            new  DialogText("哈哈哈哈哈哈~~~~",0),
        };
        PageData pageData = PageData.Hash("dialogText", dialogText, "block", true, "alpha", 0.2f);
        ShowDialogSmall(pageData, null);
    }

    /// <summary>
    /// Same as ShowDialog but opens the StoryDialogSmall page, and the handler may be omitted.
    /// </summary>
    public static void ShowDialogSmall(PageData param, Action finishHandle = null)
    {
        GameObject dialog = PageController.inst.ShowPopPage("StoryDialogSmall", param);
        StoryDialog storyDialog = dialog.GetComponent<StoryDialog>();
        storyDialog.SetFinishHandle(finishHandle);
    }
}
