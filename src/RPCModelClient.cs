public class RPCModelClient : MonoSingleton<RPCModelClient>
{


	/// <summary>
	/// change player name
	/// </summary>
	public bool NewChangeAlias (string newName, int flag)
	{
		// An unchanged name returns false and broadcasts nothing. A nonzero flag also records the
		// change with UserAliasRecordMgr.
		if(newName !=UserProfile.inst.UserAlias)
		{
			if (flag != 0)
			{
				Singleton<UserAliasRecordMgr>.inst.SetUserAliasChanged ();
			}
			UserProfile.inst.UserAlias = newName;
			if( MonoSingleton<TeamManager>.inst.IsInTeam )
			{
				// Keeps the player's own entry in the team member list in step with the profile.
				MonoSingleton<TeamManager>.inst.TeamMembers[UserProfile.inst.id].UserAlias = UserProfile.inst.UserAlias;
			}
			// Both copies are updated before broadcasting, so listeners read the new alias.
			Messenger.Broadcast ("PlayerChangeAlias");
			Messenger.Broadcast ("UserProfileUpdate");
			return true;	
		}
       
		return false;
	}

	/// <summary>
	/// change player avatar
	/// </summary>
	public bool ChangeAvatar (string newAvatar)
	{
		UserProfile.inst.UserAvatar = newAvatar;
		Messenger.Broadcast ("UserProfileUpdate");
		return true;
	}

	/// <summary>
	/// purchase product
	/// </summary>
	public bool PurchaseProduct (int count)
	{
		
		return true;
	}
	/// <summary>
	/// receive achievment
	/// </summary>
	public bool ReceiveAchievmentReward (string achievementId)
	{
		if (Singleton<AchievementManager>.inst.ReceiveAchievmentReward (achievementId))
		{
			Achievement ach = DataMgrSingleton<AchievementDataMgr>.Inst.GetAchievement (achievementId);
			// The reward is paid only when AchievementManager accepts the claim, and the badge
			// count drops once per accepted claim.
			UserProfile.inst.Diamond += ach.reward;
			Singleton<AchievementManager>.inst.ReduceAchievementBadge ();
			Messenger.Broadcast ("UserProfileUpdate");
			return true;
		}
		return false;
	}

	/// <summary>
	/// receive team season reward
	/// </summary>
	public bool ReceiveTeamSeasonReward ()
	{
		MonoSingleton<TeamManager>.inst.ReceiveSeasonReward ();
		Messenger.Broadcast ("UserProfileUpdate");
		return true;
	}

	/// <summary>
	/// share plane
	/// </summary>
	public bool SharedPlaneSuccess ()
	{
		// The share reward is granted once. SharedPlane goes from 0 to 1, and later calls return
		// false without paying.
		if (UserProfile.inst.SharedPlane == 0)
		{
			UserProfile.inst.SharedPlane = 1;
			CostHelper.IncreaseMoney (CostType.diamond, DataMgrSingleton<UtilArgs>.Inst.sharePlaneReward);
			return true;
		}
		return false;
	}

	/// <summary>
	/// bind facebook
	/// </summary>
	public bool BindFaceBook (string fbId)
	{
		// Binding the same id again returns false, so callers can tell nothing changed.
		if (UserProfile.inst.FacebookId != fbId)
		{
			UserProfile.inst.FacebookId = fbId;
			return true;
		}
		return false;
	}

	public bool UnBindFaceBook ()
	{
		// Always succeeds, even when nothing was bound.
		UserProfile.inst.FacebookId = string.Empty;
		return true;
	}
	
	/// <summary>
	/// Upgrade the tech level of a specific plane. 
	/// </summary>
	public bool UpgradeTech (string planeCode, int techPos)
	{
        // Each successful call counts toward the Tech achievement.
        Singleton<AchievementManager>.inst.UnlockAchievement(AchievementUnlockType.Tech);
		return true;
	}
	
	/// <summary>
	/// Upgrade the plane level.
	/// </summary>
	public bool UpgradePlaneLevel (string planeCode)
	{
		return true;
	}
	
	/// <summary>
	/// Receive the reward of RndBonusPackage.
	/// </summary>
	public bool ReceiveRndBonusPackage (string posId)
	{
        Singleton<AchievementManager>.inst.UnlockAchievement(AchievementUnlockType.FreeBonusPkgCnt);
		return true;
	}
	
	/// <summary>
	/// Set the tutorialStage as the given stage. 
	/// </summary>
	public bool CompleteTutorialStage (string stage)
	{
		return true;
	}
	
	/// <summary>
	/// Install the given equipment by equipIdx to  a specific plane.
	/// </summary>
	public bool InstallEquipment (string planeCode, string equipIdx)
	{
		return true;
	}
	
	/// <summary>
	/// Uninstall the given equipment from a specific plane.
	/// </summary>
	public bool UninstallEquipment (string planeCode, string equipIdx)
	{
		return true;
	}
	
	/// <summary>
	/// Strengthen an equipment on a specific plane at a cost of AX
	/// </summary>
	public bool StrengthenEquipment (string planeCode, string equipIdx,double startTime)
	{
        // Each call counts toward the AX-spending achievement.
        Singleton<AchievementManager>.inst.UnlockAchievement(AchievementUnlockType.SpendAXCnt);
		return true;
	}
	
	/// <summary>
	/// Sell a part at a cost of material.
	/// </summary>
	public bool SellPart (string partType, int num)
	{
		return true;
	}
	
	/// <summary>
	/// Purchase weapon
	/// </summary>
	public bool PurchaseWeaponV2 (string weaponCode)
	{
        Messenger<string>.Broadcast("PurchaseWeaponSuccess", weaponCode);
		return true;
	}
    /// <summary>
    /// 无尽模式开始结束调用
    /// </summary>
    public bool RecordAttackEndless(double coolingStartTime)
    {

        return true;
    }
    /// <summary>
    /// 活动房 重置每期情况下 暂存数据
    /// </summary>
    public bool ResetActivityModePeriod(GameModes gameMode, int periodIdx)
    {
        return true;
    }

    /// <summary>
    /// 刷新本地数据存储
    /// </summary>
    public bool RefreshLocalInfo(string str, string str2)
    {
        return true;
    }

    public override void Release()
    {
    }

}
