/// <summary>
/// Nine subtask ids, A1 to C3, valued 0 to 8 in declared order.
/// </summary>
public enum NavalBattleSubtaskType
{
	A1,
	A2,
	A3,
	B1,
	B2,
	B3,
	C1,
	C2,
	C3
}
