/*
 * Fills the team editing page's model from TeamManager: Awake creates the model and the
 * requirement list, OnCreate copies the team's description, avatar, requirement, type and creation
 * price, and OnBringIn sets membership and whether the name can be edited. Name edits reach the
 * model after a short delay.
 */
using System.Collections;
using System;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class EditTeamPageLogic : SubPage
{
    EditTeamModel model;

    public EditTeamPageLogic()
    {
        
    }

    void Awake()
    {
        model = new EditTeamModel(this);
        View.SetContext(model);
        model.teamRequireList.Clear();
        // Builds 1001 steps (0, 100, … 100000); OnCreate turns the team's requirement into an
        // index here, so 2500 gives 25, and a value off the 100 grid gives -1.
        for (int i = 0; i <= 100000; i += 100)
        {
            model.teamRequireList.Add(i);
        }
    }

    public override void OnCreate(PageData data)
    {
        model.TeamDesc = MonoSingleton<TeamManager>.inst.TeamDesc;
        model.TeamAvatar = MonoSingleton<TeamManager>.inst.TeamAvatar;
        model.TeamRequireValue = model.teamRequireList.IndexOf(MonoSingleton<TeamManager>.inst.TeamRequire);
        model.TeamTypeValue = (int)MonoSingleton<TeamManager>.inst.TeamType;
        model.UpdateTeamTypeValue();
        model.UpdateTeamRequireValue();
        model.OnTeamNameChange();
        var teamGold = DataMgrSingleton<UtilArgs>.Inst.CreateTeamGold;
        model.CreateTeamPrice = teamGold;
        model.CreateTeamPriceColor = CostHelper.IsMoneyEnough(new Cost(CostType.gold, teamGold), false) ? Color.white : UIDataUtils.RED_TXT_COLOR;
    }

    public override void OnBringIn(PageData data)
    {
        if(MonoSingleton<TeamManager>.inst.IsInTeam == true)
        {
            model.TeamName = MonoSingleton<TeamManager>.inst.TeamName;
        }

        model.TeamNameModifiable = !MonoSingleton<TeamManager>.inst.IsInTeam;

        if (data.ContainsKey("TeamAvatar"))
        {
            model.TeamAvatar = (string)data["TeamAvatar"];
        }

        model.IsInTeam = MonoSingleton<TeamManager>.inst.IsInTeam;
    }

    public void OnTeamNameChange()
    {
        // Invoke looks the method up by its string name, so renaming OnTeamNameChangeDelay stops
        // it without an error; each call schedules its own run 0.2 seconds later.
        Invoke("OnTeamNameChangeDelay", 0.2f);
    }

    void OnTeamNameChangeDelay()
    {
        MyDebug.Debug.Log(model.TeamName);
        model.OnTeamNameChange();
    }
}
