/*
 * Binds named global Lua functions to typed C# delegates and exposes each one through a plain C#
 * method, so game code can call battle steps and gameplay formulas that live in Lua. The
 * constructor and Refresh look up the globals in the given LuaEnv and cache the delegates in
 * fields. Each public method forwards its arguments unchanged and returns the Lua result where
 * there is one. Refresh must run again after Lua redefines those globals, because a cached
 * delegate stays bound to the function it was created from.
 */
using System;
using UnityEngine;
using XLua;

public class LuaFuncMgr
{

    /// <summary>
    /// CSharpCallLua marks each delegate type for xLua's bridge. The bridge converts the C#
    /// arguments to Lua values and the Lua return value back to the declared C# type.
    /// </summary>
    [CSharpCallLua]
    public delegate int Delegate_CalcMedal(PlaneCategory curPlaneCat, PvpResult pvpResult, float myTeamMedal,
        float opponentMedal);

    [CSharpCallLua]
    public delegate void Delegate_CannonApplyDamage(BulletMove bulletMove, UnitManager targetUnitManger);

    [CSharpCallLua]
    public delegate bool Delegate_EnterBattlefield();

    [CSharpCallLua]
    public delegate int Delegate_GetEnterAnimIdx(GameModes gameMode, int totalAnimCnt);

    [CSharpCallLua]
    public delegate string Delegate_GetPhotonIdentity();

    [CSharpCallLua]
    public delegate TerrainNames Delegate_GetPvpTerrain();

    [CSharpCallLua]
    public delegate void Delegate_LuaTest();

    [CSharpCallLua]
    public delegate void Delegate_MissileApplyDamage(MissileBase missileBase, Transform hitUnitTrans,
        UnitManager hitUnitManager);

    [CSharpCallLua]
    public delegate void Delegate_RefreshFlyParamWithFormula(PlayerControl5 playcontrol, FlyControl flyControl,
        float agility);

    [CSharpCallLua]
    public delegate void Delegate_RequestFightResult(string json);

    [CSharpCallLua]
    public delegate bool Delegate_StartBattle();

    [CSharpCallLua]
    public delegate void Delegate_UnitActionBaseApplyDamage(UnitActionBase unitActionBase, string attackerName,
        float damage, DamageSource damageSource, bool notifyRemote);

    /// <summary>
    /// Each field stays null until Refresh finds a Lua global of the matching name.
    /// </summary>
    private LuaFuncMgr.Delegate_GetPhotonIdentity luaFunc_GetPhotonIdentity;
    private LuaFuncMgr.Delegate_GetEnterAnimIdx luaFunc_GetEnterAnimIdx;
    private LuaFuncMgr.Delegate_GetPvpTerrain luaFunc_GetPvpTerrain;
    private LuaFuncMgr.Delegate_RefreshFlyParamWithFormula luaFunc_RefreshFlyParamWithFormula;
    private LuaFuncMgr.Delegate_EnterBattlefield luaFunc_EnterBattlefield;
    private LuaFuncMgr.Delegate_StartBattle luaFunc_StartBattle;
    private LuaFuncMgr.Delegate_RequestFightResult luaFunc_RequestFightResult;
    private LuaFuncMgr.Delegate_CalcMedal luaFunc_CalcMedal;

    private LuaFuncMgr.Delegate_LuaTest luaFun_LuaTest;

    private LuaFuncMgr.Delegate_MissileApplyDamage lf_MissileApplyDamage;

    private LuaFuncMgr.Delegate_CannonApplyDamage lf_CannonApplyDamage;

    private LuaFuncMgr.Delegate_UnitActionBaseApplyDamage lf_UnitActionBaseApplyDamage;



    public LuaFuncMgr(LuaEnv env)
    {
        Refresh(env);
    }

