// Stand-in for the game's RongCloud plug-in (namespace RongCloud): RongCloudBinding's calls and RongCloudManager's
// events over the in-process chat service (ChatClient); they act on RCClient.Current. The in-process service takes
// a token for its user id. A private message goes to the user it names, unless that user blacklisted the sender.
using System;
using System.Collections.Generic;

namespace RongCloud
{
	public class RCClient : ChatClient<RCClient, RCMessage>
	{
		internal readonly HashSet<string> blacklist = new HashSet<string>();
		internal Action<string> onConnectSuccess;
		internal Action onTokenIncorrect;
		internal Action<RCMessage> onReceived, onSendMessageResult;
		internal Action<Int64> onSendMessageSuccess;
		internal Action<List<RCMessage>> onGetHistoryMessagesSuccess;
	}

	public static class RongCloudManager
	{
		public static event Action<string> onConnectSuccessEvent { add { RCClient.Current.onConnectSuccess += value; } remove { RCClient.Current.onConnectSuccess -= value; } }
		public static event Action onTokenIncorrectEvent { add { RCClient.Current.onTokenIncorrect += value; } remove { RCClient.Current.onTokenIncorrect -= value; } }
		public static event Action<RCMessage> onReceivedEvent { add { RCClient.Current.onReceived += value; } remove { RCClient.Current.onReceived -= value; } }
		public static event Action<RCMessage> onSendMessageResultEvent { add { RCClient.Current.onSendMessageResult += value; } remove { RCClient.Current.onSendMessageResult -= value; } }
		public static event Action<Int64> onSendMessageSuccessEvent { add { RCClient.Current.onSendMessageSuccess += value; } remove { RCClient.Current.onSendMessageSuccess -= value; } }
		// The in-process service neither refuses a connection nor loses a message.
		public static event Action<ConnectErrorCode> onConnectFailedEvent;
		public static event Action<Int64, RCErrorCode> onSendMessageFailedEvent;
		public static event Action<List<RCMessage>> onGetHistoryMessagesSuccessEvent { add { RCClient.Current.onGetHistoryMessagesSuccess += value; } remove { RCClient.Current.onGetHistoryMessagesSuccess -= value; } }
	}

	public static class RongCloudBinding
	{
		static long s_LastId;

		static RCClient Me { get { return RCClient.Current; } }

		static string Key(ConversationType type, string targetId) { return type + ":" + targetId; }

		public static void ConnectWithToken(string token)
		{
			RCClient me = Me;
			if (string.IsNullOrEmpty(token))
			{
				RCClient.As(me, me.onTokenIncorrect);
				return;
			}
			me.Id = token;
			RCClient.Raise(me, me.onConnectSuccess, token);
		}

		public static ConnectionStatus GetConnectionStatus() { return Me.Id != null ? ConnectionStatus.CONNECTED : ConnectionStatus.DISCONNECTED; }
		public static void Disconnect() { Me.Id = null; }
		public static void Logout() { Disconnect(); }
		public static void AddToBlacklist(string userId) { Me.blacklist.Add(userId); }
		public static void RemoveFromBlacklist(string userId) { Me.blacklist.Remove(userId); }

		// The service keeps no read state of its own: the game marks its copy.
		public static void SetMessageReceivedStatus(long messageId, MessageStatus status) { }

		/// <summary>
		/// defMessageCount is ignored, so no earlier room messages arrive on joining, whereas
		/// RongCloud delivers that many of the latest.
		/// </summary>
		public static void joinChatRoom(string chatRoomId, int defMessageCount)
		{
			if (Me.Id != null) Me.Join(Key(ConversationType.CHATROOM, chatRoomId));
		}

		public static void QuitChatRoom(string chatRoomId)
		{
			if (Me.Id != null) Me.Leave(Key(ConversationType.CHATROOM, chatRoomId));
		}

