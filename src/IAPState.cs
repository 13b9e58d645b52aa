/// <summary>
/// Availability of in-app purchases: disabled, not supported, not initialized or normal, numbered 0
/// to 3.
/// </summary>
public enum IAPState
{
	Disabled,
	NotSupported,
	UnInit,
	Normal
}
