/*
 * Warning text panel holding one bindable message. RefreshMsg replaces the text and can schedule
 * AutoHide after a delay. IsActive simply reports the flag last given to SetState.
 */
using UnityEngine;
using EZData;

/// <summary>
/// 警告文字
/// </summary>
public class WarningTextPage : MonoBehaviourContext
{
    bool isActive;
    public bool IsActive
    {
        get
        {
            return isActive;
        }
    }

    #region Binding Property

    private readonly EZData.Property<string> _privateMsgProperty = new EZData.Property<string>();
	public EZData.Property<string> MsgProperty { get { return _privateMsgProperty; } }
	public string Msg
	{
		get { return MsgProperty.GetValue(); }
		set { MsgProperty.SetValue(value); }
	}

	#endregion

    public void RefreshMsg(string msg, bool autoHide, float sustain)
    {
        Msg = msg;
        // Clears any earlier pending AutoHide, so only the latest call's timer can fire.
        CancelInvoke("AutoHide");
        if (autoHide)
        {
            // sustain is in seconds, as Unity's Invoke expects.
            Invoke("AutoHide", sustain);
        }
    }

    /// <summary>
    /// Only records the flag and does not show or hide anything itself.
    /// </summary>
    public void SetState(bool isActive)
    {
        this.isActive = isActive;
    }

    void AutoHide()
    {
    }

}
