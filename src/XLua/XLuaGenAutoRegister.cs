/*
 * Registers, for each game type in the list, its generated wrap's __Register method with the
 * ObjectTranslator through DelayWrapLoader, which in xLua holds the loader until Lua first reaches
 * that type. InitGenWraps is a partial method of ObjectTranslator, and this body supplies its
 * list; each call pairs one type with its own wrap class.
 */
using XLua.CSObjectWrap;

namespace XLua
{
	public partial class ObjectTranslator
	{
		partial void InitGenWraps()
		{
			DelayWrapLoader(typeof(CostCategory), CostCategoryWrap.__Register);
			DelayWrapLoader(typeof(CostType), CostTypeWrap.__Register);
			DelayWrapLoader(typeof(EquipmentType), EquipmentTypeWrap.__Register);
			DelayWrapLoader(typeof(GameModes), GameModesWrap.__Register);
			DelayWrapLoader(typeof(PageController), PageControllerWrap.__Register);
			DelayWrapLoader(typeof(PlaneAttrMgr), PlaneAttrMgrWrap.__Register);
			DelayWrapLoader(typeof(PlaneAttrType), PlaneAttrTypeWrap.__Register);
			DelayWrapLoader(typeof(PlaneCategory), PlaneCategoryWrap.__Register);
			DelayWrapLoader(typeof(PlaneNature), PlaneNatureWrap.__Register);
			DelayWrapLoader(typeof(PvpResult), PvpResultWrap.__Register);
			DelayWrapLoader(typeof(SupportedLanguage), SupportedLanguageWrap.__Register);
			// The wrap of a nested type is named by joining the outer and inner type names.
			DelayWrapLoader(typeof(TeamChatModel.TeamPvpChestState), TeamChatModelTeamPvpChestStateWrap.__Register);
			DelayWrapLoader(typeof(TeamPvpBonusRecordMgr), TeamPvpBonusRecordMgrWrap.__Register);
			DelayWrapLoader(typeof(TerrainNames), TerrainNamesWrap.__Register);
			DelayWrapLoader(typeof(TimeEx), TimeExWrap.__Register);
			DelayWrapLoader(typeof(CYBEVIO.Utils), VLUtilsWrap.__Register);
		}
	}
}
