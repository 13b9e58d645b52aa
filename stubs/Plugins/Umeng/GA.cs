// Stand-in for Umeng's game analytics (Umeng.GA): records nothing.
namespace Umeng
{
	public class GA
	{
		public static void ProfileSignIn(string userId) { }
		public static void SetUserLevel(int level) { }
		public static void StartLevel(string level) { }
		public static void FinishLevel(string level) { }
		public static void FailLevel(string level) { }
		public static void Pay(double cash, int source, string item, int amount, double price) { }
	}
}
