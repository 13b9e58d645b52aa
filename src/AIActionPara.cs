/*
 * Plain record for one row of AI behaviour settings, filled field by field by
 * AIActionParaMgr.LoadConfig from one comma-separated line; ToString prints every field and writes
 * searchInterval as a JSON array.
 */
using UnityEngine;

public class AIActionPara
{
    public int aiID;
    public int actionLev;
    public float searchDuration;
    /// <summary>
    /// Holds one entry per |-separated value in its source field, so its length can differ from row
    /// to row.
    /// </summary>
    public float[] searchInterval;
    public float fireProb;
    public float reactDelay;
    public float enterSpecialProb;
    public float doubleMissileProb;
    public bool dynamicAgility;//敌机机动是否可变

    public AIActionPara()
    {
    }

    public override string ToString()
    {
        return string.Format("[AIActionPara: aiID={0}, actionLev={1}, searchDuration={2}, searchInterval={3}, fireProb={4}, reactDelay={5}, enterSpecialProb={6}, doubleMissileProb={7}, dynamicAgility={8}]", this.aiID, this.actionLev, this.searchDuration, MiniJSON.Json.Serialize(this.searchInterval), this.fireProb, this.reactDelay, this.enterSpecialProb, this.doubleMissileProb, this.dynamicAgility);
    }
}
