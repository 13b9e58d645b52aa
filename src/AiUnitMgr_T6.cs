/*
 * Singleton manager whose only work is loading the missionAI_T6 config into its own
 * WaveUnitDataContainer. Callers read per-wave unit lists through DataContainer.
 */
using UnityEngine;
using MiniJSON;

/// <summary>
/// 敌机单位数据
/// </summary>
public class AiUnitMgr_T6 : DataMgrSingleton<AiUnitMgr_T6>
{
    private WaveUnitDataContainer dataContainer = new WaveUnitDataContainer();

    /// <summary>
    /// 获取波次战机数据
    /// </summary>
    public WaveUnitDataContainer DataContainer
    {
        get
        {
            return dataContainer;
        }
    }

    protected override void LoadConfig()
    {
        dataContainer.LoadConfig("missionAI_T6");
    }
}
