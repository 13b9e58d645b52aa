/*
 * Holds one premium entry read by PremiumDataMgr; ToString serializes the price list with MiniJSON
 * for logging.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
/// <summary>
/// 高级游戏币
/// </summary>
public class Premium
{
	public int id;
	public PremiumType type;
	public List<Cost> price;
	public int time;
	public float affect;

    public override string ToString()
    {
        return string.Format("[Premium: id={0}, type={1}, price={2}, time={3}, affect={4}]", id, type, Json.Serialize(price), time, affect);
    }
}
