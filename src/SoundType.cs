/// <summary>
/// Declares the SoundType enum, which has no members.
/// </summary>
public enum SoundType
{
}
