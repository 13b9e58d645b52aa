/*
 * Serves as the data context for the friend leaderboard page. It holds the row collection and
 * bound values for the social sprite, the tip, the connect-button label and whether the button
 * accepts clicks. ClickFB toggles the Facebook link. Disconnecting clears the flag, tells the
 * server and resets the label. Connecting disables the button and calls FBHelper.ConnectFB; the
 * callback parses the friend list, binds the account, requests the friend leaderboard and
 * re-enables the button.
 */
using EZData;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class FriendLeaderboardModel : Context
{
	private readonly Collection<LeaderboardItemModel> _privateTable = new Collection<LeaderboardItemModel>(false);

	private readonly Property<string> _privateSocialSpriteProperty = new Property<string>();

	private readonly Property<string> _privateSocialTipProperty = new Property<string>();

	private readonly Property<string> _privateFBConnectStatusProperty = new Property<string>();

	private readonly Property<bool> _privateButtonClickableProperty = new Property<bool>();

	public Collection<LeaderboardItemModel> Table
	{
		get
		{
			return _privateTable;
		}
	}

	public Property<string> SocialSpriteProperty
	{
		get
		{
			return _privateSocialSpriteProperty;
		}
	}

	public string SocialSprite
	{
		
		get
		{
			return SocialSpriteProperty.GetValue();
		}
		set
		{
			SocialSpriteProperty.SetValue(value);
		}
	}

	public Property<string> SocialTipProperty
	{
		get
		{
			return _privateSocialTipProperty;
		}
	}

	public string SocialTip
	{
		
		get
		{
			return SocialTipProperty.GetValue();
		}
		set
		{
			SocialTipProperty.SetValue(value);
		}
	}

	public Property<string> FBConnectStatusProperty
	{
		get
		{
			return _privateFBConnectStatusProperty;
		}
	}

	public string FBConnectStatus
	{
		
		get
		{
			return FBConnectStatusProperty.GetValue();
		}
		set
		{
			FBConnectStatusProperty.SetValue(value);
		}
	}

	public Property<bool> ButtonClickableProperty
	{
		get
		{
			return _privateButtonClickableProperty;
		}
	}

	public bool ButtonClickable
	{
		
		get
		{
			return ButtonClickableProperty.GetValue();
		}
		set
		{
			ButtonClickableProperty.SetValue(value);
		}
	}

	public void ClickFB()
	{
		// ButtonClickable is false while a connect is in flight, so repeated clicks are ignored.
		if (ButtonClickable)
		{
			if (MonoSingleton<LocalUserProfileManager>.inst.FBConnected)
			{
				DisconnectFB();
			}
			else
			{
				ConnectFB();
			}
		}
	}

	public void DisconnectFB()
	{
		MonoSingleton<LocalUserProfileManager>.inst.FBConnected = false;
		MonoSingleton<Client>.inst.RequestWithoutMask("UnBindFaceBook", new object[0]);
		FBConnectStatus = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Connect", new object[0]);
		Singleton<FBHelper>.inst.DisconnectFB();
	}

	public void ConnectFB()
	{
		// The button is re-enabled only inside the callback, on both the success and failure
		// paths.
		ButtonClickable = false;
		Singleton<FBHelper>.inst.ConnectFB((bool success, string result) =>
		{
			if (success)
			{
				MyDebug.Debug.Log(result);
				List<string> friendIds = new List<string>();
				// The result is read as a JSON object whose "data" array holds objects with an
				// "id"; any other shape yields an empty friend list, but the connection is still
				// treated as successful.
				Dictionary<string, object> json = Json.Deserialize(result) as Dictionary<string, object>;
				if (json != null && json.ContainsKey("data"))
				{
					List<object> friends = json["data"] as List<object>;
					if (friends != null)
					{
						foreach (object entry in friends)
						{
							Dictionary<string, object> friend = entry as Dictionary<string, object>;
							// The player's own id is skipped; an entry without an "id" key makes
							// the dictionary indexer throw.
							if (friend != null && friend["id"].ToString() != Singleton<FBHelper>.inst.UserId)
							{
								// Friend ids are passed through EncryptionUtils.Md5Sum before they
								// are sent for the leaderboard request.
								friendIds.Add(EncryptionUtils.Md5Sum(friend["id"].ToString()));
							}
						}
					}
				}
				MyDebug.Debug.Log(Singleton<FBHelper>.inst.UserId);
				// The bind request is sent only when FBHelper has a non-empty UserId.
				if (!string.IsNullOrEmpty(Singleton<FBHelper>.inst.UserId))
				{
					MonoSingleton<Client>.inst.RequestWithoutMask("BindFaceBook", new object[] { EncryptionUtils.Md5Sum(Singleton<FBHelper>.inst.UserId) });
				}
				FBConnectStatus = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Connected", new object[0]);
				MonoSingleton<LocalUserProfileManager>.inst.FBConnected = true;
				Singleton<LeaderboardManager>.inst.GetFriendsLeaderboard(friendIds);
				ButtonClickable = true;
				Singleton<FBHelper>.inst.PostScore(Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMedal());
			}
			else
			{
				// The error dialog appears only when LevelManager.IsInLevel2 returns true; the
				// label and flag are reset either way.
				if (LevelManager.IsInLevel2())
				{
					DialogPage.Show("Error", "ConnectToFBFailed", "Ok", null, null);
				}
				FBConnectStatus = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Connect", new object[0]);
				MonoSingleton<LocalUserProfileManager>.inst.FBConnected = false;
				ButtonClickable = true;
			}
		});
	}
}
