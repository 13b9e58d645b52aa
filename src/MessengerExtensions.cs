/*
 * Non-generic static wrappers over the Messenger broadcast family. Each method name spells out its
 * argument types in order, and each forwards the event name and arguments unchanged to the
 * matching Messenger or Messenger<...>.Broadcast. A caller can therefore pick a broadcast
 * signature by method name alone, without writing the generic type list.
 */
using UnityEngine;

public class MessengerExtensions
{
    public static void Broadcast(string eventType)
    {
        Messenger.Broadcast(eventType);
    }

    public static void BroadcastBool(string eventType, bool arg1)
    {
        Messenger<bool>.Broadcast( eventType, arg1 );
    }

    /// <summary>
    /// The generic argument order is part of the call: this goes to Messenger&lt;bool, int&gt;,
    /// while BroadcastIntBool uses Messenger&lt;int, bool&gt;.
    /// </summary>
    public static void BroadcastBoolInt(string eventType, bool arg1, int arg2)
    {
        Messenger<bool, int>.Broadcast(eventType, arg1, arg2);
    }

    public static void BroadcastInt(string eventType, int arg1)
    {
        Messenger<int>.Broadcast(eventType, arg1);
    }

    public static void BroadcastIntInt(string eventType, int arg1, int arg2)
    {
        Messenger<int, int>.Broadcast(eventType, arg1, arg2);
    }


    /// <summary>
    /// Reverse order of BroadcastBoolInt; pick the one whose generic types match the listener
    /// registration.
    /// </summary>
    public static void BroadcastIntBool(string eventType, int arg1, bool arg2)
    {
        Messenger<int, bool>.Broadcast(eventType, arg1, arg2);
    }

    public static void BroadcastFloat(string eventType, float arg1)
    {
        Messenger<float>.Broadcast(eventType, arg1);
    }

    public static void BroadcastFloatFloat(string eventType, float arg1, float arg2)
    {
        Messenger<float, float>.Broadcast(eventType, arg1, arg2);
    }

    public static void BroadcastFloatBool(string eventType, float arg1, bool arg2)
    {
        Messenger<float, bool>.Broadcast(eventType, arg1, arg2);
    }

    public static void BroadcastStr(string eventType, string arg1)
    {
        Messenger<string>.Broadcast(eventType, arg1);
    }

    public static void BroadcastStrStr(string eventType, string arg1, string arg2)
    {
        Messenger<string, string>.Broadcast(eventType, arg1, arg2);
    }


    public static void BroadcastStrBool(string eventType, string arg1, bool arg2)
    {
        Messenger<string, bool>.Broadcast(eventType, arg1, arg2);
    }

    /// <summary>
    /// ShakeType is passed through as-is, with no conversion.
    /// </summary>
    public static void BroadcastShakeType(string eventType, ShakeType arg1)
    {
        Messenger<ShakeType>.Broadcast(eventType, arg1);
    }

    public static void BroadcastTransform(string eventType, Transform arg1)
    {
        Messenger<Transform>.Broadcast(eventType, arg1);
    }

    public static void BroadcastGameObject(string eventType, GameObject arg1)
    {
        Messenger<GameObject>.Broadcast(eventType, arg1);
    }

    /// <summary>
    /// Two-argument form pairing a GameObject with its PlayerType through Messenger&lt;GameObject,
    /// PlayerType&gt;.
    /// </summary>
    public static void BroadcastGameObjectPlayerType(string eventType, GameObject arg1, PlayerType arg2)
    {
        Messenger<GameObject, PlayerType>.Broadcast(eventType, arg1, arg2);
    }

    public static void BroadcastUnitManager(string eventType, UnitManager arg1)
    {
        Messenger<UnitManager>.Broadcast(eventType, arg1);
    }

    public static void BroadcastPlaneCategory(string eventType, PlaneCategory arg1)
    {
        Messenger<PlaneCategory>.Broadcast(eventType, arg1);
    }

    /// <summary>
    /// Forwards a PhotonPlayer reference through Messenger&lt;PhotonPlayer&gt;.
    /// </summary>
    public static void BroadcastPhotonPlayer(string eventType, PhotonPlayer arg1)
    {
        Messenger<PhotonPlayer>.Broadcast(eventType, arg1);
    }

    public static void BroadcastDisconnectCause(string eventType, DisconnectCause arg1)
    {
        Messenger<DisconnectCause>.Broadcast(eventType, arg1);
    }

    public static void BroadcastMissileInfo(string eventType, MissileInfo arg1)
    {
        Messenger<MissileInfo>.Broadcast(eventType, arg1);
    }

    /// <summary>
    /// The widest wrapper here, with four arguments in the order weapon type, bool, bool, int,
    /// through Messenger&lt;WeaponType, bool, bool, int&gt;.
    /// </summary>
    public static void BroadcastWeaponTypeBoolBoolInt(string eventType, WeaponType arg1, bool arg2, bool arg3, int arg4)
    {
        Messenger<WeaponType, bool, bool, int>.Broadcast(eventType, arg1, arg2, arg3, arg4);
    }
}
