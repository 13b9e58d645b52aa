using UnityEngine;

/// <summary>
/// AI，无人机
/// </summary>
public class PilotlessControl : AIControl
{
}
