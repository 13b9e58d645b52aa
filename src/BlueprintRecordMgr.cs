/*
 * Keeps an in-memory count of owned blueprints per plane code. LoadRecord replaces the whole table
 * from a JSON object whose values are parsed as ints, then broadcasts "LoadRecord_Blueprint" even
 * if parsing failed. AddBlueprint and SubBlueprint read through GetOwnBlueprint, which treats an
 * unknown code as zero.
 */
using System;
using System.Collections.Generic;
using MyDebug;
using MiniJSON;

public class BlueprintRecordMgr : Singleton<BlueprintRecordMgr> {
    // key == string.Format("{0}", planeCode);
    private Dictionary<string,int> dataDic = new Dictionary<string,int>();

    public void LoadRecord(string json){
        // Cleared before parsing, so an exception partway through leaves only the entries read
        // before it.
        dataDic.Clear();
        try{
            var dic = Json.Deserialize(json) as Dictionary<string,object>;
            if(dic!=null){
                foreach(var kv in dic){
                    dataDic[kv.Key] = int.Parse(kv.Value.ToString());
                }
            }
        }catch(Exception e){
            Debug.LogError(e);
        }
        Messenger.Broadcast ("LoadRecord_Blueprint");
    }

    public int GetOwnBlueprint(string planeCode){
        int result = 0;
        if (!dataDic.TryGetValue (planeCode, out result)) {
            result = 0;
        }
        return result;
    }

    public void AddBlueprint(string planeCode, int addAmount){
		var cnt = GetOwnBlueprint (planeCode);
        dataDic [planeCode] = cnt + addAmount;
    }

    public bool SubBlueprint(string planeCode, int subAmount){
		var cnt = GetOwnBlueprint (planeCode);
        // A withdrawal is all-or-nothing: owning 3 and subtracting 5 returns false and leaves 3.
        if (cnt >= subAmount) {
            dataDic [planeCode] = cnt - subAmount;
            return true;
        } else {
            return false;
        }
    }
    
}
