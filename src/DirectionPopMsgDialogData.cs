/*
 * A serializable field group holding the same four-way direction logic as the dialog page, so any
 * component can embed it and let the Inspector fill in the arrow and background transforms and the
 * four offsets. Unlike the page version, it remembers the last direction requested and exposes it
 * through Direction.
 */
using System;
using UnityEngine;

[Serializable]
public class DirectionPopMsgDialogData
{
    private PopMsgDialogDirection direction;
    public Transform arrowheadTrans;
    public Transform backgoundTrans;
    public Vector3 bgLocalPos_top = new Vector3(0f, 32f, 0f);
    public Vector3 bgLocalPos_bottom = new Vector3(0f, -181f, 0f);
    public Vector3 bgLocalPos_left = new Vector3(-206.35f, -88f, 0f);
    public Vector3 bgLocalPos_right = new Vector3(206.35f, -88f, 0f);

    public PopMsgDialogDirection Direction
    {
        get
        {
            return this.direction;
        }
    }

    public void SetDirection(PopMsgDialogDirection direction)
    {
        // This is stored before the switch, so Direction reports the requested value even when no
        // case matches and nothing moves.
        this.direction = direction;
        switch (direction)
        {
            case PopMsgDialogDirection.Right:
                this.arrowheadTrans.localEulerAngles = new Vector3(0f, 0f, 0f);
                this.backgoundTrans.localPosition = this.bgLocalPos_right;
                break;
            case PopMsgDialogDirection.Left:
                this.arrowheadTrans.localEulerAngles = new Vector3(0f, 180f, 0f);
                this.backgoundTrans.localPosition = this.bgLocalPos_left;
                break;
            case PopMsgDialogDirection.Bottom:
                this.arrowheadTrans.localEulerAngles = new Vector3(0f, 0f, 270f);
                this.backgoundTrans.localPosition = this.bgLocalPos_bottom;
                break;
            case PopMsgDialogDirection.Top:
                this.arrowheadTrans.localEulerAngles = new Vector3(0f, 0f, 90f);
                this.backgoundTrans.localPosition = this.bgLocalPos_top;
                break;
        }
    }
}
