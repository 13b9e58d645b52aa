/*
 * Team-related server responses, one method per response name. Each forwards the payload to a team
 * manager or pool. TeamManager gets the outcomes of team actions; TeamInfoPool,
 * TeamSearchResultManager and TeamLeaderboardManager get lookup and ranking data.
 */
using System.Collections.Generic;

/// <summary>
/// 战队请求的服务器回应
/// </summary>
public partial class RPCModelServer
{
	public void UpdateTeam(object ps)
	{
		// The payload must be a string-keyed dictionary or the cast throws InvalidCastException.
		// The server time in milliseconds is passed along with it.
		MonoSingleton<TeamManager>.inst.ImportTeamInfo((Dictionary<string, object>)ps, MonoBehaviourSingleton<TimeManager>.inst.ServerTime_MS);
	}

	public void UpdateTeamInfo(object ps)
	{
		Singleton<TeamInfoPool>.inst.UpdateTeamInfo(ps);
	}

	public void UpdateSearchTeamResult(object ps)
	{
		Singleton<TeamSearchResultManager>.inst.UpdateSearchTeamResult(ps);
	}

	public void UpdateCanJoinedTeamsResult(object ps)
	{
		Singleton<TeamSearchResultManager>.inst.UpdateCanJoinedTeamsResult(ps);
	}

	public void UpdateTeamLeaderboard(object ps)
	{
		Singleton<TeamLeaderboardManager>.inst.UpdateLeaderboard((Dictionary<string, object>)ps);
	}

	/// <summary>
	/// The payload is ignored here, as it is in the edit, scale, and join-request success handlers
	/// below.
	/// </summary>
	public void CreateTeamSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.CreateTeamSuccess();
	}

	public void EditTeamSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.EditTeamSuccess();
	}

	public void UpdateTeamScaleSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.UpdateTeamScaleSuccess();
	}

	public void ChangeTeamMemberTitleSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.ChangeTeamMemberTitleSuccess(ps);
	}

	public void RequestJoinTeamSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.RequestJoinTeamSuccess();
	}

	public void AgreeJoinTeamSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.AgreeJoinTeamSuccess(ps);
	}

	/// <summary>
	/// The failure response also goes to TeamManager, with the raw payload.
	/// </summary>
	public void AgreeJoinTeamFailed(object ps)
	{
		MonoSingleton<TeamManager>.inst.AgreeJoinTeamFailed(ps);
	}

	public void RefuseJoinTeamSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.RefuseJoinTeamSuccess(ps);
	}

	public void LeftTeamSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.LeftTeamSuccess(ps);
	}

	public void LeftTeamAndChangeCommanderSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.LeftTeamAndChangeCommanderSuccess(ps);
	}

	public void DismissTeamSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.DismissTeamSuccess(ps);
	}

	public void KickoutTeamPlayerSuccess(object ps)
	{
		MonoSingleton<TeamManager>.inst.KickoutTeamPlayerSuccess(ps);
	}
}
