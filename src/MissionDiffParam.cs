/// <summary>
/// Declares no named values, so a variable of this type holds 0 unless it is cast from another
/// integer.
/// </summary>
public enum MissionDiffParam
{
}
