/// <summary>
/// Enum of guide steps, with None as the default value 0 and the others numbered 1 to 11 in
/// declared order.
/// </summary>
public enum HangarGuideState
{
	None,
	EF5_Han_Init,
	EF5_Han_Welcome,
	EF5_Han_SetName,
	EF5_Han_GiveSomeGift,
	EF5_A01_WaitEnterMap,
	EF5_A02_WaitTapBuilding,
	EF5_A03_WaitTapAttack,
	Sa00_InitGuideStage1,
	Sb01_InitGuideStage2,
	Sb02_WaitChangeName,
	Sc01_InitGuideStage3
}
