/// <summary>
/// Target platforms. PlatformConfig.platform holds one of these values.
/// </summary>
public enum Platform
{
	Android,
	Ios,
	WX,
	androidRollout
}