		public static void GetHistorySpecialMessages(ConversationType type, string targetId, string objectName, long oldestMessageId, int count)
		{
			RCClient me = Me;
			if (me.Id == null) return;
			List<RCMessage> found = me.History(Key(type, targetId)).FindAll(m => m.objectName == objectName && (oldestMessageId < 0 || m.messageId < oldestMessageId));
			int n = Math.Min(count, found.Count);
			RCClient.Raise(me, me.onGetHistoryMessagesSuccess, found.GetRange(found.Count - n, n).ConvertAll(m => m.Copy(me)));
		}

		public static void SendTextMessage(ConversationType type, string targetId, string content, string extra, string pushContent, string pushData)
		{
			// pushContent and pushData are dropped, because the in-process service sends no push
			// notifications.
			Send(type, targetId, Constants.RC_TXT_MSG, new RCTextMessage { content = content, extra = extra });
		}

		public static void SendOpMessage(ConversationType type, string targetId, string action, string param, string extra)
		{
			Send(type, targetId, Constants.VL_TEAM_OP, new VLTeamOperationMessage { action = action, param = param, extra = extra });
		}

		public static void SendCmdMessage(ConversationType type, string targetId, string name, string data)
		{
			Send(type, targetId, Constants.RC_CMD, new RCCommandMessage { name = name, data = data });
		}

		public static void SendCmdNtfMessage(ConversationType type, string targetId, string name, string data)
		{
			Send(type, targetId, Constants.RC_CMD_NTF, new RCCommandNotificationMessage { name = name, data = data });
		}

		static void Send(ConversationType type, string targetId, string objectName, RCMessageContent content)
		{
			RCClient me = Me;
			if (me.Id == null) return;
			string key = Key(type, targetId);
			// Sending to a group or chat room first joins the sender to it, whereas RongCloud
			// fails a chat-room send from a user who has not joined.
			if (type == ConversationType.PRIVATE) RCClient.AddMember(key, targetId); else me.Join(key);
			RCMessage m = new RCMessage { messageId = ++s_LastId, objectName = objectName, senderUserId = me.Id, conversationType = type, targetId = targetId, content = content, sentStatus = MessageStatus.SENT, sentTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
			RCClient.Raise(me, me.onSendMessageResult, m.Copy(me));
			RCClient.Raise(me, me.onSendMessageSuccess, m.messageId);
			me.Send(key, m, true, c =>
			{
				if (type != ConversationType.PRIVATE || !c.blacklist.Contains(me.Id)) RCClient.Raise(c, c.onReceived, m.Copy(c));
			});
		}
	}

	public class RCMessage
	{
		public long messageId, sentTime;
		public string objectName, senderUserId, targetId;
		public ConversationType conversationType;
		public MessageDirection messageDirection;
		public MessageStatus receivedStatus, sentStatus;
		public RCMessageContent content;

		internal RCMessage Copy(RCClient to)
		{
			RCMessage m = (RCMessage)MemberwiseClone();
			m.messageDirection = to.Id == senderUserId ? MessageDirection.SEND : MessageDirection.RECEIVE;
			return m;
		}
	}

	public class RCMessageContent { }

	public class RCTextMessage : RCMessageContent
	{
		public string content, extra;
	}

	public class VLTeamOperationMessage : RCMessageContent
	{
		public string action, param, extra;
	}

	public class RCCommandMessage : RCMessageContent
	{
		public string name, data;
	}

	public class RCCommandNotificationMessage : RCCommandMessage { }

	public static class Constants
	{
		public const string RC_TXT_MSG = "RC:TxtMsg", RC_CMD = "RC:CmdMsg", RC_CMD_NTF = "RC:CmdNtf", VL_TEAM_OP = "VL:TeamOp";
	}

	public enum ConversationType { PRIVATE, GROUP, CHATROOM, SYSTEM }
	public enum ConnectionStatus { CONNECTED, DISCONNECTED }
	public enum MessageDirection { SEND, RECEIVE }
	public enum MessageStatus { UNREAD, READ, SENT }
	public enum ConnectErrorCode { }
	public enum RCErrorCode { }
}