    /// <summary>
    /// Each Get looks up a global by its exact name. If that global is nil, the field is set to
    /// null, and the matching wrapper below then throws NullReferenceException when it is called.
    /// </summary>
    public void Refresh(LuaEnv env)
    {
        luaFun_LuaTest = env.Global.Get<LuaFuncMgr.Delegate_LuaTest>("LuaTest");
        luaFunc_GetEnterAnimIdx = env.Global.Get<LuaFuncMgr.Delegate_GetEnterAnimIdx>("GetEnterAnimIdx");
        luaFunc_GetPvpTerrain = env.Global.Get<LuaFuncMgr.Delegate_GetPvpTerrain>("GetPvpTerrain");
        luaFunc_RefreshFlyParamWithFormula = env.Global.Get<LuaFuncMgr.Delegate_RefreshFlyParamWithFormula>("RefreshFlyParamWithFormula");
        luaFunc_EnterBattlefield = env.Global.Get<LuaFuncMgr.Delegate_EnterBattlefield>("EnterBattlefield");
        luaFunc_StartBattle = env.Global.Get<LuaFuncMgr.Delegate_StartBattle>("StartBattle");
        luaFunc_RequestFightResult = env.Global.Get<LuaFuncMgr.Delegate_RequestFightResult>("RequestFightResult");
        luaFunc_CalcMedal = env.Global.Get<LuaFuncMgr.Delegate_CalcMedal>("CalcMedal");

        lf_MissileApplyDamage = env.Global.Get<Delegate_MissileApplyDamage>("MissileApplyDamage");
        lf_CannonApplyDamage = env.Global.Get<Delegate_CannonApplyDamage>("CannonApplyDamage");
        lf_UnitActionBaseApplyDamage = env.Global.Get<Delegate_UnitActionBaseApplyDamage>("UnitActionBaseApplyDamage");
        luaFunc_GetPhotonIdentity= env.Global.Get<Delegate_GetPhotonIdentity>("GetPhotonIdentity");
    }

    /// <summary>
    /// The wrappers invoke the delegate directly, so an error raised inside the Lua function
    /// reaches the caller as an exception thrown by xLua.
    /// </summary>
    public void UnitActionBaseApplyDamage(UnitActionBase unitActionBase, string attackerName, float damage, DamageSource damageSource, bool notifyRemote)
    {
        lf_UnitActionBaseApplyDamage(unitActionBase, attackerName, damage, damageSource, notifyRemote);
    }

    public void MissileApplyDamage(MissileBase missileBase, Transform hitUnitTrans, UnitManager hitUnitManager)
    {
        lf_MissileApplyDamage(missileBase, hitUnitTrans, hitUnitManager);
    }

    public void CannonApplyDamage(BulletMove bulletMove, UnitManager targetUnitManger)
    {
        lf_CannonApplyDamage(bulletMove, targetUnitManger);
    }

    /// <summary>
    /// The game mode reaches Lua as its enum value, and the Lua number result is converted back to
    /// int.
    /// </summary>
    public int GetEnterAnimIdx(GameModes gameMode, int totalAnimCnt)
    {
        return luaFunc_GetEnterAnimIdx(gameMode, totalAnimCnt);
    }

    public TerrainNames GetPvpTerrain()
    {
        // The Lua result is converted to the TerrainNames enum.
        return luaFunc_GetPvpTerrain.Invoke();
    }

    public void RefreshFlyParamWithFormula(PlayerControl5 playcontrol, FlyControl flyControl, float agility)
    {
        luaFunc_RefreshFlyParamWithFormula.Invoke(playcontrol, flyControl, agility);
    }

    public bool EnterBattlefield()
    {
        return luaFunc_EnterBattlefield.Invoke();
    }

    public bool StartBattle()
    {
        return luaFunc_StartBattle();
    }

    public void RequestFightResult(String requestJson)
    {
        luaFunc_RequestFightResult(requestJson);
    }

    /// <summary>
    /// Both teams' medal values go to Lua as floats, and the result comes back as an int.
    /// </summary>
    public int CalcMedal(PlaneCategory curPlaneCat, PvpResult pvpResult, float myTeamMedal, float opponentMedal)
    {
        return luaFunc_CalcMedal.Invoke(curPlaneCat, pvpResult, myTeamMedal, opponentMedal);
    }

    public void LuaTest()
    {
        luaFun_LuaTest();
    }

    public string GetPhotonIdentity()
    {
        return luaFunc_GetPhotonIdentity();
    }
}
