using System.IO;
using CYBEVIO;
using UnityEngine;

public class Debugger
{
    public static void ProcessDebug(string cmd)
    {
        cmd = cmd.Replace("Debug://", string.Empty).Trim();
        // Branches are tested top to bottom and the first match wins. Names are compared
        // case-sensitively, and only the prefix commands use StartsWith.
        if (cmd == "LocalUserProfile")
        {
            DebugLocalUserProfile();
        }
        else if (cmd == "Profile")
        {
            DebugProfile();
        }
        else if (cmd == "Server")
        {
            DebugServer();
        }
        else if (cmd == "FindAllMaterial")
        {
            FindAllMaterials();
        }
        else if (cmd == "UnloadUnusedAsset")
        {
            Resources.UnloadUnusedAssets();
        }
        else if (cmd == "ToggleLog")
        {
            MonoSingleton<LogManager>.inst.ToggleLog();
            // The popup shows the value after toggling, for example "LogOn : True".
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", "LogOn : " + MonoSingleton<LogManager>.inst.logOn,
                "sustain", 4.0f,
            }));
        }
        else if (cmd == "CleanData")
        {
            CleanData();
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", "CleanDataSuccess",
                "sustain", 4.0f,
            }));
        }
        else if (cmd == "NewUser")
        {
            NewUser();
        }
        else if (cmd == "Quit")
        {
            Application.Quit();
        }
        else if (cmd.StartsWith("Key="))
        {
            // "Key=Gold" looks up the key "Gold". Replace removes every "Key=" in the text, not
            // only the first.
            var key = cmd.Replace("Key=", string.Empty);
            ShowLocalProfile(key);
        }
        else if (cmd.StartsWith("Delete="))
        {
            var key = cmd.Replace("Delete=", string.Empty);
            DeleteLocalProfile(key);
        }
        else if (cmd == "DeleteAll")
        {
            PlayerPrefs.DeleteAll();
        }
        else if (cmd.StartsWith("SetKey"))
        {
            // The branch tests for "SetKey" but strips "SetKey:", so the expected form is
            // "SetKey:Name=Bob", which gives key "Name" and value "Bob". Text after a second '='
            // is ignored because only the first two pieces are used.
            var str = cmd.Replace("SetKey:", string.Empty);
            var kvp = str.Split('=');
            var key = kvp[0];
            var value = kvp[1];
            SetKey(key, value);
        }
        else if (cmd == "ShowResourcePool")
        {
            MonoSingleton<ResourcePool>.inst.DebugResourcePool();
        }
        else if (cmd == "ClearInbox")
        {
            Singleton<InboxManager>.inst.ClearLocalInbox();
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", "ClearInboxSuccess",
                "sustain", 4.0f,
            }));
        }
        else if (cmd.StartsWith("PreLoadTerrainCount="))
        {
            int count = 0;
            // TryParse writes 0 when the text is not a number, so "PreLoadTerrainCount=abc" passes
            // 0 to the terrain manager.
            int.TryParse(cmd.Replace("PreLoadTerrainCount=", string.Empty), out count);
            MonoSingleton<TerrainManager>.inst.SetPreLoadTerrainCount(count);
        }
        else if (cmd == "PingPhoton")
        {
            MyPingManager.startPing();
        }
        else if (cmd == "CurrentPhoton")
        {
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", PhotonDataMgr.inst.ServerAddress,
                "sustain", 4.0f,
            }));
        }
        else if (cmd == "CurrentChannel")
        {
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId(),
                "sustain", 4.0f,
            }));
        }
        else if (cmd.StartsWith("FPS"))
        {
            int fpsValue = 60;
            int.TryParse(cmd.Replace("FPS=", string.Empty), out fpsValue);
            // The value is only stored under "TargetFrameRate" and saved. Nothing in this branch
            // changes the running frame rate.
            PlayerPrefs.SetInt("TargetFrameRate", fpsValue);
            PlayerPrefs.Save();
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", "TargetFrameRate :" + fpsValue,
                "sustain", 4f,
            }));
        }
        else if (cmd.StartsWith("ChangeServer"))
        {
            var server = cmd.Replace("ChangeServer=", string.Empty);
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", server,
                "sustain", 4f,
            }));
            // "ChangeServer=host" stores "host" under "ServerAddress" after showing it. The
            // current connection is not touched here.
            PlayerPrefs.SetString("ServerAddress", server);
            PlayerPrefs.Save();
        }
        else if (cmd == "FinishPurchase")
        {
            Singleton<IAPManager>.inst.FinishPurchase();
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", "FinishPurchase",
                "sustain", 4f,
            }));
        }
    }

    public static void DebugLocalUserProfile()
    {
        // AndroidJavaClass only works in an Android player. The chain goes from UnityPlayer to the
        // current activity to the application context to find the package name.
        AndroidJavaClass unityClass;
        AndroidJavaObject unityActivity;
        unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject context = unityActivity.Call<AndroidJavaObject>("getApplicationContext");
        string packageName = context.Call<string>("getPackageName");
        // Both placeholders take the package name, once for the data directory and once for the
        // XML file name.
        var filePath = string.Format("/data/data/{0}/shared_prefs/{0}.xml", packageName);
        if (File.Exists(filePath))
        {
            var xmlText = File.ReadAllText(filePath);

            // Passing false for append overwrites PlayerPrefs.txt in persistentDataPath on each
            // call, so only the latest dump is kept.
            using (StreamWriter outputFile = new StreamWriter(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), false))
            {
                outputFile.Write(xmlText);
            }
        }
        else
        {
            Debug.Log(filePath + " not exit");
        }
    }

    static void TraversalDirectory(string dir)
    {
        string[] fileName = Directory.GetFileSystemEntries(dir); //一次性列出当前目录下所有（包括子目录和文件）文件名

        for (int i = 0; i < fileName.Length; i++)
        {
            if (Directory.Exists(fileName[i]))//判断是目录还是文件名，以便分别处理
            {
                TraversalDirectory(fileName[i]);//递归调用本身方法，以处理子目录及其下的所有文件
                continue;
            }
            // Only file paths are logged; directory entries themselves are never printed, only
            // descended into.
            Debug.Log(fileName[i]);
        }

    }

    public static void DebugProfile()
    {
    }

    public static void DebugServer()
    {
        MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
        {
            "text", MonoSingleton<GameConfigManager>.inst.Config.CurrentConfig.URL,
            "sustain", 4f,
        }));
    }

    public static void FindAllMaterials()
    {
        // FindObjectsOfTypeAll also returns loaded materials that no scene object uses, so the log
        // covers everything in memory.
        var materials = Resources.FindObjectsOfTypeAll(typeof(Material));
        foreach (Material m in materials)
        {
            Debug.Log(m);
        }
        materials = null;
    }

    public static void CleanData()
    {
        // GetFiles is not recursive: only files directly in persistentDataPath are deleted, and
        // subfolders and their contents stay. The app then quits.
        string[] cachedPic = Directory.GetFiles(Application.persistentDataPath);
        foreach (var item in cachedPic)
        {
            File.Delete(item);
        }

        Application.Quit();
    }

    public static void NewUser()
    {
        // The "N" format gives 32 hex digits with no hyphens, a new value on every call.
        CYBEVIO.Utils.SwitchAccount(System.Guid.NewGuid().ToString("N"));
    }

    public static void ShowLocalProfile(string key)
    {
        // HasKey is checked first so that a missing key produces its own popup instead of showing
        // the empty default.
        if (MonoSingleton<LocalUserProfileManager>.inst.HasKey(key))
        {
            Debug.Log(MonoSingleton<LocalUserProfileManager>.inst.GetString(key, string.Empty));
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", key + "=" + MonoSingleton<LocalUserProfileManager>.inst.GetString(key, string.Empty),
                "sustain", 4f,
            }));
        }
        else
        {
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", key + "not exit",
                "sustain", 4f,
            }));
        }
    }

    public static void DeleteLocalProfile(string key)
    {
        // The profile manager is checked before raw PlayerPrefs. If the key exists there,
        // PlayerPrefs is never examined, so one call clears at most one store.
        if (MonoSingleton<LocalUserProfileManager>.inst.HasKey(key))
        {
            MonoSingleton<LocalUserProfileManager>.inst.DeleteKey(key);
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", "Delete " + key,
                "sustain", 4f,
            }));
        }
        else if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.DeleteKey(key);
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", "Delete " + key,
                "sustain", 4f,
            }));
        }
        else
        {
            MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash(new object[]
            {
                "text", key + "not exit",
                "sustain", 4f,
            }));
        }
    }

    public static void SetKey(string key, string value)
    {
        // Save writes to disk right away instead of relying on a normal app exit.
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
        Debug.Log(string.Format("Set {0} as {1}", key, value));
    }
}
