/*
 * Fixed timings, in seconds, for the naval battle screens: the mission title, the screen fade,
 * task and drama text, and the waits between drama steps and subtasks.
 */
using UnityEngine;

/// <summary>
/// Naval Battle GUIData
/// 海战各页面的GUI数据,时间以秒为单位
/// </summary>
public class NBGUIData {

	public const float timeTitleDelay=2.000f;
	public const float timeTitleFadein = 0.250f;
	public const float timeTitleFadeout = 0.250f;
	public const float timeTitleSustain = 1.000f;
	
	public const float screenFadeoutDelay=4.000f;
	
	public const float firstDramaDelay=4.500f;
	
	public const float enterSubtaskDelayAfterDramaFinish=1.000f;
	
	public const float timeTaskFadein = 0.250f;
	public const float timeTaskFadeout = 0.250f;
	public const float timeTaskSustain = 3.000f;
	
	public const float txtFadeinScale = 0.7f;
	public const float txtFadeoutScale = 1.000f;
	
	public const float timeDramaTxtFadein = 0.250f;
	public const float timeDramaTxtFadeout = 0.250f;
	public const float timeDramaTxtSuatain = 3.500f;
	
	
	/// <summary>
	/// The controller waits this long after a camera clip finishes, so the next drama step follows
	/// at once; text-only drama waits delayBetweenDramaWithoutAnim instead.
	/// </summary>
	public const float delayBetweenDramaWithinAnim=0.000f;
	public const float delayBetweenDramaWithoutAnim=1.000f;
	
	public const float nextSubtaskDramaDelay=0.500f;

}
