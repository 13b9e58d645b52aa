/*
 * Lets the player pick a PvP mode (1v1 or 2v2). Awake creates a ChoosePvpPageModel, binds it back
 * to this page and makes it the view's data context, so taps handled by the model are forwarded to
 * the OnTap methods here. Each time the page is brought in, InitPage fills the model with
 * localized texts, the 2v2 lock sprite and hint, the intro text and today's chest count. Tapping
 * an unlocked mode hides the page and enters a Photon versus game through EnterPvpGame; tapping a
 * locked mode shows a lock page with its unlock level. The bonus box tap opens or closes a pop
 * dialog whose text depends on the current bonus package state.
 */
using EZData;
using UnityEngine;
using CYBEVIO;

public class ChoosePvpPage : BasePage
{
	/// <summary>
	/// Created in Awake; InitPage, RefreshChestStatus and the bring-in methods write through it, so
	/// they rely on Awake having run first.
	/// </summary>
	private ChoosePvpPageModel model;

	/// <summary>
	/// Its world position is where OnTapBonusBox places the bonus dialog, so it must be assigned
	/// for that tap to work.
	/// </summary>
	public Transform popDialogPosTrans;

    public ChoosePvpPage()
    {
    }

    private void Awake()
    {
        this.model = new ChoosePvpPageModel();
        // BindPage comes before SetContext so that any tap reaching the model can already forward
        // to this page.
        this.model.BindPage(this);
        this.View.SetContext(this.model);
    }

    public override void OnCreate(PageData data)
    {
	}

    public override void OnBringIn(PageData param)
    {
        base.OnBringIn(param);
        this.InitPage();
    }

    public override void OnFinishBringIn(PageData param)
    {
        base.OnFinishBringIn(param);
        // Only modes that are already unlocked are marked as checked in the local profile, so a
        // locked mode stays unchecked until the page is shown again after it unlocks.
        if (GameFuncMgr.IsPvp1Opened())
        {
            MonoSingleton<LocalUserProfileManager>.inst.IsChecked1v1 = true;
        }
        if (GameFuncMgr.IsPvp2Opened())
        {
            MonoSingleton<LocalUserProfileManager>.inst.IsChecked2v2 = true;
        }
    }

