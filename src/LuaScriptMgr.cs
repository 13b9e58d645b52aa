/*
 * Runs the main Lua script, then an optional hotfix script chosen by platform and version, in the
 * shared xLua environment. It keeps one LuaFuncMgr bound to the globals that the main script
 * defines. The main script runs before the delegates are bound, so its globals already exist at
 * lookup time.
 */
using System;
using MyDebug;
using UnityEngine;
using XLua;

public class LuaScriptMgr : DataMgrSingleton<LuaScriptMgr>
{
    private LuaFuncMgr funcMgr;
    public LuaFuncMgr FuncMgr
    {
        get { return funcMgr; }
    }
    
    protected override void LoadConfig()
    {
        LoadLuaScriptMain();
        LoadLuaHotfixScript_CurGameVersion();
    }

    private void LoadLuaScriptMain()
    {
        var env = XLuaEnvManager.LuaEnvInst;
        env.DoString(ConfigDataHelper.ReadBytes("luaScript_main"));
        
        // On a reload the same LuaFuncMgr is kept and rebound, so references obtained from FuncMgr
        // see the new Lua functions.
        if (funcMgr == null)
        {
            funcMgr = new LuaFuncMgr(env);
        }
        else
        {
            funcMgr.Refresh(env);
        }
    }

    private void LoadLuaHotfixScript_CurGameVersion()
    {
        PlatformConfig pcfg = GetPlatformConfig();
        string osName = pcfg.platform.ToString();
        // With a platform printing as Android and version 1.2.3, the name becomes
        // luaScript_hotfix_Android_1_2_3. A missing file is skipped without error.
        string osVersion = pcfg.version.Replace('.', '_');
        string filename = string.Format("luaScript_hotfix_{0}_{1}", osName, osVersion);
        if (!ConfigDataHelper.IsFileExist(filename))
            return;
        var env = XLuaEnvManager.LuaEnvInst;
        // This runs after FuncMgr has bound its delegates, so FuncMgr does not pick up any global
        // this script redefines until Refresh runs again.
        env.DoString(ConfigDataHelper.ReadBytes(filename));
    }

    public void DoString(string luaScript)
    {
        MyDebug.Debug.LogWarning("do lua script => " + luaScript);
        var env = XLuaEnvManager.LuaEnvInst;
        env.DoString(luaScript);
    }

    private PlatformConfig GetPlatformConfig()
    {
        // isEditorMode is a false local, so the config comes from GameConfigManager.
        bool isEditorMode = false;
        PlatformConfig pcfg = null;

        if (isEditorMode)
        {
            GameConfig cfg = Resources.Load("ScriptableObjects/GameConfig/GameConfig", typeof(GameConfig)) as GameConfig;
            pcfg = cfg.CurrentConfig;
        }
        else
        {
            pcfg = GameConfigManager.inst.Config.CurrentConfig;
        }
        return pcfg;
    }
}
