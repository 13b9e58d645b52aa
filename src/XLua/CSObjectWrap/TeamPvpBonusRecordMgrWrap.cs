/*
 * Exposes TeamPvpBonusRecordMgr to Lua through xLua. __Register fills an instance table with
 * fifteen methods and one read-only getter, then a class table with a constructor and three tag
 * values. Each method wrapper finds the ObjectTranslator for the Lua state, takes the receiver
 * from stack slot 1 and any argument from slot 2, calls the C# member of the same name, and pushes
 * zero or one result. Every wrapper catches C# exceptions and re-raises them as Lua errors that
 * carry the exception text, so a failing call surfaces in Lua instead of escaping into native
 * code.
 */
using XLua;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class TeamPvpBonusRecordMgrWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(TeamPvpBonusRecordMgr);
            // The trailing counts are 0 metamethods, 15 methods, 1 getter and 0 setters; they size
            // the tables, so keep them in step with the registrations below when members are added
            // or removed.
            Utils.BeginObjectRegister(type, L, translator, 0, 15, 1, 0);

            // Each Lua name is the C# method name, so Lua calls these with colon syntax, for
            // example obj:GetBonus(), which places obj in slot 1.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadPvpBonusFieldInTeamTable", _m_LoadPvpBonusFieldInTeamTable);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadTeamEtcFieldInUserprofileTable", _m_LoadTeamEtcFieldInUserprofileTable);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetJoinTeamTime", _m_GetJoinTeamTime);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetBonus", _m_GetBonus);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsPlayerCanParticipate", _m_IsPlayerCanParticipate);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsMemberCanParticipateById", _m_IsMemberCanParticipateById);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsMemberCanParticipate", _m_IsMemberCanParticipate);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HasTeamPvpBonus", _m_HasTeamPvpBonus);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsReceived", _m_IsReceived);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsPlayerCanReceive", _m_IsPlayerCanReceive);
            // The Lua key keeps the exact C# spelling "RecieveBonus", and Lua scripts must use
            // that same spelling to reach it.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RecieveBonus", _m_RecieveBonus);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetValidTotalKills", _m_GetValidTotalKills);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetTeamMemberKills", _m_GetTeamMemberKills);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetKillsThisDay", _m_GetKillsThisDay);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddKillsThisDay", _m_AddKillsThisDay);

            // Only a getter is registered and no setter, so TeamDateFlag is read-only from Lua.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TeamDateFlag", _g_get_TeamDateFlag);

            // All null arguments mean no custom metamethods or fallback index and newindex
            // handlers are installed for instances.
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // __CreateInstance becomes the handler for calling the class table, so
            // TeamPvpBonusRecordMgr() in Lua builds a new instance.
            Utils.BeginClassRegister(type, L, __CreateInstance, 4, 0, 0);
            // The tag values are stored under their C# names in the class table, read from Lua as
            // TeamPvpBonusRecordMgr.TEAM_PVP_BONUS_TAG_INIT and so on.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "TEAM_PVP_BONUS_TAG_INIT", TeamPvpBonusRecordMgr.TEAM_PVP_BONUS_TAG_INIT);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "TEAM_PVP_BONUS_TAG_OPENING", TeamPvpBonusRecordMgr.TEAM_PVP_BONUS_TAG_OPENING);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "TEAM_PVP_BONUS_TAG_CLOSING", TeamPvpBonusRecordMgr.TEAM_PVP_BONUS_TAG_CLOSING);

            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A top of exactly 1 means only the class table itself was passed, a call with no
                // arguments. Calling it with one argument gives a top of 2, skips this branch and
                // ends in the invalid-arguments error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    TeamPvpBonusRecordMgr result = new TeamPvpBonusRecordMgr();
                    // The new object is pushed back so the Lua call returns it as its single
                    // result.
                    translator.Push(L, result);
                    return 1;
                }
            }
            catch (System.Exception e)
            {
                // luaL_error raises a Lua error and does not return normally; the return is there
                // only to satisfy the int signature.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to TeamPvpBonusRecordMgr constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_LoadPvpBonusFieldInTeamTable(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 must hold this type's object; if it holds something else the cast throws
                // and the catch turns that into a Lua error.
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                // lua_tostring takes slot 2 as text, so a Lua number is accepted as well as a
                // string.
                string teamPvpBonus = LuaAPI.lua_tostring(L, 2);
                self.LoadPvpBonusFieldInTeamTable(teamPvpBonus);
                // Returning 0 tells Lua the call has no results.
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_LoadTeamEtcFieldInUserprofileTable(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                string teamEtcData = LuaAPI.lua_tostring(L, 2);
                self.LoadTeamEtcFieldInUserprofileTable(teamEtcData);
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetJoinTeamTime(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                // The double is pushed as a plain Lua number.
                double result = self.GetJoinTeamTime();
                LuaAPI.lua_pushnumber(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetBonus(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                // The list object is handed to the translator as it is; its entries are not walked
                // here.
                List<Cost> result = self.GetBonus();
                translator.Push(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_IsPlayerCanParticipate(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                bool result = self.IsPlayerCanParticipate();
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_IsMemberCanParticipateById(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                // The player id is read from slot 2 as an integer and no check on its presence or
                // type is done in this wrapper.
                int playerId = LuaAPI.xlua_tointeger(L, 2);
                bool result = self.IsMemberCanParticipateById(playerId);
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_IsMemberCanParticipate(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                // Passing typeof(TeamMember) lets the translator convert whatever Lua value sits
                // in slot 2 into the parameter type.
                TeamMember member = (TeamMember)translator.GetObject(L, 2, typeof(TeamMember));
                bool result = self.IsMemberCanParticipate(member);
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_HasTeamPvpBonus(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                bool result = self.HasTeamPvpBonus();
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_IsReceived(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                // As with the other checks here, the bool becomes a Lua boolean, so Lua tests it
                // directly with if.
                bool result = self.IsReceived();
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_IsPlayerCanReceive(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                bool result = self.IsPlayerCanReceive();
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_RecieveBonus(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                // Any state change happens inside the C# call; nothing is returned to Lua.
                self.RecieveBonus();
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetValidTotalKills(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                int result = self.GetValidTotalKills();
                // The int result is pushed through xlua_pushinteger so Lua receives an integer
                // value.
                LuaAPI.xlua_pushinteger(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetTeamMemberKills(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                // Same slot-2 integer read as in IsMemberCanParticipateById; the id goes straight
                // to GetTeamMemberKills.
                int playerId = LuaAPI.xlua_tointeger(L, 2);
                int result = self.GetTeamMemberKills(playerId);
                LuaAPI.xlua_pushinteger(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetKillsThisDay(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                int result = self.GetKillsThisDay();
                LuaAPI.xlua_pushinteger(L, result);
                return 1;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_AddKillsThisDay(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                // The amount to add comes from slot 2; no range or sign check is made in this
                // wrapper.
                int addKills = LuaAPI.xlua_tointeger(L, 2);
                self.AddKillsThisDay(addKills);
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_TeamDateFlag(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                TeamPvpBonusRecordMgr self = (TeamPvpBonusRecordMgr)translator.FastGetCSObj(L, 1);
                // The property is read on each access, so Lua always sees the current C# value
                // rather than one captured at registration.
                LuaAPI.lua_pushstring(L, self.TeamDateFlag);
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // This return sits outside the try and is reached only when the push succeeded, giving
            // Lua one result.
            return 1;
        }
    }
}
