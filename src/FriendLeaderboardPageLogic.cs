/*
 * Creates a FriendLeaderboardModel in Awake and sets it as the view's context. OnCreate fills the
 * tip and, if Facebook is already connected, reconnects to refresh the friend data. While enabled,
 * the page listens for "UpdateLeaderboardFriend" and fills one row per friend. It then hides
 * leftover rows, repositions the grid and springs the scroll view back to the origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendLeaderboardPageLogic : LeaderboardPageLogic
{
	private FriendLeaderboardModel model;

	public FriendLeaderboardPageLogic()
	{
	}

	private void Awake()
	{
		model = new FriendLeaderboardModel();
		View.SetContext(model);
	}

	public override void OnCreate(PageData data)
	{
		model.SocialTip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("FriendHint", new object[0]);
		if (MonoSingleton<LocalUserProfileManager>.inst.FBConnected)
		{
			model.FBConnectStatus = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Connected", new object[0]);
			// The "Connected" label is set before ConnectFB, and the button stays unclickable
			// until ConnectFB's callback runs.
			model.ConnectFB();
		}
		else
		{
			model.ButtonClickable = true;
			model.FBConnectStatus = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Connect", new object[0]);
		}
	}

	public override void OnBringIn(PageData data)
	{
	}

	public override void OnEnable()
	{
		base.OnEnable();
		Messenger<List<Leaderboard>>.AddListener("UpdateLeaderboardFriend", UpdateLeaderboardFriend);
	}

	public override void OnDisable()
	{
		base.OnDisable();
		Messenger<List<Leaderboard>>.RemoveListener("UpdateLeaderboardFriend", UpdateLeaderboardFriend);
	}

	private void UpdateLeaderboardFriend(List<Leaderboard> friends)
	{
		// Updates arriving while the page is inactive are dropped, because a coroutine cannot
		// start on an inactive object.
		if (base.gameObject.activeInHierarchy)
		{
			StartCoroutine(UpdatePage_Coroutine(friends));
		}
	}

	private IEnumerator UpdatePage_Coroutine(List<Leaderboard> friends)
	{
		// Yielding a plain value waits one frame in Unity.
		yield return 2;
		for (int i = 0; i < friends.Count; i++)
		{
			LeaderboardItemModel leaderboardItem = GetLeaderboardItem(model.Table, i);
			DisplayLeaderboardItem(leaderboardItem, friends[i], "T", i);
		}
		// Rows beyond the friend count are hidden rather than removed, so they can be reused by a
		// later update.
		for (int j = friends.Count; j < model.Table.Count; j++)
		{
			LeaderboardItemModel item = model.Table.GetItem(j);
			item.Visible = false;
		}
		if (grid != null)
		{
			yield return Yielders.EndOfFrame;
			grid.repositionNow = true;
		}
		SpringPanel.Begin(scrollView.gameObject, Vector3.zero, 13f);
	}
}
