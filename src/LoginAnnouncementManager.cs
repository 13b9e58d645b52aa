/*
 * Shows the login announcement as a blocking dialog and starts RPCModelServer.ImportData with the
 * same payload only after the dialog is dismissed. The node's content field is itself a JSON
 * string holding title and message, so it is deserialized a second time.
 */
using MiniJSON;
using System;
using System.Collections.Generic;

public class LoginAnnouncementManager : Singleton<LoginAnnouncementManager>
{
	public void Init (Dictionary<string, object> obj)
	{
		var LoginAnnouncementNode = obj["LoginAnnouncement"] as Dictionary<string, object>;
		if (LoginAnnouncementNode != null)
		{
			string LoginAnnouncementJSONString = LoginAnnouncementNode["content"].ToString();
			var NoDestroyDataCached = Json.Deserialize(LoginAnnouncementJSONString) as Dictionary<string, object>;

			ShowLoginAnnouncement(
				NoDestroyDataCached["title"].ToString(),
				NoDestroyDataCached["message"].ToString(),
				() => {
					MonoSingleton<RPCModelServer>.inst.StartCoroutine(MonoSingleton<RPCModelServer>.inst.ImportData(obj));
				}
			);
		}
		else
		{
			// With no announcement node, only an error is logged and ImportData is not started
			// here.
			MyDebug.Debug.LogError("LoginAnnouncement dict is null");
		}
	}

	private void ShowLoginAnnouncement(string title, string message, Action onDismissCallback)
	{
		DialogPage.Show(title, message, "Ok", onDismissCallback, PageData.Hash("block", true));
	}
}
