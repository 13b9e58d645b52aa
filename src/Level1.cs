/*
 * This coroutine polls each frame until SDKInit.inited is set. It then keeps core singletons
 * across scenes, enables IAP and sends the login request. configLoaded is static, so entering this
 * scene again skips the config reload.
 */
using System.Collections;
using UnityEngine;

// 启动场景: SDK 初始化后建立 Lua 环境, 读取配置与 Lua 脚本(仅首次), 语言, 常驻的对象池, 然后登录; 服务器回应后导入档案并进入机库
public class Level1 : MonoBehaviour
{
    static bool configLoaded;

    IEnumerator Start()
    {
        while (!SDKInit.inited)
        {
            yield return null;
        }
        // Reading inst creates each singleton if it is absent, and DontDestroyOnLoad keeps it
        // alive through scene loads.
        DontDestroyOnLoad(XLuaEnvManager.Inst);
        if (!configLoaded)
        {
            ConfigDataHelper.ReloadAllConfig();
            configLoaded = true;
        }
        Singleton<IAPManager>.inst.IAPEnable = true;
        DontDestroyOnLoad(MonoBehaviourSingleton<LanguageManager>.inst);
        DontDestroyOnLoad(MonoSingleton<PoolManager>.inst);
        DontDestroyOnLoad(MonoSingleton<ResourcePool>.inst);
        MonoSingleton<Client>.inst.RequestWithoutMask("Login");
    }
}
