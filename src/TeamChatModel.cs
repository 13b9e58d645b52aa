/*
 * Backs the team chat panel: sends team messages, starts and cancels friendly battles, opens the
 * team page, and shows the team PvP chest bonus and its intro dialog. Each private field is paired
 * with an EZData property for UI binding and a plain getter and setter over the same value. The
 * chest actions read the bonus record manager and the bonus data manager and hand the results to
 * TeamPvpBonusPage as page data.
 */
using System.Collections.Generic;

public class TeamChatModel : ChatModel {
    /// <summary>
    /// Apart from WaitingForLabel, none of these values is set within this class; they are held
    /// here for binding.
    /// </summary>
    private readonly EZData.Property<bool> _privateCancelEnableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateRoomMemberCountProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateInBattleRoomProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateWaitingForLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTeamAvatarProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privateChestStateProperty = new EZData.Property<int>();
    private readonly EZData.Property<float> _privateBonusProgressProperty = new EZData.Property<float>();
    private readonly EZData.Property<string> _privateBonusProgressStatusProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateBonusStageProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateChestActivityTimeLeftProperty = new EZData.Property<string>();
    private readonly EZData.Property<UnityEngine.Vector3> _privateChestIntroDialogPosProperty = new EZData.Property<UnityEngine.Vector3>();
    /// <summary>
    /// Named chest states with explicit values 0 to 4, so they can be compared with the int held in
    /// ChestState.
    /// </summary>
    public enum TeamPvpChestState {
        None = 0,
        Open_CannotPaticipate = 1,
        Open_CanPaticipate = 2,
        WaitForRecieve = 3,
        WaitForNextOpen = 4,
    }
    public override void SendMsg() {
        // Messages go to the team's conversation id only while in a team; the input is cleared
        // either way, so text typed outside a team is dropped.
        if (MonoSingleton<TeamManager>.inst.IsInTeam)
            MonoSingleton<AVChatManager>.inst.SendTeamMessage(MonoSingleton<TeamManager>.inst.TeamConvId, CheckContent(InputMsg));
        InputMsg = string.Empty;
    }
    public void ClickFriendlyBattle() {
        // Battle creation is gated on the chat manager's flag; the waiting label is set from the
        // localized WaitingForTeamMember text right after the request.
        if (MonoSingleton<AVChatManager>.inst.ChatEnable) {
            MonoSingleton<TeamManager>.inst.CreateBattle();
            WaitingForLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WaitingForTeamMember");
        }
    }
    public void ClickTeamButtton() {
        // Capacity 2 matches the two entries added: the Team sub-page name and the current team
        // object.
        PageData data = new PageData(2);
        data.Add("SubPage", "Team");
        data.Add("Team", MonoSingleton<TeamManager>.inst.myTeam);
        MonoSingleton<PageController>.inst.ShowPopPage("TeamPage", data);
    }
    public void CancelBattle() {
        // A cancel click is ignored unless CancelEnable is true.
        if (CancelEnable)
            MonoSingleton<TeamManager>.inst.CancelTeamBattle();
    }
    public EZData.Property<bool> CancelEnableProperty {
        get {
            return _privateCancelEnableProperty;
        }
    }
    public bool CancelEnable {
        get {
            return CancelEnableProperty.GetValue();
        }
        set {
            CancelEnableProperty.SetValue(value);
        }
    }
    public EZData.Property<string> RoomMemberCountProperty {
        get {
            return _privateRoomMemberCountProperty;
        }
    }
    /// <summary>
    /// Member count is held as display text, not a number.
    /// </summary>
    public string RoomMemberCount {
        get {
            return RoomMemberCountProperty.GetValue();
        }
        set {
            RoomMemberCountProperty.SetValue(value);
        }
    }
    public EZData.Property<bool> InBattleRoomProperty {
        get {
            return _privateInBattleRoomProperty;
        }
    }
    public bool InBattleRoom {
        get {
            return InBattleRoomProperty.GetValue();
        }
        set {
            InBattleRoomProperty.SetValue(value);
        }
    }
    public EZData.Property<string> WaitingForLabelProperty {
        get {
            return _privateWaitingForLabelProperty;
        }
    }
    public string WaitingForLabel {
        get {
            return WaitingForLabelProperty.GetValue();
        }
        set {
            WaitingForLabelProperty.SetValue(value);
        }
    }
    public EZData.Property<string> TeamAvatarProperty {
        get {
            return _privateTeamAvatarProperty;
        }
    }
    public string TeamAvatar {
        get {
            return TeamAvatarProperty.GetValue();
        }
        set {
            TeamAvatarProperty.SetValue(value);
        }
    }
    public EZData.Property<int> ChestStateProperty {
        get {
            return _privateChestStateProperty;
        }
    }
    public int ChestState {
        get {
            return ChestStateProperty.GetValue();
        }
        set {
            ChestStateProperty.SetValue(value);
        }
    }
    public EZData.Property<float> BonusProgressProperty {
        get {
            return _privateBonusProgressProperty;
        }
    }
    public float BonusProgress {
        get {
            return BonusProgressProperty.GetValue();
        }
        set {
            BonusProgressProperty.SetValue(value);
        }
    }
    public EZData.Property<string> BonusProgressStatusProperty {
        get {
            return _privateBonusProgressStatusProperty;
        }
    }
    public string BonusProgressStatus {
        get {
            return BonusProgressStatusProperty.GetValue();
        }
        set {
            BonusProgressStatusProperty.SetValue(value);
        }
    }
    public EZData.Property<string> BonusStageProperty {
        get {
            return _privateBonusStageProperty;
        }
    }
    public string BonusStage {
        get {
            return BonusStageProperty.GetValue();
        }
        set {
            BonusStageProperty.SetValue(value);
        }
    }
    public EZData.Property<string> ChestActivityTimeLeftProperty {
        get {
            return _privateChestActivityTimeLeftProperty;
        }
    }
    public string ChestActivityTimeLeft {
        get {
            return ChestActivityTimeLeftProperty.GetValue();
        }
        set {
            ChestActivityTimeLeftProperty.SetValue(value);
        }
    }
    public EZData.Property<UnityEngine.Vector3> ChestIntroDialogPosProperty {
        get {
            return _privateChestIntroDialogPosProperty;
        }
    }
    public UnityEngine.Vector3 ChestIntroDialogPos {
        get {
            return ChestIntroDialogPosProperty.GetValue();
        }
        set {
            ChestIntroDialogPosProperty.SetValue(value);
        }
    }
    public void ClickOpenChest() {
        // Nothing opens unless the record manager says the player can receive a bonus.
        if (Singleton<TeamPvpBonusRecordMgr>.inst.IsPlayerCanReceive()) {
            List<Cost> bonusList = Singleton<TeamPvpBonusRecordMgr>.inst.GetBonus();
            int killsCount = Singleton<TeamPvpBonusRecordMgr>.inst.GetValidTotalKills();
            // The level comes from the valid total kill count, so the page gets both the reward
            // list and the tier those kills reach.
            int bonusLevel = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.GetBonusLevel(killsCount);
            PageData pd = new PageData();
            pd.Add("Bonus", bonusList);
            pd.Add("BonusLevel", bonusLevel);
            // Rewards travel under the key Bonus and the level under BonusLevel.
            MonoSingleton<PageController>.inst.ShowPopPage("TeamPvpBonusPage", pd);
        }
    }
    public void ClickChestIntro() {
        // The intro dialog has an empty title; only the localized TeamPvpChestIntro text is shown.
        string title = string.Empty;
        string content = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TeamPvpChestIntro");
        // The dialog anchors at whatever ChestIntroDialogPos holds at click time, opening toward
        // the top with Layout3.
        GeneralMsgDialog.ShowDialogWithLayout(ChestIntroDialogPos, title, content, PopMsgDialogDirection.Top, GeneralMsgDialog.GeneralMsgDialogLayout.Layout3);
    }
}
