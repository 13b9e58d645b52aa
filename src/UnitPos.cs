/*
 * Holds the values a unit creator reads to spawn a unit; grade defaults to 1 and camp to Red.
 */
using UnityEngine;

/// <summary>
/// 单位创建信息
/// </summary>
public class UnitPos
{
    public int grade = 1;
    public Camps camp = Camps.Red;
    public string unitCode;
    public SpecificType specificType;
    public Vector3 position;
    public Quaternion rotation;

}
