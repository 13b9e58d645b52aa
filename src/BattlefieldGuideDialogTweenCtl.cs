/*
 * Animates the guide dialog's figure and message box with iTween, with every tween ignoring time
 * scale so it runs even when the game is paused or slowed. BringInFigure and BringOutFigure move
 * the figure between figurePosFrom and figurePosTo. ShowDialog and HideDialog scale the dialog
 * between zero and full size. Each animation that takes a completion handler keeps it in a single
 * field and runs it when the tween ends. Starting the same animation again before it finishes
 * therefore replaces the earlier handler.
 */
using UnityEngine;

public class BattlefieldGuideDialogTweenCtl : MonoBehaviour
{
    #region Field
    public GameObject dialog;
    public UITexture texture_role;

    /// <summary>
    /// Local positions: "from" is the start and return point, and "to" is where the figure stops
    /// after bring-in.
    /// </summary>
    public Vector3 figurePosFrom = new Vector3(400, 400, 0);
    public Vector3 figurePosTo = new Vector3(-236, 400, 0);

    public float punchDialogTime = 0.6f;
    public iTween.EaseType punchDialogEaseType = iTween.EaseType.linear;
    public float punchAmount = 40;

    public float fadeinTime = 0.2f;

    System.Action onHideDialogCompleteHandle = null;
    System.Action onBringInFigureCompleteHandle = null;
    System.Action onBringOutFigureCompleteHandle = null;
    #endregion

    #region External Function
    public bool IsActive
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Toggles this controller's own GameObject, which is also what IsActive reports.
    /// </summary>
    public void Hide(bool isHide)
    {
        gameObject.SetActive(!isHide);
    }
    #endregion

    #region Internal Function

    void OnHideDialogComplete()
    {
        if (onHideDialogCompleteHandle != null)
        {
            onHideDialogCompleteHandle();
        }
    }

    void OnBringInFigureComplete()
    {
        if (onBringInFigureCompleteHandle != null)
        {
            onBringInFigureCompleteHandle();
        }
    }

    void OnBringOutFigureComplete()
    {
        if (onBringOutFigureCompleteHandle != null)
        {
            onBringOutFigureCompleteHandle();
        }
    }
    #endregion

    #region Action
    public void BringInFigure(System.Action onBringInFigureCompleteHandle)
    {
        this.onBringInFigureCompleteHandle = onBringInFigureCompleteHandle;

        // The dialog is hidden so that it appears only when ShowDialog runs after the figure
        // lands.
        dialog.SetActive(false);

        texture_role.gameObject.transform.localPosition = figurePosFrom;
        iTween.MoveTo(texture_role.gameObject, iTween.Hash(
            "position", figurePosTo,
            "easetype", iTween.EaseType.linear,
            "time", 0.2f,
            "ignoretimescale", true,
            "islocal", true
        ));
        iTween.PunchRotation(texture_role.gameObject, iTween.Hash(
            "amount", new Vector3(0, 0, 15),
            "easetype", iTween.EaseType.linear,
            "time", 0.4f,
            "ignoretimescale", true,
            "delay", 0.1f,
            "space", Space.Self
        ));

        // Completion comes from a real-time delay of 0.5 s, matching the punch's 0.1 s delay plus
        // its 0.4 s duration, not from an iTween callback.
        RealTimeInvoker.InvokeDelay(OnBringInFigureComplete, 0.5f); 
    }

    public void BringOutFigure(System.Action onBringOutFigureCompleteHandle)
    {
        this.onBringOutFigureCompleteHandle = onBringOutFigureCompleteHandle;

        // Completion arrives when iTween sends the message named by "oncomplete" to this
        // GameObject. Renaming OnBringOutFigureComplete would silently break the callback.
        iTween.MoveTo(texture_role.gameObject, iTween.Hash(
            "position", figurePosFrom,
            "easetype", iTween.EaseType.linear,
            "time", 0.1f,
            "ignoretimescale", true,
            "islocal", true,
            "oncompletetarget", this.gameObject,
            "oncomplete", "OnBringOutFigureComplete"
        ));
    }

    public void ShowDialog()
    {
        UnitsAudioHelper.PlayeUIClip("Dialog_ShowDialog");

        dialog.SetActive(true);
        // Scale, punch rotation and fade all start together from zero. The dialog reaches full
        // size at 0.4 s and is opaque after fadeinTime.
        dialog.transform.localScale = new Vector3(0, 0, 0);
        iTween.ScaleTo(dialog, iTween.Hash(
            "scale", new Vector3(1, 1, 1),
            "easetype", iTween.EaseType.linear,
            "time", 0.4f,
            "ignoretimescale", true,
            "space", Space.Self
        ));
        iTween.PunchRotation(dialog, iTween.Hash(
             "amount", new Vector3(0, 0, punchAmount),
            "easetype", punchDialogEaseType,
            "time", punchDialogTime,
            "ignoretimescale", true,
            "delay", 0f,
            "space", Space.Self
        ));

        dialog.GetComponent<UIWidget>().alpha = 0;
        iTween.FadeTo(dialog, iTween.Hash("alpha", 1f, "time", fadeinTime, "ignoretimescale", true));
    }

    public void HideDialog(System.Action onCompleteHandle)
    {
        onHideDialogCompleteHandle = onCompleteHandle;

        // Only the scale drops to zero. The dialog object stays active until BringInFigure
        // deactivates it.
        iTween.ScaleTo(dialog, iTween.Hash(
            "scale", new Vector3(0, 0, 0),
            "easetype", iTween.EaseType.linear,
            "time", 0.1f,
            "ignoretimescale", true,
            "space", Space.Self,
            "oncompletetarget", gameObject,
            "oncomplete", "OnHideDialogComplete"
        ));
    }

    #endregion

}
