/*
 * Holds an inspector-set wheel transform and plane name, and PlaneName returns that name
 * uppercased and trimmed.
 */
using System;
using UnityEngine;

public class AIPositionTool : MonoBehaviour {
	[Header("轮子必填")]
	public Transform wheel;
	[Header("飞机代号必填")]
	public string planeName;

	private string PlaneName
	{
		get{
			return planeName.ToUpper().Trim();
		}
	}
}
