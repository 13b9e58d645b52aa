/// <summary>
/// Camps a unit can fight for; GameObjectCreator reads NULL as the local player's camp.
/// </summary>
public enum Camps
{
	Red,
	Blue,
	NULL
}
