/// <summary>
/// Empty enum: it declares no named values, so only its default 0 exists.
/// </summary>
public enum CareerDisplayType
{
}
