/// <summary>
/// Tutorial steps, from changing the name through learning to fight and renaming.
/// </summary>
public enum TutorialStage
{
	ChangeName,
	EnterBattlefield,
	BuyPlane,
	BuyMissile,
	BuyEngine,
	LearnFight,
	Rename
}
