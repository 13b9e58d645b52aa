/// <summary>
/// Singleton that passes loading of the missionAI_T1 config to a WaveUnitDataContainer and exposes
/// that container.
/// </summary>
public class AiUnitMgr_T1 : DataMgrSingleton<AiUnitMgr_T1> {
    WaveUnitDataContainer dataContainer = new WaveUnitDataContainer();
    public WaveUnitDataContainer DataContainer {
        get { return dataContainer; }
    }

    protected override void LoadConfig() {
        dataContainer.LoadConfig("missionAI_T1");
    }
}
