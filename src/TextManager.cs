/*
 * Routes in-game messages to fixed label widgets, each shown with a fade-in time, a fade-out time
 * and a sustain time. Timings for info and reward messages are read from GameEtcCfgMgr on every
 * call, while the other messages use constant timings. Only ShowGameMode passes a second line of
 * text.
 */
using UnityEngine;

public class TextManager : MonoSingleton<TextManager> {

	public InGameLabelItem gameModeItem;
	public InGameLabelItem gameInfoItem;
	public InGameLabelItem rewardItem;
	public InGameLabelItem x2damageItem;
	public InGameLabelItem autoPilotItem;
	public InGameLabelItem reduceDamageItem;
	public MissileWarning missileWarning;
	public InGameLabelItem newEnemyComing;
	public InGameLabelItem warnningTime;
    public InGameLabelItem countTime;


	/// <summary>
	/// These are properties rather than cached fields, so a config change takes effect with the
	/// next message.
	/// </summary>
	private static float TIME_INFO_FADEIN { get { return DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeInfoFadein; } }
	private static float TIME_INFO_FADEOUT { get { return DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeInfoFadeout; } }
	private static float TIME_INFO_SUSTAIN { get { return DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeInfoSustain; } }

	private static float TIME_REWARD_FADEIN { get { return DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeRewardFadein; } }
	private static float TIME_REWARD_FADEOUT { get { return DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeRewardFadeout; } }
	private static float TIME_REWARD_SUSTAIN { get { return DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeRewardSustain; } }

	public void ShowGameMode(string majorMsg, string subMsg) {

		gameModeItem.ShowText(TIME_INFO_FADEIN, TIME_INFO_FADEOUT, TIME_INFO_SUSTAIN, majorMsg, subMsg);
	}

	public void ShowGameInfo(string val) {
		gameInfoItem.ShowText(TIME_INFO_FADEIN, TIME_INFO_FADEOUT, TIME_INFO_SUSTAIN, val, string.Empty);
	}

	//显示战斗剩余时间
	public void ShowWarnningTime(string val,float duration = 2.0f) {
		warnningTime.ShowText(TIME_INFO_FADEIN, TIME_INFO_FADEOUT, duration, val, string.Empty);
	}

    public void ShowCountTime(string val, float duration = 1.0f)
    {
        // The near-zero fades make each count step switch almost instantly.
        countTime.ShowText(0.01f, 0.01f, duration, val, string.Empty);
    }

	public void ShowNewEnemyComing() {
		string value = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NewEnemyComing");
		newEnemyComing.ShowText(TIME_INFO_FADEIN, TIME_INFO_FADEOUT, TIME_INFO_SUSTAIN, value, string.Empty);	
	}

	public void ShowRewardInfo(string _type, int _val) {
		// A zero or negative reward shows nothing.
		if (_val <= 0)
			return;

		string msg = string.Empty;
		// Any type other than xp or gold leaves msg empty, and the reward label is still shown.
		// For example, type xp with a value of 50 shows "XP +50".
		switch (_type) {
		case "xp":
			msg = "XP +" + _val;
			break;
		case "gold":
            msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Gold") + " +" + _val;
			break;
		}
			
		rewardItem.ShowText(TIME_REWARD_FADEIN, TIME_REWARD_FADEOUT, TIME_REWARD_SUSTAIN, msg, string.Empty);
	}

	public void ShowNavalBattleTitle(string value) {
		// Shares gameInfoItem with ShowGameInfo, so the title and info messages appear on the same
		// label.
		gameInfoItem.ShowText(0.25f, 0.25f, 1f, value, string.Empty);	
	}

	public void ShowX2damange(string val) {
		x2damageItem.ShowText(0.25f, 0.25f, 2f, val, string.Empty);	
	}

	public void ShowAutoPilotInfo(string val) {
		// Held for 10 seconds. DismissAutoPilotInfo calls DismissText on this same label.
		autoPilotItem.ShowText(0.25f, 0.25f, 10f, val, string.Empty);
	}

	public void DismissAutoPilotInfo() {
		autoPilotItem.DismissText();
	}

	public void ShowReduceDamge(string val) {
		reduceDamageItem.ShowText(0.25f, 0.25f, 2f, val, string.Empty);	
	}

	public void ShowMissileWarning(float sustain) {
		missileWarning.ShowWarning(sustain);
	}

	public override void Release() {

	}
}
