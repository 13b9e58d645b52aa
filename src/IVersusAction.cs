/// <summary>
/// Versus actions that each return a bool: pressing back, being kicked out, and losing the Photon
/// connection.
/// </summary>
public interface IVersusAction
{
	bool ClickBack();

	bool BeKickOut();

	bool DisconnetFromPhoton();
}
