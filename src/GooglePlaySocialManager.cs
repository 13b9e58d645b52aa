/*
 * Implements ISocial on top of the Prime31 Google Play Games plugin as a singleton kept across
 * scene loads. Awake subscribes to GPGManager's authentication events. Authenticate either answers
 * at once when already signed in, or stores the callback and starts sign-in. The event handlers
 * then invoke that stored callback and clear it. User ids given out are MD5 digests of the Play
 * Games player id. Release unsubscribes the handlers and drops any pending callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GooglePlaySocialManager : MonoSingleton<GooglePlaySocialManager>, ISocial
{
	/// <summary>
	/// Holds one pending sign-in callback, so a second Authenticate before the first finishes
	/// replaces the first.
	/// </summary>
	private Action<bool, string> signCallback;
    public bool editorAuthed;
    public string editorSocialId = "YOUR_EDITOR_SOCIAL_ID";

    void Awake()
    {
        Prime31.GPGManager.authenticationSucceededEvent += SignInSucceededEvent;
        Prime31.GPGManager.authenticationFailedEvent += SignInFailedEvent;
        DontDestroyOnLoad(gameObject);
        // Overwrites the inspector default with the device id once the object wakes.
        editorSocialId = Identifys.DeviceId;
    }

    public void Authenticate(Action<bool, string> callback)
    {
        Prime31.PlayGameServices.setWelcomeBackToastSettings(Prime31.GPGToastPlacement.Top, 0);
        if (Authed())
        {
            callback(true, GetUserId());
        }
        else
        {
            // Consumed exactly once, by SignInSucceededEvent or SignInFailedEvent, which both null
            // it afterwards.
            signCallback = callback;
            Prime31.PlayGameServices.authenticate();
        }
    }

    public bool Authed()
    {
        return Prime31.PlayGameServices.isSignedIn();
    }

    public void Logout()
    {
        Prime31.PlayGameServices.signOut();
    }

    public string GetUserId()
    {
        if (Authed())
        {
            string playerId = Prime31.PlayGameServices.getLocalPlayerInfo().playerId;
            Debug.Log("Google Account : " + playerId);
            // Returns the hashed id rather than the raw player id; when signed out the result is
            // an empty string.
            return EncryptionUtils.Md5Sum(playerId);
        }
        else
            return string.Empty;
    }

    public void ShowAchievement()
    {
        Prime31.PlayGameServices.setAchievementToastSettings(Prime31.GPGToastPlacement.Top, 0);
		Prime31.PlayGameServices.showAchievements();
    }

    public void ReportAchievement(string achievementId, float percent = 100)
    {
		if (Prime31.PlayGameServices.isSignedIn()) {
			Prime31.PlayGameServices.unlockAchievement(achievementId, true);
		}
    }

    public void LoadFriends(Action<bool, List<string>> callback)
    {
    }

    public void ShowLeaderboards()
    {
        if (Authed())
        {
            Prime31.PlayGameServices.showLeaderboards();
        }
        else
        {
            // Sign-in started here stores no callback, so only a callback still pending from an
            // earlier Authenticate hears the result.
            Prime31.PlayGameServices.authenticate();
        }
    }

    private void SignInSucceededEvent(string playerId)
    {
        MyDebug.Debug.Log("SignInSucceededEvent");
        if (signCallback != null)
        {
            // Reads the id through GetUserId, so the callback receives the hashed id, not the
            // playerId argument.
            signCallback(true, GetUserId());
            signCallback = null;
        }
    }

    private void SignInFailedEvent(string error)
    {
        MyDebug.Debug.Log("SignInFailedEvent : " + error);
        if (signCallback != null)
        {
            signCallback(false, string.Empty);
            signCallback = null;
        }
    }

    public override void Release()
    {
        Prime31.GPGManager.authenticationSucceededEvent -= SignInSucceededEvent;
        Prime31.GPGManager.authenticationFailedEvent -= SignInFailedEvent;
        signCallback = null;
    }
}
