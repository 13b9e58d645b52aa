/*
 * Missile version of BaseWeanponRecordMgr. InitData makes FreeMissile both the active and the free
 * weapon under the local key "Missile", and the overrides broadcast missile messages after a
 * switch or an amount change.
 */
using UnityEngine;
using MiniJSON;

public class MissileRecordMgr : BaseWeanponRecordMgr<MissileRecordMgr>
{
    protected override void InitData()
    {
        weaponType = WeaponType.Missile;
        activeWeapon = DataMgrSingleton<WeaponPropertyMgr>.Inst.FreeMissile;
        freeWeapon = DataMgrSingleton<WeaponPropertyMgr>.Inst.FreeMissile;
        localProfileKey = "Missile";
    }

    protected override void BroadcastMsgAfterSwitch (string weaponName)
    {
        Messenger.Broadcast("SwitchActiveWeapon");
        Messenger<string>.Broadcast("SwitchMissileInMenu", weaponName);
    }

    protected override void BroadcastMsgAfterAmountUpdate ()
    {
        Messenger.Broadcast("MissileLeftAmountUpdate");
    }
}
