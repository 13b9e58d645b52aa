/// <summary>
/// Drama animation events, listed in fade-in, message, fade-out order.
/// </summary>
public enum DramaAnimEvtType
{
	StartFadein,
	FinishFadein,
	StartDisplayMsg,
	StartFadeout,
	FinishFadeout
}
