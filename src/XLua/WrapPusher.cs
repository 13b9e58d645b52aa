/*
 * Adds typed push methods to XLua's ObjectTranslator, one for each enum or Unity struct passed to
 * Lua. RealStatePtr is an alias for IntPtr and carries the Lua state handle through to PushAny.
 * Because the class is declared partial, these methods join the translator's other members.
 */
using RealStatePtr = System.IntPtr;

namespace XLua
{
	public partial class ObjectTranslator
	{
		/// <summary>
		/// Each method only fixes the parameter type; PushAny does the actual push for every one of
		/// them.
		/// </summary>
		public void PushCostCategory(RealStatePtr L, CostCategory val) { PushAny(L, val); }
		public void PushCostType(RealStatePtr L, CostType val) { PushAny(L, val); }
		public void PushEquipmentType(RealStatePtr L, EquipmentType val) { PushAny(L, val); }
		public void PushGameModes(RealStatePtr L, GameModes val) { PushAny(L, val); }
		public void PushPlaneAttrType(RealStatePtr L, PlaneAttrType val) { PushAny(L, val); }
		public void PushPlaneCategory(RealStatePtr L, PlaneCategory val) { PushAny(L, val); }
		public void PushPlaneNature(RealStatePtr L, PlaneNature val) { PushAny(L, val); }
		public void PushPvpResult(RealStatePtr L, PvpResult val) { PushAny(L, val); }
		public void PushSupplyBoxType(RealStatePtr L, SupplyBoxType val) { PushAny(L, val); }
		public void PushSupportedLanguage(RealStatePtr L, SupportedLanguage val) { PushAny(L, val); }
		public void PushTeamChatModelTeamPvpChestState(RealStatePtr L, TeamChatModel.TeamPvpChestState val) { PushAny(L, val); }
		public void PushTerrainNames(RealStatePtr L, TerrainNames val) { PushAny(L, val); }
		public void PushTimeFormatterTimeUnitType(RealStatePtr L, TimeFormatter.TimeUnitType val) { PushAny(L, val); }
		/// <summary>
		/// Color, Vector2 and Vector3 are value types, and they take the same PushAny path as the
		/// enums.
		/// </summary>
		public void PushUnityEngineColor(RealStatePtr L, UnityEngine.Color val) { PushAny(L, val); }
		public void PushUnityEngineVector2(RealStatePtr L, UnityEngine.Vector2 val) { PushAny(L, val); }
		public void PushUnityEngineVector3(RealStatePtr L, UnityEngine.Vector3 val) { PushAny(L, val); }
	}
}
