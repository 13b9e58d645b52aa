/// <summary>
/// Three cloud attributes: position, scale and color, numbered 0 to 2.
/// </summary>
public enum TerrainCloudAttr
{
	positionAttr,
	scaleAttr,
	colorAttr
}
