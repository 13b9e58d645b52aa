/// <summary>
/// Duel level record that adds an AI level, an aiID string and a revival count to the base text.
/// </summary>
public class Map_DuelData : Map_BasicLevelData {
    public int aiLev ;
    public string aiID ;
    public int revivalTimes;   //复活次数

    public override string ToString() {
        return string.Format(base.ToString() + @" [Map_DuelData: aiLev={0}, aiID={1}, revivalTimes={2}]"
            , aiLev, aiID, revivalTimes);
    }
}
