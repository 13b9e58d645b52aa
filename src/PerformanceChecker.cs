/*
 * Times named code sections by wall clock and keeps per-name statistics. register stores a start
 * time in milliseconds, and unregister logs the elapsed time and folds it into count, total, min
 * and max. OnGUI lists these statistics while showStatistics is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerformanceChecker : MonoBehaviourSingleton<PerformanceChecker> {

	public bool showStatistics;

	Dictionary<string, double> pool = new Dictionary<string, double>();
	Dictionary<string, statistic> statistics = new Dictionary<string, statistic>();

	private class statistic
	{
		public int count;
		public double total;
		double max;
		double min;

		/// <summary>
		/// Max only grows from its initial 0.
		/// </summary>
		public double Max {
			get {
				return max;
			}
			set {
				if(value>max)
				{
					max = value; 
				}
			}
		}

		public double Min {
			get {
				return min;
			}
			set {
				// A min of 0 is treated as unset, so the first sample fills it, and a 0 ms sample
				// is replaced by the next one.
				if (min == 0)
				{
					min = value;
				}
				else if(value<min)
				{
					min = value; 
				}
			}
		}

		public double Average {
			get {
				if (count < 3)
					return 0;
				// Drops one max and one min, so samples 10, 20 and 30 give (60-30-10)/1 = 20.
				return  (total - Max - Min) / (count - 2);
			}
		}

		public override string ToString ()
		{
			return string.Format ("[statistic: count={3}  Max={0}, Min={1}, Average={2}]", Max, Min,Average,count);
		}
	}

	public override void Init ()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void register(string name)
	{
		// Ticks are 100 ns each, so multiplying by 1e-4 gives milliseconds; a repeated register
		// resets the start time.
		pool[name] = (System.DateTime.Now.Ticks)*1e-4;
	}

	public void unregister(string name)
	{
		// Names that were never registered are ignored; the start entry is kept, so a second
		// unregister measures from the same start.
		if (pool.ContainsKey (name)) {
			double ms = (System.DateTime.Now.Ticks)*1e-4 - pool[name];
			UnityEngine.Debug.Log  (string.Format ("[{0}] : {1}", name, ms));
			statistic sta;
			if(statistics.ContainsKey(name))
			    sta = statistics[name];
			else
			{
				sta = new statistic();
				statistics[name] = sta;
			}
			sta.total += ms;
			sta.count++;
			sta.Min = ms;
			sta.Max = ms;
		}
	}

	void OnGUI()
	{
		if (showStatistics) {
			foreach(KeyValuePair<string,statistic> pair in statistics){
				GUILayout.Label(pair.Key + "  " + pair.Value);
			}
		}
	}

	public override void Release ()
	{
	}
}
