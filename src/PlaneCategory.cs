/// <summary>
/// Plane categories. None is -1, so C, the first real category, has the value 0.
/// </summary>
public enum PlaneCategory
{
	None = -1,
	C,
	B,
	A,
	S,
	S2,
	X,
	X2,
	X3,
	X4,
	Air,
	Army,
	Navy
}
