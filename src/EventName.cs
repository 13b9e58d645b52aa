// Messenger 的事件名
public static class EventName
{
    /// <summary>
    /// Each value equals its constant's name, so raw strings broadcast elsewhere, such as
    /// "PlaneInitAfterPlaneDestroy" in GameObjectCreator, match these.
    /// </summary>
    public const string PlaneInitAfterPlaneDestroy = "PlaneInitAfterPlaneDestroy";
    public const string PlayerBeHitByCannon = "PlayerBeHitByCannon";
    public const string PlayerCannonHitTarget = "PlayerCannonHitTarget";
    public const string PreLoadLevel = "PreLoadLevel";
    public const string ShakeCameraBegin = "ShakeCameraBegin";
    public const string UserProfileUpdate = "UserProfileUpdate";
}
