/*
 * Drives the PVP building on the map. Its model holds only the localized "PVP" name. Tapping opens
 * MapDialog_Pvp bound to this building. The 1v1 and 2v2 handlers require internet reachability,
 * snapshot the profile, set the game mode, enable automatic room joining, and show VersusPage.
 */
using EZData;
using UnityEngine;
using DG.Tweening;

public class UIMapBuildingModel_Pvp : Context
{
    private readonly Property<string> _privateNameProperty = new Property<string>();

    public Property<string> NameProperty 
    {
        get 
        {
            return _privateNameProperty;
        }
    }
    public string Name
    {
        get 
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }
}


public class UIMapBuilding_Pvp : UIMapBuilding_Basic 
{
    public NguiRootContext view;

    public UIMapBuildingModel_Pvp model;

    private MapBuilding data;

	private void Awake() 
	{
		model = new UIMapBuildingModel_Pvp();
		view.SetContext(model);

		// The name is set once in Awake and never changes afterwards.
		model.Name = LanguageManager.inst.GetValue("PVP");
	}

    public void OnTapBuilding()
    {
        UnitsAudioHelper.PlayeUIClip("ClickBuilding");
        PopMapDialog();
    }

    public void OnTapVersus1V1()
    {
        // Returns silently when there is no internet, with no state changed.
        if (!CYBEVIO.Utils.InternetReachability()) return;

        UserProfile.inst.TakeSnapshot();
        BeforeGameInfo.inst.IsTeamBattle = false;
        BeforeGameInfo.inst.GameMode = GameModes.PHOTON_VER_1V1;
        PhotonDataMgr.inst.setAutoJoinRoom(true);
        MonoSingleton<PageController>.inst.ShowBasePage("VersusPage", null);
    }

    public void OnTapVersus2V2()
    {
        if (!CYBEVIO.Utils.InternetReachability()) return;

        UserProfile.inst.TakeSnapshot();
        // IsTeamBattle is set to false here, just as in the 1v1 handler; only the game mode
        // differs.
        BeforeGameInfo.inst.IsTeamBattle = false;
        BeforeGameInfo.inst.GameMode = GameModes.PHOTON_VER_2V2;
        PhotonDataMgr.inst.setAutoJoinRoom(true);
        MonoSingleton<PageController>.inst.ShowBasePage("VersusPage", null);
    }

    private void PopMapDialog()
    {
        // Unlike the endless building, any open PVP dialog blocks a new one, whichever building it
        // belongs to.
        var activeMapDialog = MonoSingleton<PageController>.inst.GetActivePage("MapDialog_Pvp");
        if (activeMapDialog != null)
        {
            return;
        }

        Messenger<UIMapCloseDialogPlayAni>.Broadcast("CloseMapDialogMsg", UIMapCloseDialogPlayAni.DontNeed);
   
        PopMsgDialogDirection direction = PopMsgDialogDirection.Top;
        Vector3 pos = FindPopDialogPos(out direction);
        GameObject popPage = MonoSingleton<PageController>.inst.ShowPopPage("MapDialog_Pvp", PageData.Hash(
            "scaleFrom", new Vector3(0.2f, 0.2f, 0.2f),
            "scaleTo", new Vector3(1f, 1f, 1f),
            "dontTweenOnDismiss", true
        ));
        MapDialog_Pvp mapDialog = popPage.GetComponent<MapDialog_Pvp>();
        mapDialog.SetDirection(direction);
        // The dialog is bound to this building before the page is moved to its position.
        mapDialog.BindBuilding(this);
        popPage.transform.position = pos;
    }
}
