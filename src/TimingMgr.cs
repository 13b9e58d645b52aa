/*
 * Keeps named countdowns, each a start time and a duration, loaded from a JSON object and compared
 * against TimeManager server time. LoadRecord replaces all entries, StartTiming creates or
 * restarts one and StopTiming removes one. IsTiming reports whether a countdown's end is still
 * ahead and by how much.
 */
using System.Collections.Generic;
using System;
using MiniJSON;
using MyDebug;

public class TimingItem
{
	public double startTime;
	public int sustain;
}

public class TimingMgr : Singleton<TimingMgr> 
{	
	public string jsonStr;
    private Dictionary<string, TimingItem> timingDic = new Dictionary<string, TimingItem>();
    public void LoadRecord(string json)
    {
		jsonStr = json;
        timingDic.Clear();
        // The dictionary is cleared before this check, so a null or empty string leaves no timers
        // at all.
        if(string.IsNullOrEmpty(json)) return;
        Dictionary<string, object> info = Json.Deserialize(json) as Dictionary<string, object>;
        if (info == null) return;
        foreach (var kvp in info)
        {
            string key = kvp.Key;
            Dictionary<string, object> value = kvp.Value as Dictionary<string, object>;
            if (value == null) continue;
            try
            {
                var item = new TimingItem();
                // Each value must be an object with "s" as the start and "t" as a whole-number
                // duration, as in {"x":{"s":1000,"t":60}}. A missing key or a bad number throws;
                // the error is logged and that entry is skipped, while the others still load.
                item.startTime = double.Parse(value["s"].ToString());
                item.sustain = int.Parse(value["t"].ToString());

                timingDic[key] = item;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
         
        }
    }
	
	public TimingItem GetTimingItem(string key)
	{
		 TimingItem item = null;
		// Unknown keys yield null.
		if(!timingDic.TryGetValue(key, out item))
		{
			item = null;
		}
		return item;
	}
	
	/// <summary>
	/// 是否有计时
	/// </summary>
	public bool IsTiming(string key)
	{
		double timeRemain = 0;
        return IsTiming(key, out timeRemain);
	}

    



    /// <summary>
    /// 是否有计时
    /// </summary>
    public bool IsTiming(string key, out double timeRemain)
    {
        timeRemain = 0;
        TimingItem item = GetTimingItem(key);
		
        if (item == null)
        {
            return false;
        }
		
		double now = TimeManager.inst.ServerTime;
		
		// With a start of 1000, a duration of 60 and now at 1030, 30 remains and the result is
		// true; at exactly 0 it is false.
		timeRemain = item.startTime +  item.sustain - now;

        if (timeRemain > 0)
        {
            return true;
        }
        return false;
    }
	
	/// <summary>
    /// 开始计时
    /// </summary>
	public void StartTiming(string key, int sustain)
	{
		// An existing item is reused, so a TimingItem returned earlier by GetTimingItem sees the
		// new start and duration.
		TimingItem item = GetTimingItem(key);
		
		if(item == null)
		{
			item = new TimingItem();
		}

        item.startTime = TimeManager.inst.ServerTime;
        
        item.sustain = sustain;
		
		timingDic[key] = item;
	}
	
	/// <summary>
    /// 停止计时
    /// </summary>
	public void StopTiming(string key)
	{
		// Removing an absent key does nothing.
		timingDic.Remove(key);
	}
}
