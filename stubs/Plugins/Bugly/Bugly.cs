// Stand-in for the Bugly crash-report SDK: records nothing.
public static class Bugly
{
	public static void LogException(System.Exception e, string message) { }
}
