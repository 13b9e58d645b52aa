/*
 * The int overload of Random.Range excludes its max, so TipCount + 1 yields keys LoadingTip_1 to
 * LoadingTip_3.
 */
using UnityEngine;

// 加载提示: 随机取一条 LoadingTip_<n> 文本
public class LoadingTipManager : MonoBehaviourSingleton<LoadingTipManager>
{
    const int TipCount = 3;

    public string GetRandomLoadingTip()
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LoadingTip_" + Random.Range(1, TipCount + 1));
    }
}
