/*
 * Read-only pairing of an int time with a Cost, both set once in the constructor; ToString prints
 * both.
 */
using UnityEngine;

public class WeaponWares 
{
	private int time;
	
	private Cost cost;

	public WeaponWares(int time, Cost cost)
	{
		this.time = time;
		this.cost = cost;
	}
	
	public int Time
	{
		get{ return time;}	
	}
	
	public Cost Cost
	{
		get{ return cost;}
	}

	public override string ToString ()
	{
		return string.Format ("[WeaponWares: time={0}, cost={1}]", time, cost);
	}

}
