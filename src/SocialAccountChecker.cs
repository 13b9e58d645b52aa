/*
 * On Android, iOS and androidRollout, and outside the tutorial, checks that the signed-in social
 * account matches the one stored in UserProfile. If signed in with a different hashed id, it sends
 * a CheckAccount request with that id. If not signed in, it authenticates and, on success, runs
 * the check again.
 */
using UnityEngine;
using XLua;

public class SocialAccountChecker : MonoSingleton<SocialAccountChecker> {

    /// <summary>
    /// Static, so the check runs only for the first Start that reaches it; a return during the
    /// tutorial leaves the flag false, so a later Start can still check.
    /// </summary>
    private static bool isChecked = false;

    void Start() {
        
        if ((MonoSingleton<GameConfigManager>.inst.Config.currentPlatform == Platform.Android ||
            MonoSingleton<GameConfigManager>.inst.Config.currentPlatform == Platform.Ios ||
            MonoSingleton<GameConfigManager>.inst.Config.currentPlatform == Platform.androidRollout)) {
            if (TutorialMgr.Inst.IsWork)
                return;
            
            if (isChecked)
                return;
            Check ();
            isChecked = true;
        }   
    }

    [ContextMenu("Check")]
    public void Check() {
        MyDebug.Debug.Log("CheckAccount");
        MyDebug.Debug.Log("SocialManager Authed : " + Singleton<SocialManager>.inst.Authed());
        if (Singleton<SocialManager>.inst.Authed()) {
            // 判断与数据库的是否一致
            // 不一致 提示用户是否切换账户
            if (Singleton<SocialManager>.inst.GetUserId() != UserProfile.inst.SocialUserId) {
                // 请求验证服务器是否存在该账号
                // 不存在 提示用户是否绑定账号
                // 存在 提示用户是否切换账号
                MonoSingleton<Client>.inst.Request("CheckAccount", Singleton<SocialManager>.inst.GetUserId());
            }
        } else {
            Singleton<SocialManager>.inst.Authenticate((success, result) => {
                if (success) {
                    // Only a successful sign-in retries; a failed one ends the check silently.
                    Check();
                }
            });
        }
    }

    public override void Release() {

    }
}
