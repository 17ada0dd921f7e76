// Stand-in for Photon Chat: ChatClient and its listener, channels, states and user statuses, played inside the process.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
	public enum ChatState { Uninitialized, ConnectingToFrontEnd, ConnectedToFrontEnd, Disconnecting, Disconnected }

	public static class ChatUserStatus
	{
		public const int Offline = 0, Invisible = 1, Online = 2, Away = 3, DND = 4, LFG = 5, Playing = 6;
	}

	public class AuthenticationValues
	{
		public string UserId { get; set; }
	}

	public interface IChatClientListener
	{
		void OnConnected();
		void OnDisconnected();
		void OnChatStateChange(ChatState state);
		void OnSubscribed(string[] channels, bool[] results);
		void OnUnsubscribed(string[] channels);
		void OnGetMessages(string channelName, string[] senders, object[] messages);
		void OnPrivateMessage(string sender, object message, string channelName);
		void OnStatusUpdate(string user, int status, bool gotMessage, object message);
	}

	public class ChatChannel
	{
		public readonly string Name;
		public readonly bool IsPrivate;
		public readonly List<string> Senders = new List<string>();
		public readonly List<object> Messages = new List<object>();

		public ChatChannel(string name, bool isPrivate)
		{
			Name = name;
			IsPrivate = isPrivate;
		}

		public void ClearMessages()
		{
			Senders.Clear();
			Messages.Clear();
		}
	}

	// No chat server exists here: what the client sends comes back to it as the server would echo it,
	// and every callback is delivered from Service, as in Photon Chat.
	public class ChatClient
	{
		readonly IChatClientListener listener;
		List<Action> incoming = new List<Action>();
		int session;

		public ChatState State { get; private set; }
		public string UserId { get; private set; }
		public string AppId { get; private set; }
		public string AppVersion { get; private set; }
		public bool CanChat { get { return State == ChatState.ConnectedToFrontEnd; } }
		public readonly Dictionary<string, ChatChannel> PublicChannels = new Dictionary<string, ChatChannel>();
		public readonly Dictionary<string, ChatChannel> PrivateChannels = new Dictionary<string, ChatChannel>();
		// host side: the friend list and the last online status this client set.
		public readonly List<string> Friends = new List<string>();
		public int OnlineStatus { get; private set; }

		public ChatClient(IChatClientListener listener)
		{
			this.listener = listener;
		}

		public bool Connect(string appId, string appVersion, string userId, AuthenticationValues authValues)
		{
			UserId = userId ?? (authValues == null ? null : authValues.UserId);
			AppId = appId;
			AppVersion = appVersion;
			int s = ++session;
			// Only ConnectingToFrontEnd and then ConnectedToFrontEnd are reported here, whereas
			// Photon Chat first passes through name-server and authentication states before it
			// reaches the front end.
			State = ChatState.ConnectingToFrontEnd;
			listener.OnChatStateChange(State);
			incoming.Add(delegate
			{
				if (s == session)
				{
					State = ChatState.ConnectedToFrontEnd;
					listener.OnChatStateChange(State);
					listener.OnConnected();
				}
			});
			return true;
		}

		public void Service()
		{
			List<Action> now = incoming;
			incoming = new List<Action>();
			foreach (Action a in now)
			{
				a();
			}
		}

		public void Disconnect()
		{
			if (State == ChatState.Uninitialized || State == ChatState.Disconnected)
			{
				return;
			}
			session++;
			State = ChatState.Disconnected;
			PublicChannels.Clear();
			incoming.Add(delegate
			{
				listener.OnChatStateChange(ChatState.Disconnected);
				listener.OnDisconnected();
			});
		}

		/// <summary>
		/// messagesFromHistory is ignored, so no earlier messages arrive on subscribing, whereas
		/// the Photon Chat server sends up to that many cached messages of each channel.
		/// </summary>
		public bool Subscribe(string[] channels, int messagesFromHistory)
		{
			if (!CanChat)
			{
				return false;
			}
			bool[] results = new bool[channels.Length];
			for (int i = 0; i < channels.Length; i++)
			{
				if (!PublicChannels.ContainsKey(channels[i]))
				{
					PublicChannels[channels[i]] = new ChatChannel(channels[i], false);
				}
				results[i] = true;
			}
			incoming.Add(delegate { listener.OnSubscribed(channels, results); });
			return true;
		}

		public bool Unsubscribe(string[] channels)
		{
			if (!CanChat)
			{
				return false;
			}
			foreach (string c in channels)
			{
				PublicChannels.Remove(c);
			}
			incoming.Add(delegate { listener.OnUnsubscribed(channels); });
			return true;
		}

		public bool PublishMessage(string channelName, object message)
		{
			if (!CanChat || !PublicChannels.ContainsKey(channelName))
			{
				return false;
			}
			ReceiveMessage(channelName, UserId, message);
			return true;
		}

		public bool SendPrivateMessage(string target, object message)
		{
			if (!CanChat)
			{
				return false;
			}
			Arrive(UserId, target, message);
			return true;
		}

		public bool SetOnlineStatus(int status)
		{
			OnlineStatus = status;
			return CanChat;
		}

		public bool AddFriends(string[] friends)
		{
			if (!CanChat)
			{
				return false;
			}
			foreach (string f in friends)
			{
				if (!Friends.Contains(f))
				{
					Friends.Add(f);
				}
			}
			return true;
		}

		// host side: a message from sender arrives in a subscribed public channel (on the next Service).
		public void ReceiveMessage(string channelName, string sender, object message)
		{
			incoming.Add(delegate
			{
				ChatChannel c;
				if (PublicChannels.TryGetValue(channelName, out c))
				{
					c.Senders.Add(sender);
					c.Messages.Add(message);
					listener.OnGetMessages(channelName, new string[] { sender }, new object[] { message });
				}
			});
		}

		// host side: a private message from another user arrives (on the next Service).
		public void ReceivePrivateMessage(string sender, object message)
		{
			Arrive(sender, sender, message);
		}

		// host side: a friend's status changes (on the next Service).
		public void ReceiveStatusUpdate(string user, int status, bool gotMessage, object message)
		{
			incoming.Add(delegate { listener.OnStatusUpdate(user, status, gotMessage, message); });
		}

		// A private channel is named "<this user>:<other user>".
		void Arrive(string sender, string other, object message)
		{
			string name = UserId + ":" + other;
			incoming.Add(delegate
			{
				ChatChannel c;
				if (!PrivateChannels.TryGetValue(name, out c))
				{
					c = PrivateChannels[name] = new ChatChannel(name, true);
				}
				c.Senders.Add(sender);
				c.Messages.Add(message);
				listener.OnPrivateMessage(sender, message, name);
			});
		}
	}
}
