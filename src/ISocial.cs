/*
 * Contract for a social platform: authenticate with a callback carrying success and a string,
 * check auth, log out, read the user id, show and report achievement percentages, and load friend
 * ids.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 社交平台接口 (Google Play / Game Center)
/// </summary>
public interface ISocial
{
    void Authenticate(Action<bool, string> callback);
    bool Authed();
    void Logout();
    string GetUserId();
    void ShowAchievement();
    void ReportAchievement(string achievementId, float percent = 100);
    void LoadFriends(Action<bool, List<string>> callback);
}
