/*
 * Shows battle HUD messages: it drives a once-per-second clock update, forwards fight-status text
 * to the HUD page, and shows wave and game-mode text after an optional delay. Delayed messages run
 * as coroutines started by name, with the text and delay packed into a Hashtable because a
 * name-started coroutine takes only one argument. Info text and wave-complete text each use their
 * own coroutine name, so a new request cancels only a pending message of the same kind. Both kinds
 * wait out their delay and then show nothing if the battle has already finished. The timing
 * properties only read configuration values.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 用于显示战斗HUD消息
/// </summary>
public class BattlefieldMsgNotifier : MonoSingleton<BattlefieldMsgNotifier>
{
    ///<summary>
    /// 初始波次等待时间(秒)
    ///</summary>
    public static float FirstWaveWaitTime { get {return DataMgrSingleton<GameEtcCfgMgr>.Inst.FirstWaveWaitTime; }}

    ///<summary>
    /// 每波固定等待时间(秒)
    ///</summary>
    public static float WaveFixedWaitTime { get {return DataMgrSingleton<GameEtcCfgMgr>.Inst.WaveFixedWaitTime; }}

    ///<summary>
    /// 动画时间(总)
    ///</summary>
    public static float InfoTotalTime { get { return DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeInfoFadein + DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeInfoFadeout + DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeInfoSustain;}}

    ///<summary>
    /// 动画时间(总)
    ///</summary>
    public static float XpTotalTime { get { return DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeRewardFadein + DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeRewardFadeout + DataMgrSingleton<GameEtcCfgMgr>.Inst.TimeRewardSustain;}}

    ///<summary>
    /// 战斗开始前的延迟时间(秒)
    ///</summary>
    public static float WaveStartDelayTime { get {return DataMgrSingleton<GameEtcCfgMgr>.Inst.WaveStartDelayTime; }}

    /// <summary>
    /// 更新HUD显示的计时器
    /// </summary>
    public void RepeatUpdateDisplayTime()
    {
        // The first update runs 0.1 s after this call and then once per second. The method is
        // found by its name, so renaming UpdateShowTime stops the clock without any error.
        InvokeRepeating("UpdateShowTime", 0.1f, 1f);
    }

    /// <summary>
    /// 更新战局显示时间
    /// </summary>
    public void UpdateShowTime()
    {
        HUDPageLogic.inst.UpdateTime(FightTimeMgr.Inst.DisplayTime);
    }

    /// <summary>
    /// 更新战局状态显示
    /// </summary>
    public void UpdateFightStatus(string status)
    {
        HUDPageLogic.inst.UpdateFightStatus(status);
    }

    /// <summary>
    /// These overloads forward to the HUD page's matching overloads and differ only in the shape of
    /// their arguments.
    /// </summary>
    public void UpdateFightStatus(string status1, string status2)
    {
        HUDPageLogic.inst.UpdateFightStatus(status1, status2);
    }

    public void UpdateFightStatus(int statusIdx, string status)
    {
        HUDPageLogic.inst.UpdateFightStatus(statusIdx, status);
    }
    

    /// <summary>
    /// 显示波次信息.
    /// </summary>
    public void ShowWaveInfo(int currentWave, float delay = 0)
    {
        // With currentWave 3 the text is the localized "Wave" value, a space, then "3". It then
        // goes through the same delayed, cancellable path as other info text.
        string text = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Wave") + " " + currentWave;
        ShowGameInfo(text, delay);
    }

    /// <summary>
    /// 显示战局提示信息, 用于波次之间的提示
    /// </summary>
    public void ShowGameInfo(string text, float delay = 0)
    {
        // The keys must match the ones read in ShowGameInfo_Delay. Stopping by name before
        // starting drops any info text still waiting out its delay, so only the latest request
        // appears.
        Hashtable valTable = new Hashtable();
        valTable.Add("text", text);
        valTable.Add("delay", delay);
        { StopCoroutine("ShowGameInfo_Delay"); }
        { StartCoroutine("ShowGameInfo_Delay", valTable); }
    }

    public void DelayShowGameMode(string modeTxt, string infoTxt)
    {
        // The delay comes from configuration, not from the caller.
        ShowGameInfoUseGameModeRes(modeTxt, infoTxt, DataMgrSingleton<GameEtcCfgMgr>.Inst.ShowGameModeDelay);
    }

    ///<summary>
    /// 新手战斗使用TextManager.ShowGameMode显示OBJECTIVE信息用到.
    ///</summary>
    public void ShowGameInfoUseGameModeRes(string info, string subInfo, float delay = 0f)
    {
        // Unlike ShowGameInfo, nothing is stopped first, so several calls queue independent
        // delayed mode displays.
        Hashtable valTable = new Hashtable();
        valTable.Add("delay", delay);
        valTable.Add("modeTxt", info);
        valTable.Add("infoTxt", subInfo);
        { StartCoroutine("ShowGameMode", valTable); }
    }

    IEnumerator ShowGameMode(Hashtable valTable)
    {
        string modeTxt = (string)valTable["modeTxt"];
        string infoTxt = (string)valTable["infoTxt"];
        // The unboxing cast needs a boxed float, which the float parameter supplies. An int or
        // double stored under this key would make the cast throw.
        float delay = (float)valTable["delay"];

        // No IsFinished check follows this wait, unlike the two info coroutines.
        yield return Yielders.GetWaitForSeconds(delay);

        MonoSingleton<TextManager>.inst.ShowGameMode(modeTxt, infoTxt);
    }

    /// <summary>
    /// 显示波次完成信息
    /// </summary>
    public void ShowWaveCompeleteInfo(int currentWave, float delay = 0)
    {
        // The localized text is formatted with the wave number as its argument. The stop below
        // cancels only an earlier pending wave-complete message, not pending info text.
        string text = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WaveComplete", currentWave.ToString());
        Hashtable valTable = new Hashtable();
        valTable.Add("text", text);
        valTable.Add("delay", delay);
        { StopCoroutine("ShowWaveCompeleteInfo_Delay"); }
        { StartCoroutine("ShowWaveCompeleteInfo_Delay", valTable); }
    }


    IEnumerator ShowGameInfo_Delay(Hashtable valTable)
    {
        string text = (string)valTable["text"];
        float delay = (float)valTable["delay"];

        yield return Yielders.GetWaitForSeconds(delay);
        // The check runs after the wait, so a message scheduled before the battle ended is dropped
        // instead of shown.
        if (BattleManager.Inst.IsFinished)
            yield break;
        MonoSingleton<TextManager>.inst.ShowGameInfo(text);
    }

    IEnumerator ShowWaveCompeleteInfo_Delay(Hashtable valTable)
    {
        string text = (string)valTable["text"];
        float delay = (float)valTable["delay"];

        yield return Yielders.GetWaitForSeconds(delay);
        // This uses the same finish check as ShowGameInfo_Delay, and both show through
        // TextManager.ShowGameInfo.
        if (BattleManager.Inst.IsFinished)
            yield break;
        MonoSingleton<TextManager>.inst.ShowGameInfo(text);
    }

    public override void Release()
    {

    }
}
