// Stand-in for the Chartboost SDK calls of the game: no ad is ever available, so none is shown.
public static class Chartboost
{
	public static void Init() { }
	public static bool AdAvailable() { return false; }
	public static void ShowAd() { }
}
