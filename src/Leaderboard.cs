/// <summary>
/// Plain record of one leaderboard row: player id, region, alias, medal counts, exp, rank and team.
/// </summary>
public struct Leaderboard
{
	public int id;
	public ServerRegion region;
	public string userAlias;
	public int medal;
	public int totalMedal;
	public int exp;
	public int rank;
	public int teamId;
}
