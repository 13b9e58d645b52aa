/// <summary>
/// Cannon setup for the weapon record manager: InitData sets the cannon type, makes the configured
/// free cannon both the starting active weapon and the free weapon, uses the "Cannon" profile key,
/// and names the broadcasts.
/// </summary>
public class CannonRecordMgr : BaseWeanponRecordMgr<CannonRecordMgr>
{
    protected override void InitData()
    {
        weaponType = WeaponType.Cannon;
        activeWeapon = DataMgrSingleton<WeaponPropertyMgr>.Inst.FreeCannon;
        freeWeapon = DataMgrSingleton<WeaponPropertyMgr>.Inst.FreeCannon;
        localProfileKey = "Cannon";
    }
    
    protected override void BroadcastMsgAfterSwitch(string weaponName)
    {
        Messenger.Broadcast("SwitchActiveWeapon");
    }

    protected override void BroadcastMsgAfterAmountUpdate()
    {
        Messenger.Broadcast("CannonLeftAmountUpdate");
    }
}
