/*
 * Drives a pop-up page that switches between team chat and global chat sub-pages. Tab clicks
 * reopen the same page by pageName with a SubPage request. OnBringIn first rewrites any team
 * request to TeamLock, NotInTeam or TeamChat from the team feature and membership state, then
 * lights the tab for the resulting sub-page. BackEnable, set from the block option, gates the
 * global tab and closing, and team events re-request the team sub-page so it follows membership
 * changes.
 */
using System.Collections.Generic;

public class ChatAndPVPControllerPageLogic : BasePage {
    private readonly EZData.Property<int> _privateActiveButtonIndexProperty = new EZData.Property<int>();
    private readonly EZData.Property<bool> _privateBackEnableProperty = new EZData.Property<bool>();
    /// <summary>
    /// Tab index per sub-page: all three team variants light tab 1 and global chat lights tab 2; a
    /// name not listed leaves ActiveButtonIndex unchanged.
    /// </summary>
    Dictionary<string, int> ActiveButtonIndexMaps = new Dictionary<string, int> { { "TeamLock", 1 }, { "NotInTeam", 1 }, { "TeamChat", 1 }, { "GlobalChat", 2 } };
    public EZData.Property<int> ActiveButtonIndexProperty {
        get {
            return _privateActiveButtonIndexProperty;
        }
    }
    public int ActiveButtonIndex {
        get {
            return ActiveButtonIndexProperty.GetValue();
        }
        set {
            ActiveButtonIndexProperty.SetValue(value);
        }
    }
    public EZData.Property<bool> BackEnableProperty {
        get {
            return _privateBackEnableProperty;
        }
    }
    public bool BackEnable {
        get {
            return BackEnableProperty.GetValue();
        }
        set {
            BackEnableProperty.SetValue(value);
        }
    }
    public void ClickTeam() {
        if (ActiveButtonIndex != 1)
            MonoSingleton<PageController>.inst.ShowPopPage(pageName, PageData.Hash("SubPage", "TeamChat"));
    }
    public void ClickGlobal() {
        if (!BackEnable || ActiveButtonIndex == 2)
            return;
        MonoSingleton<PageController>.inst.ShowPopPage(pageName, PageData.Hash("SubPage", "GlobalChat"));
    }
    public void ClickClose() {
        if (!BackEnable)
            return;
        // Closing hides the page and resets the Photon operation manager, disconnecting only when
        // it still reports a connection.
        Hide();
        MonoSingleton<PhotonOpMgr>.inst.Reset();
        if (MonoSingleton<PhotonOpMgr>.inst.IsConnected())
            MonoSingleton<PhotonOpMgr>.inst.Disconnect();
    }
    void Awake() {
        // Back starts enabled until SetUIOption receives a block flag.
        BackEnable = true;
    }
    public override void OnCreate(PageData data) {
    }
    public override void OnBringIn(PageData data) {
        if (data.ContainsKey("SubPage")) {
            var subPage = (string)data["SubPage"];
            // The rewrite runs before base.OnBringIn so it gets the resolved name; e.g. a TeamChat
            // request with the team feature open but no team becomes NotInTeam, which still maps
            // to tab 1.
            if (subPage == "TeamLock" || subPage == "NotInTeam" || subPage == "TeamChat") {
                if (!GameFuncMgr.IsTeamOpened())
                    data["SubPage"] = "TeamLock";
                else if (!MonoSingleton<TeamManager>.inst.IsInTeam)
                    data["SubPage"] = "NotInTeam";
                else if (MonoSingleton<TeamManager>.inst.IsInTeam)
                    data["SubPage"] = "TeamChat";
            }
        }
        base.OnBringIn(data);
        if (ActiveButtonIndexMaps.ContainsKey(currentSubPageName))
            ActiveButtonIndex = ActiveButtonIndexMaps[currentSubPageName];
    }
    public override void SetUIOption(PageData data) {
        base.SetUIOption(data);
        if (data.ContainsKey("block"))
            BackEnable = !(bool)data["block"];
    }
    void UpdateTeam() {
        // Only acts while a team variant is showing; the TeamChat request is resolved again by
        // OnBringIn against the new team state.
        if (currentSubPageName == "TeamLock" || currentSubPageName == "NotInTeam" || currentSubPageName == "TeamChat")
            MonoSingleton<PageController>.inst.ShowPopPage(pageName, PageData.Hash("SubPage", "TeamChat"));
    }
    void OnEnable() {
        // Handlers are added on enable and removed on disable with the same delegate, so each
        // registration is paired.
        Messenger.AddListener("LeftTeam", UpdateTeam);
        Messenger.AddListener("UpdateTeam", UpdateTeam);
    }
    void OnDisable() {
        Messenger.RemoveListener("LeftTeam", UpdateTeam);
        Messenger.RemoveListener("UpdateTeam", UpdateTeam);
    }
}
