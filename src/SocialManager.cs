using UnityEngine;
using System;
using System.Collections.Generic;

public class SocialManager : Singleton<SocialManager> {
    private ISocial social;

    public void InitSocial() {
        #if !UNITY_IOS
        social = MonoSingleton<GooglePlaySocialManager>.inst;
        #endif
        #if UNITY_IOS && !UNITY_EDITOR
        social = new GameCenterSocialManager();
        #endif
    }

    public void Authenticate(Action<bool, string> callback) {
        if (social == null) {
            InitSocial();
        }

        if (social != null) {
            social.Authenticate(callback);
        }
    }

    public void Logout() {
        if (social == null) {
            InitSocial();
        }

        if (social != null) {
            social.Logout();
        }
    }

    public void LoadFriends(Action<bool, List<string>> callback) {
        if (social == null) {
            InitSocial();
        }

        if (social != null) {
            social.LoadFriends(callback);
        }
    }

    public void ShowAchievement() {
        if (social == null) {
            InitSocial();
        }

        if (social != null) {
            social.ShowAchievement();
        }
    }

    public void ReportAchievement(string achievementId, float percent = 100) {
        if (social == null) {
            InitSocial();
        }

        if (social != null) {
            social.ReportAchievement(achievementId, percent);
        }
    }

    public string GetUserId() {
        if (social == null) {
            InitSocial();
        }
        return social.GetUserId();
    }

    public bool Authed() {
        if (social == null) {
            InitSocial();
        }
        return social.Authed();
    }
}
