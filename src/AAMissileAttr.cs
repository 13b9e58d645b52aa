/*
 * Holds one set of missile stats as public fields. A helper picks a reload value at random from a
 * configured list, and ToString prints every field on one line.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
/// <summary>
/// 地对空族导弹参数
/// </summary>
public class AAMissileAttr
{
    public int level;
    public int hp;
    public float damage;
    public float lockSpeed;
    public float lockRange;
    public float traceAbility;
    public float speed;
    public float acc;
    public float traceAngMax;
    public List<float> reloadSpd;
    public float precision;
    public float fireProb;
    public float doubleFireProb;
    public int gold;

    /// <summary>
    /// Falls back to 2 when the list is null or empty. Otherwise Random.Range with int bounds
    /// excludes the upper bound, so each index 0..Count-1 is equally likely.
    /// </summary>
    public float GetRandomReloadSpd()
    {
        if (reloadSpd == null || reloadSpd.Count == 0)
        {
            return 2;
        }
        else
        {
            return reloadSpd[UnityEngine.Random.Range(0, reloadSpd.Count)];
        }
    }
    public override string ToString()
    {
        return string.Format("[AAMissileAttr: level={0}, hp={1}, damage={2}, lockSpeed={3}, lockRange={4}, traceAbility={5}, speed={6}, acc={7}, traceAngMax={8}, reloadSpd={9}, precision={10}, fireProb={11}, doubleFireProb={12}, gold={13}]", level, hp, damage, lockSpeed, lockRange, traceAbility, speed, acc, traceAngMax, reloadSpd, precision, fireProb, doubleFireProb, gold);
    }
}
