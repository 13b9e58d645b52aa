/*
 * A damage message that carries its source as an int; values not defined in DamageSource map to
 * Unknown.
 */
using UnityEngine;
using System;

public class RpcDamagePack : SerializePropertyBase
{
    public string damageName;
    public float damage;
    public int ds;
    public RpcDamagePack():base() { }
    public RpcDamagePack(string str):base(str) { }

    public DamageSource GetDamageSource()
    {
        if (Enum.IsDefined(typeof(DamageSource), ds))
            return (DamageSource)ds;
        else
            return DamageSource.Unknown;
    }
}
