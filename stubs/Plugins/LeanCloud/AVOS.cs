// Stand-in for the game's LeanCloud IM plug-in (namespace AVOS): AVBinding's calls and AVManager's events over the
// in-process chat service (ChatClient); they act on AVIMClient.Current. A message's from is the sender's user id
// (its client id after the last '_'), its timestamp the time in ms, later than the one before.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace AVOS
{
	public class AVIMClient : ChatClient<AVIMClient, AVIMTextMessage>
	{
		internal Action<string> onLoginSuccess, onJoinConversationSuccess, onSendMessageFailed;
		internal Action<AVIMTextMessage> onReceived, onSendMessageSuccess;
		internal Action<List<AVIMTextMessage>> onGetHistoryMessagesSuccess;
	}

	public static class AVManager
	{
		public static event Action<string> onLoginSuccessEvent { add { AVIMClient.Current.onLoginSuccess += value; } remove { AVIMClient.Current.onLoginSuccess -= value; } }
		public static event Action<string> onJoinConversationSuccessEvent { add { AVIMClient.Current.onJoinConversationSuccess += value; } remove { AVIMClient.Current.onJoinConversationSuccess -= value; } }
		public static event Action<string> onSendMessageFailedEvent { add { AVIMClient.Current.onSendMessageFailed += value; } remove { AVIMClient.Current.onSendMessageFailed -= value; } }
		public static event Action<AVIMTextMessage> onReceivedEvent { add { AVIMClient.Current.onReceived += value; } remove { AVIMClient.Current.onReceived -= value; } }
		public static event Action<AVIMTextMessage> onSendMessageSuccessEvent { add { AVIMClient.Current.onSendMessageSuccess += value; } remove { AVIMClient.Current.onSendMessageSuccess -= value; } }
		public static event Action<List<AVIMTextMessage>> onGetHistoryMessagesSuccessEvent { add { AVIMClient.Current.onGetHistoryMessagesSuccess += value; } remove { AVIMClient.Current.onGetHistoryMessagesSuccess -= value; } }
	}

	public static class AVBinding
	{
		static long s_LastId, s_LastTime;

		static AVIMClient Me { get { return AVIMClient.Current; } }

		public static void Login(string clientId)
		{
			Me.Id = clientId;
			AVIMClient.Raise(Me, Me.onLoginSuccess, clientId);
		}

		public static void Logout() { Me.Id = null; }

		public static bool IsConnected() { return Me.Id != null; }

		public static void JoinConversation(string conversationId)
		{
			if (Me.Id == null) return;
			Me.Join(conversationId);
			AVIMClient.Raise(Me, Me.onJoinConversationSuccess, conversationId);
		}

		public static void LeftConversation(string conversationId)
		{
			if (Me.Id != null) Me.Leave(conversationId);
		}

		public static void GetHistoryMessages(string conversationId, int limit)
		{
			AVIMClient me = Me;
			if (me.Id == null) return;
			List<AVIMTextMessage> all = me.History(conversationId);
			int n = Math.Min(limit, all.Count);
			AVIMClient.Raise(me, me.onGetHistoryMessagesSuccess, all.GetRange(all.Count - n, n).ConvertAll(m => m.Copy(me)));
		}

		public static void SendTextMessage(string conversationId, string text, Dictionary<string, object> attrs, bool transient)
		{
			AVIMClient me = Me;
			if (me.Id == null)
			{
				AVIMClient.Raise(me, me.onSendMessageFailed, string.Empty);
				return;
			}
			AVIMTextMessage m = new AVIMTextMessage { messageId = (++s_LastId).ToString(), conversationId = conversationId, sender = me.Id, from = me.Id.Substring(me.Id.LastIndexOf('_') + 1), text = text, attrs = attrs, timestamp = s_LastTime = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), s_LastTime + 1), status = AVIMMessageStatus.AVIMMessageStatusSent };
			me.Join(conversationId);
			AVIMClient.Raise(me, me.onSendMessageSuccess, m.Copy(me));
			me.Send(conversationId, m, !transient, c => AVIMClient.Raise(c, c.onReceived, m.Copy(c)));
		}
	}

	public class AVIMTextMessage
	{
		public string messageId, conversationId, from, text;
		public Dictionary<string, object> attrs;
		public long timestamp;
		public AVIMMessageIOType ioType;
		public AVIMMessageStatus status;
		public bool histoty;
		internal string sender;

		internal AVIMTextMessage Copy(AVIMClient to)
		{
			AVIMTextMessage m = (AVIMTextMessage)MemberwiseClone();
			m.ioType = to.Id == sender ? AVIMMessageIOType.AVIMMessageIOTypeOut : AVIMMessageIOType.AVIMMessageIOTypeIn;
			return m;
		}
	}

	public enum AVIMMessageIOType { AVIMMessageIOTypeIn, AVIMMessageIOTypeOut }
	public enum AVIMMessageStatus { AVIMMessageStatusSending, AVIMMessageStatusSent }

	public static class AVIMHelper
	{
		public static string ToJson(AVIMTextMessage message) { return JsonSerializer.Serialize(message, new JsonSerializerOptions { IncludeFields = true }); }
	}
}
