/*
 * Survival level record holding a list of AI waves; MaxWave is the wave count, and ToString
 * appends both.
 */
using System.Collections.Generic;

public class Map_SurvivalData : Map_BasicLevelData {
    public List<AiWave> waveList = new List<AiWave>();

    public int MaxWave {
        get { return waveList.Count; }
    }

    public override string ToString() {
        return base.ToString() + string.Format(@"[Map_SurvivalData: waveList={0}, MaxWave={1}]"
            , MiniJSON.Json.Serialize(waveList), MaxWave);
    }
}
