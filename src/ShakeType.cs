/// <summary>
/// Lists the shake kinds: flight, speed changes, cannon fire, hits and movie.
/// </summary>
public enum ShakeType
{
	NormalFly,
	UpSpeed,
	LostSpeed,
	CannonFire,
	ShootByCannon,
	ShootByMissile,
	MovieShake
}
