/// <summary>
/// Terrain names; Scenes.Register registers each one as a scene with an empty builder.
/// </summary>
public enum TerrainNames
{
	HL,
	HG,
	HM,
	XS,
	HY,
	DXG
}
