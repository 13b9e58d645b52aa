/*
 * Drives the story dialog UI. It slides a character portrait in or out, pops the text box open
 * with a scale and fade, and shrinks it away, all with iTween tweens that ignore Time.timeScale.
 * SetFigureTexture takes the portrait image, size and side from StoryDialogTweenCfgMgr. Each
 * animation takes a completion callback, keeps it in a field and invokes it when the tween or
 * timer ends. A new call replaces a callback that is still pending.
 */
using UnityEngine;
using System;

public class StoryDialogTweenCtl : MonoBehaviour
{

	#region 属性

	/// <summary>
	/// 剧情角色时的Y轴高度
	/// </summary>
	public Vector3 figurePosFrom = new Vector3(400f, 400f, 0f);

	public Vector3 figurePosTo = new Vector3(-236f, 400f, 0f);

	/// <summary>
	/// 对话框 弹出时间
	/// </summary>
	public float dialogBringInScaleTime = 0.4f;
	/// <summary>
	/// 对话框 淡入时间
	/// </summary>
	public float dialogBringInFadeTime = 0.5f;

	#endregion

	#region 内部组件引用

	/// <summary>
	/// 对话框 按钮
	/// </summary>
	public GameObject dialog;
	/// <summary>
	/// 人物Texture、raceSprite的父节点
	/// </summary>
	public GameObject figureAnchor;
	/// <summary>
	/// 角色图片
	/// </summary>
	public UITexture texture_role;
	/// <summary>
	/// 对话文字
	/// </summary>
	public UILabel label_msg;
	#endregion
	
	#region MonoBehaviour override
	public bool IsActive
	{
		// activeSelf reflects only this object's own flag, so it can be true while a parent is
		// inactive.
		get { return gameObject.activeSelf; }
	}

	public void SetMsgTxt(string txt){
		label_msg.text = txt;
	}

	public void Hide(bool isHide)
	{
		gameObject.SetActive(!isHide);
	}

	public void SetFigureTexture(FigureTextureEnum figureTexture, bool leftSide){
		// Null leaves the current portrait unchanged rather than clearing it.
		if( figureTexture == FigureTextureEnum.Null)
			return;

		StoryDialogTweenCfgMgr.StoryDialogTweenCfgItem item = DataMgrSingleton<StoryDialogTweenCfgMgr>.Inst.GetCfgItem(figureTexture);
		// GetCfgItem has already logged the missing config, and the portrait stays as it was.
		if (item == null)
			return;

		// 图片名
		var textureName = item.textureName;
		// texutre尺寸
		var textureSize = item.textureSize;

		// 角色图片位置
		var textureLocalPos = leftSide ? item.figureTextureAnchorLeft : item.figureTextureAnchorRight;

		// 加载角色图片
		var texture = Resources.Load("Texture/Character/" + textureName) as Texture;
		texture_role.mainTexture = texture;
		// Configured sizes are floats rounded to whole pixels, e.g. 511.6 becomes 512.
		texture_role.width = Mathf.RoundToInt(textureSize.x);
		texture_role.height = Mathf.RoundToInt(textureSize.y);
		
		// 设置角色图片位置
		texture_role.transform.localPosition = textureLocalPos;
	}
	#endregion

	#region 功能实现

	private Action onHideDialogCompleteHandle;

	private void OnHideDialogComplete(){
		if (onHideDialogCompleteHandle != null) {
			onHideDialogCompleteHandle();
		}
	}

	private Action onBringInFigureCompleteHandle;

	private void OnBringInFigureComplete(){
		if (onBringInFigureCompleteHandle != null) {
			onBringInFigureCompleteHandle();
		}
	}
	private Action onBringOutFigureCompleteHandle;
	
	private void OnBringOutFigureComplete(){
		if (onBringOutFigureCompleteHandle != null) {
			onBringOutFigureCompleteHandle();
		}
	}

	#endregion

	#region 动画

	/// <summary>
	/// 飞入 人物立绘
	/// </summary>
	public void BringInFigure(Action onBringInFigureCompleteHandle){
		this.onBringInFigureCompleteHandle = onBringInFigureCompleteHandle;

		// 飞入人物立绘
		dialog.SetActive (false);
		// Snapping to the start first makes every bring-in run the full path from figurePosFrom to
		// figurePosTo.
		figureAnchor.transform.localPosition = figurePosFrom;
		iTween.MoveTo(figureAnchor, iTween.Hash("position", figurePosTo, "easetype", iTween.EaseType.linear, "time", .2f, "ignoretimescale", true, "islocal", true));
		
		// 人物震动
		iTween.PunchRotation (texture_role.gameObject, iTween.Hash ("amount", new Vector3 (0f, 0f, 15f), "easetype", iTween.EaseType.linear, "time", 0.4f, "ignoretimescale", true, "delay", 0.1f, "space", Space.Self));
		
		// The 0.5 s matches the end of the shake (0.1 s delay plus 0.4 s), so the callback fires
		// after both tweens on a timer rather than from an iTween completion.
		RealTimeInvoker.InvokeDelay(OnBringInFigureComplete, 0.5f);
		
		UnitsAudioHelper.PlayeUIClip("Dialog_BringInFigure");
	}

	/// <summary>
	/// 飞出 人物立绘
	/// </summary>
	public void BringOutFigure(Action onBringOutFigureCompleteHandle){
		this.onBringOutFigureCompleteHandle = onBringOutFigureCompleteHandle;

		// 飞出人物立绘
		iTween.MoveTo(figureAnchor, iTween.Hash("position", figurePosFrom, "easetype", iTween.EaseType.linear, "time", 0.1f, "ignoretimescale", true, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "OnBringOutFigureComplete"));
	}

	/// <summary>
	/// 打开 对话文本框
	/// </summary>
	public void ShowDialog(string msg = ""){
		SetMsgTxt (msg);

		dialog.SetActive(true);
		dialog.transform.localScale = new Vector3(0f, 0f, 0f);
		iTween.ScaleTo(dialog, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "easetype", iTween.EaseType.linear, "time", dialogBringInScaleTime, "ignoretimescale", true, "space", Space.Self));
		// Alpha is forced to 0 so the fade always starts from transparent, even if an earlier
		// showing left it opaque.
		dialog.GetComponent<UIWidget>().alpha = 0f;
		iTween.FadeTo(dialog, iTween.Hash("alpha", 1f, "time", dialogBringInFadeTime, "ignoretimescale", true));

		UnitsAudioHelper.PlayeUIClip("Dialog_ShowDialog");
	}

	/// <summary>
	/// 隐藏 对话文本框
	/// </summary>
	public void HideDialog(Action onCompleteHandle){
		onHideDialogCompleteHandle = onCompleteHandle;

		// Only the scale goes to zero, and the dialog stays active until BringInFigure deactivates
		// it. OnHideDialogComplete is reached by name, like the bring-out callback.
		iTween.ScaleTo(dialog, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "easetype", iTween.EaseType.linear, "time", .1f, "ignoretimescale", true, "space", Space.Self, "oncompletetarget", gameObject, "oncomplete", "OnHideDialogComplete"));
	}
	#endregion
}