    private void InitPage()
    {
        string currentPlane = Singleton<PlaneRecordMgr>.inst.CurrentPlane;
        PlaneCategory planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(currentPlane);
        // The BattlefieldLevel text is formatted with the category of the plane currently in use.
        this.model.Area = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BattlefieldLevel", new object[]
        {
            planeCategory
        });
        this.model.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PVP", new object[0]);
        this.model.BtnTxt_1v1 = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PVP1Mode", new object[0]);
        this.model.BtnTxt_2v2 = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PVP2Mode", new object[0]);
        // Both the 2v2 sprite and the hint follow IsPvp2Opened: a grey icon and the unlock-level
        // hint while locked, the normal icon and an empty hint once open.
        this.model.BtnSprite_2v2 = ((!GameFuncMgr.IsPvp2Opened()) ? "Icon_2v2_gray" : "Icon_2v2");
        this.model.LockedHint_2v2 = ((!GameFuncMgr.IsPvp2Opened()) ? MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Lockhint_2V2", new object[]
        {
            GameFuncMgr.Pvp2Limit
        }) : string.Empty);
        this.model.Msg = this.GetPvpIntro();
        // IsPvpOpen reflects only the 1v1 unlock; the 2v2 state is carried by the sprite and hint
        // above.
        this.model.IsPvpOpen = GameFuncMgr.IsPvp1Opened();
        this.RefreshChestStatus();
    }

    private void RefreshChestStatus()
    {
        int militaryRank = Singleton<MedalRecordMgr>.inst.GetMilitaryRank();
        RankDataCfgItem rankDataCfgItem = DataMgrSingleton<RankDataMgr>.Inst.GetRankDataCfgItem(militaryRank);
        int pvpOccurTimesThisDay = Singleton<BlueprintBonusPkgRecordMgr>.inst.GetPvpOccurTimesThisDay();
        // The shown count cannot exceed the rank's daily limit or drop below zero. For example, 5
        // matches today with pvpBp 3 shows "3/3", and 2 matches shows "2/3".
        pvpOccurTimesThisDay = Mathf.Clamp(pvpOccurTimesThisDay, 0, rankDataCfgItem.pvpBp);
        this.model.ChestStatus = pvpOccurTimesThisDay + "/" + rankDataCfgItem.pvpBp;
    }

    public void OnTap1v1()
    {
        if (GameFuncMgr.IsPvp1Opened())
        {
            // The page is hidden before EnterPvpGame runs, so if there is no connection the page
            // is already gone when ConnectFailedPage appears.
            this.Hide();
            this.OnTapVersus1V1();
        }
        else
        {
            // Locked case: the lock page shows the mode name, the unlock level from Pvp1Limit, the
            // 1v1 intro and an OK button.
            GameFuncLockPage.Show("Bottom_Icon_Fight", 1f, MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PVP1Mode", new object[0]), MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockAtPlayerLevel", new object[]
            {
                GameFuncMgr.Pvp1Limit
            }), MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Intro1v1Func", new object[0]), MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OK", new object[0]), null, true, null);
        }
    }

    public void OnTap2v2()
    {
        if (GameFuncMgr.IsPvp2Opened())
        {
            this.Hide();
            this.OnTapVersus2V2();
        }
        else
        {
            GameFuncLockPage.Show("Bottom_Icon_Fight", 1f, MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PVP2Mode", new object[0]), MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockAtPlayerLevel", new object[]
            {
                GameFuncMgr.Pvp2Limit
            }), MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Intro2v2Func", new object[0]), MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OK", new object[0]), null, true, null);
        }
    }

    private void OnTapVersus1V1()
    {
        this.EnterPvpGame(GameModes.PHOTON_VER_1V1);
    }

    private void OnTapVersus2V2()
    {
        this.EnterPvpGame(GameModes.PHOTON_VER_2V2);
    }

    /// <summary>
    /// The connection check comes first so that nothing below changes state when the network is
    /// unreachable. After it, the profile snapshot is taken, the tutorial is stopped,
    /// BeforeGameInfo is set to a non-team game in the chosen mode, and auto-join is enabled. Only
    /// then is VersusPage shown.
    /// </summary>
    private void EnterPvpGame(GameModes pvpMode)
    {
        if (!Utils.InternetReachability())
        {
            ConnectFailedPage.Show("ConnectFailed", "ConnectFailedMsg", "Ok", null, null);
            return;
        }
        UserProfile.inst.TakeSnapshot();
        TutorialMgr.Inst.StopWork();
        MonoSingleton<BeforeGameInfo>.inst.IsTeamBattle = false;
        MonoSingleton<BeforeGameInfo>.inst.GameMode = pvpMode;
        PhotonDataMgr.inst.setAutoJoinRoom(true);
        MonoSingleton<PageController>.inst.ShowBasePage("VersusPage", null);
    }

    private string GetPvpIntro()
    {
        string currentPlane = Singleton<PlaneRecordMgr>.inst.CurrentPlane;
        PlaneCategory planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(currentPlane);
        string category = planeCategory.ToString();
        string fromCategory = string.Empty;
        string toCategory = string.Empty;
        // S and S2 both use S as the from/to range. For example, S2 gives the arguments ("S2",
        // "S", "S"), while any other category C gives (C, C, C).
        if (planeCategory == PlaneCategory.S || planeCategory == PlaneCategory.S2)
        {
            fromCategory = PlaneCategory.S.ToString();
            toCategory = PlaneCategory.S.ToString();
        }
        else
        {
            fromCategory = category;
            toCategory = category;
        }
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpModeIntro", new object[]
        {
            category,
            fromCategory,
            toCategory
        });
    }

    /// <summary>
    /// If the state has no message, the tap does nothing. If the dialog is already open, the tap
    /// closes it and returns, so repeated taps toggle the dialog.
    /// </summary>
    public void OnTapBonusBox()
    {
        string dialogMsg = this.GetDialogMsg();
        if (string.IsNullOrEmpty(dialogMsg))
        {
            return;
        }
        if (PvpBonusMsgDialog.IsActive)
        {
            PvpBonusMsgDialog.DismissIfActive();
            return;
        }
        string title = string.Empty;
        // Open map dialogs are told to close, with no close animation, before this dialog is
        // shown.
        Messenger<UIMapCloseDialogPlayAni>.Broadcast("CloseMapDialogMsg", UIMapCloseDialogPlayAni.DontNeed);
        title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpSupplyPkg", new object[0]);
        GameObject dialogObject = MonoSingleton<PageController>.inst.ShowPopPage("PvpBonusMsgDialog", PageData.Hash(new object[]
        {
            "title",
            title,
            "msg",
            dialogMsg,
            "scaleFrom",
            new Vector3(0.2f, 0.2f, 0.2f),
            "scaleTo",
            new Vector3(1f, 1f, 1f),
            "dontTweenOnDismiss",
            true
        }));
        // The dialog is moved to the anchor after ShowPopPage creates it, so it appears at the
        // anchor rather than at the pop page's default spot.
        dialogObject.transform.position = this.popDialogPosTrans.position;
    }

    /// <summary>
    /// Only three bonus states produce text; any other state returns an empty string, which makes
    /// OnTapBonusBox ignore the tap.
    /// </summary>
    private string GetDialogMsg()
    {
        string msg = string.Empty;
        PvpBonusPkgState getCurrentBonusState = Singleton<PvpBonusPkgRecordMgr>.inst.GetCurrentBonusState;
        switch (getCurrentBonusState)
        {
        case PvpBonusPkgState.WaitComplete:
            msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpSupplyPkgIntro", new object[]
            {
                Singleton<PvpBonusPkgRecordMgr>.inst.Target
            });
            break;
        case PvpBonusPkgState.WaitStart:
            // The localized prefix is joined directly to the formatted ResetInTime countdown.
            msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NextPvpSupplyPkgTiming", new object[0]) + TimeFormatter.FormatTime(Singleton<PvpBonusPkgRecordMgr>.inst.ResetInTime, TimeFormatter.TimeUnitType.t1);
            break;
        case PvpBonusPkgState.WaitReceive:
            msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpSupplyPkgUnlocked", new object[0]);
            break;
        }
        return msg;
    }
}
