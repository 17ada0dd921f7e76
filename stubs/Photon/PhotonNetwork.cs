// Stand-in for Photon PUN: PhotonNetwork, played inside the process (offline room, in-process "server" rooms).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Object = UnityEngine.Object;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum DisconnectCause
{
	ExceptionOnConnect, SecurityExceptionOnConnect, TimeoutDisconnect, InternalReceiveException, DisconnectByServer,
	DisconnectByServerLogic, DisconnectByServerUserLimit, Exception, InvalidRegion, MaxCcuReached, InvalidAuthentication
}

public static class PhotonNetwork
{
	public static string gameVersion { get; set; }
	public static bool InstantiateInRoomOnly = true;
	public static bool autoJoinLobby = true;
	public static int sendRate = 20;
	public static int sendRateOnSerialize = 10;

	static bool offline, isConnected, isConnecting;
	static Room currentRoom;
	static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");
	static List<Action> pending = new List<Action>();
	static PhotonHandler handler;
	static Dictionary<int, int> lastViewId = new Dictionary<int, int>();
	static float nextSerialize;

	// host side: a message that had to go to other players; a test reads it and may hand it to a remote copy.
	public class SentRpc
	{
		public int viewID;
		public PhotonView view;
		public string method; // an [RPC] name, or "Instantiate" (args: prefab, position, rotation, data) or "Destroy"
		public object[] args;
		public PhotonTargets targets;
		public PhotonPlayer targetPlayer; // set when sent to one player
	}

	// host side: what was sent to others, the rooms of the in-process server, the last values each owned observed view wrote.
	public static List<SentRpc> sentToOthers = new List<SentRpc>();
	public static List<Room> serverRooms = new List<Room>();
	public static Dictionary<int, object[]> lastSerialized = new Dictionary<int, object[]>();

	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline)
			{
				return;
			}
			if (value && (isConnected || isConnecting))
			{
				Debug.LogError("PhotonNetwork: offlineMode can't be set while connected.");
				return;
			}
			// In PUN, turning offline mode on sends OnConnectedToMaster, and no room exists until
			// CreateRoom or JoinRoom. This setter sends no callback and enters a room at once.
			offline = value;
			// The game broadcasts OnJoinedRoom itself after this, so a local room exists at once.
			currentRoom = value ? LocalRoom("offline room", 0) : null;
			if (!value)
			{
				localPlayer.ID = -1;
			}
		}
	}

	public static bool connected { get { return offline || isConnected; } }
	public static Room room { get { return currentRoom; } }
	public static PhotonPlayer player { get { return localPlayer; } }
	public static string playerName { get { return localPlayer.name; } set { localPlayer.name = value; } }
	/// <summary>
	/// This is the local Time.time, not the server time that PUN keeps in step across all clients.
	/// </summary>
	public static double time { get { return Time.time; } }

	public static PhotonPlayer[] playerList
	{
		get { return currentRoom == null ? new PhotonPlayer[] { localPlayer } : currentRoom.players.ToArray(); }
	}

	public static PhotonPlayer masterClient
	{
		get { return currentRoom == null ? null : FindPlayer(currentRoom.masterClientId); }
	}

	public static bool isMasterClient { get { return currentRoom != null && currentRoom.masterClientId == localPlayer.ID; } }
	public static bool isNonMasterClientInRoom { get { return currentRoom != null && !isMasterClient; } }

	public static int countOfPlayersInRooms
	{
		get
		{
			int n = 0;
			foreach (Room r in serverRooms)
			{
				if (r.version == gameVersion)
				{
					n += r.playerCount;
				}
			}
			return n;
		}
	}

	public static RoomInfo[] GetRoomList()
	{
		List<RoomInfo> list = new List<RoomInfo>();
		if (isConnected && currentRoom == null)
		{
			foreach (Room r in serverRooms)
			{
				if (r.version == gameVersion && r.visible)
				{
					list.Add(r);
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// No settings file is read and no server is contacted. The version is only stored, and the
	/// connection succeeds on the next frame through Later.
	/// </summary>
	public static bool ConnectUsingSettings(string version)
	{
		gameVersion = version;
		if (offline || isConnected || isConnecting)
		{
			Debug.LogWarning("PhotonNetwork: ConnectUsingSettings works only while disconnected.");
			return false;
		}
		isConnecting = true;
		Later(delegate
		{
			isConnecting = false;
			isConnected = true;
			Callback("OnConnectedToPhoton");
			if (autoJoinLobby)
			{
				Callback("OnJoinedLobby");
				Callback("OnReceivedRoomListUpdate");
			}
			else
			{
				Callback("OnConnectedToMaster");
			}
		});
		return true;
	}

	public static void Disconnect()
	{
		if (offline)
		{
			offlineMode = false;
			Callback("OnDisconnectedFromPhoton");
			return;
		}
		if (!isConnected && !isConnecting)
		{
			return;
		}
		bool wasInRoom = currentRoom != null;
		LeaveServerRoom();
		isConnected = isConnecting = false;
		pending.Clear();
		Later(delegate
		{
			if (wasInRoom)
			{
				Callback("OnLeftRoom");
			}
			Callback("OnDisconnectedFromPhoton");
		});
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		return CreateRoom(roomName, isVisible, isOpen, maxPlayers, null, null);
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		if (offline)
		{
			currentRoom = LocalRoom(roomName ?? "offline room", maxPlayers);
			Setup(currentRoom, isVisible, isOpen, customRoomProperties, propsToListInLobby);
			Callback("OnCreatedRoom");
			Callback("OnJoinedRoom");
			return true;
		}
		if (!isConnected || currentRoom != null)
		{
			Debug.LogError("PhotonNetwork: CreateRoom needs a connection and no current room.");
			return false;
		}
		string name = roomName ?? Guid.NewGuid().ToString();
		Later(delegate
		{
			if (FindServerRoom(name) != null)
			{
				Callback("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A room with this name exists." });
				return;
			}
			Room r = new Room(name, maxPlayers);
			r.version = gameVersion;
			Setup(r, isVisible, isOpen, customRoomProperties, propsToListInLobby);
			serverRooms.Add(r);
			Enter(r);
			Callback("OnCreatedRoom");
			Callback("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (offline)
		{
			currentRoom = LocalRoom(roomName, 0);
			Callback("OnJoinedRoom");
			return true;
		}
		if (!isConnected || currentRoom != null)
		{
			Debug.LogError("PhotonNetwork: JoinRoom needs a connection and no current room.");
			return false;
		}
		Later(delegate
		{
			Room r = FindServerRoom(roomName);
			string fault = r == null ? "Room does not exist." : !r.open ? "Room is closed." : r.maxPlayers > 0 && r.playerCount >= r.maxPlayers ? "Room is full." : null;
			if (fault != null)
			{
				Callback("OnPhotonJoinRoomFailed", (object)new object[] { (short)(r == null ? 32758 : r.open ? 32765 : 32764), fault });
				return;
			}
			Enter(r);
			Callback("OnJoinedRoom");
		});
		return true;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (currentRoom == null && InstantiateInRoomOnly)
		{
			Debug.LogError("PhotonNetwork: Instantiate of " + prefabName + " needs a room.");
			return null;
		}
		GameObject go = DoInstantiate(localPlayer, localPlayer.ID, prefabName, position, rotation, data);
		SentInstantiate(go, prefabName, position, rotation, data);
		return go;
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!isMasterClient)
		{
			Debug.LogError("PhotonNetwork: only the master client may InstantiateSceneObject " + prefabName + ".");
			return null;
		}
		GameObject go = DoInstantiate(localPlayer, 0, prefabName, position, rotation, data);
		SentInstantiate(go, prefabName, position, rotation, data);
		return go;
	}

	public static void Destroy(GameObject target)
	{
		PhotonView view = target == null ? null : target.GetComponent<PhotonView>();
		if (view == null)
		{
			Debug.LogError("PhotonNetwork: Destroy needs a GameObject with a PhotonView.");
			return;
		}
		if (!offline && !view.isMine && !isMasterClient)
		{
			Debug.LogError("PhotonNetwork: Destroy of " + target.name + " refused: neither owner nor master client.");
			return;
		}
		if (!offline && currentRoom != null)
		{
			Record(view, "Destroy", new object[0], PhotonTargets.Others, null);
		}
		Object.Destroy(target);
	}

	// Sends an RPC: delivered at once here when the targets include this player, recorded when they include others.
	internal static void SendRpc(PhotonView view, string method, PhotonTargets targets, PhotonPlayer to, object[] args)
	{
		args = args ?? new object[0];
		if (currentRoom == null)
		{
			Debug.LogError("PhotonNetwork: RPC " + method + " can't be sent outside a room.");
			return;
		}
		bool local;
		if (to != null)
		{
			local = to.isLocal;
		}
		else if (targets == PhotonTargets.MasterClient)
		{
			local = isMasterClient;
		}
		else
		{
			local = targets != PhotonTargets.Others && targets != PhotonTargets.OthersBuffered;
		}
		bool remote = to != null ? !local : !(targets == PhotonTargets.MasterClient && local);
		// Messages for others are only added to sentToOthers and never leave the process. PUN
		// would send them, and would keep buffered ones for players who join later, which nothing
		// here does.
		if (remote && !offline)
		{
			Record(view, method, args, targets, to);
		}
		if (local)
		{
			// Local delivery happens inside the call even for AllViaServer and
			// AllBufferedViaServer. PUN runs those on this client only when the server echoes them
			// back.
			DeliverRpc(view, method, args, localPlayer);
		}
	}

	// host side: runs the [RPC] methods called methodName on the view's object as if sent by sender.
	public static void DeliverRpc(PhotonView view, string methodName, object[] args, PhotonPlayer sender)
	{
		if (view == null)
		{
			return;
		}
		args = args ?? new object[0];
		PhotonMessageInfo info = new PhotonMessageInfo(sender, time, view);
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo m = FindMethod(mb, methodName, true, args, info, out object[] call);
			if (m != null)
			{
				found = true;
				Run(mb, m, call);
			}
		}
		if (!found)
		{
			Debug.LogError("PhotonView " + view.viewID + " has no [RPC] method " + methodName + " taking " + args.Length + " argument(s).");
		}
	}

	// host side: runs OnPhotonSerializeView writing on one view and reading the written values on another (if given).
	public static object[] SerializeView(PhotonView from, PhotonView to)
	{
		PhotonStream w = new PhotonStream(true, null);
		CallSerialize(from, w, new PhotonMessageInfo(localPlayer, time, from));
		object[] data = w.ToArray();
		if (to != null)
		{
			CallSerialize(to, new PhotonStream(false, data), new PhotonMessageInfo(from.owner, time, to));
		}
		return data;
	}

	// host side: another player enters the current room (OnPhotonPlayerConnected is sent).
	public static PhotonPlayer AddRemotePlayer(string name)
	{
		PhotonPlayer p = currentRoom.AddPlayer(name);
		Callback("OnPhotonPlayerConnected", p);
		return p;
	}

	// host side: another player leaves; its network objects go, and the lowest ID becomes master if it was master.
	public static void RemoveRemotePlayer(PhotonPlayer p)
	{
		currentRoom.players.Remove(p);
		foreach (Object o in Object.FindObjectsOfType(typeof(PhotonView)))
		{
			PhotonView v = (PhotonView)o;
			if (v.ownerId == p.ID && v.instantiated)
			{
				Object.Destroy(v.gameObject);
			}
		}
		Callback("OnPhotonPlayerDisconnected", p);
		if (currentRoom.masterClientId == p.ID)
		{
			PickMaster(currentRoom);
			Callback("OnMasterClientSwitched", masterClient);
		}
	}

	// host side: a remote player's PhotonNetwork.Instantiate arriving here (ownerId 0 for a scene object).
	public static GameObject InstantiateRemote(PhotonPlayer sender, int ownerId, string prefabName, Vector3 position, Quaternion rotation, object[] data)
	{
		return DoInstantiate(sender, ownerId, prefabName, position, rotation, data);
	}

	// host side: forgets every state, for a fresh test.
	public static void HostReset()
	{
		offline = isConnected = isConnecting = false;
		currentRoom = null;
		localPlayer = new PhotonPlayer(true, -1, "");
		pending.Clear();
		sentToOthers.Clear();
		serverRooms.Clear();
		lastSerialized.Clear();
		lastViewId.Clear();
		gameVersion = null;
		InstantiateInRoomOnly = autoJoinLobby = true;
		sendRate = 20;
		sendRateOnSerialize = 10;
	}

	internal static PhotonPlayer FindPlayer(int id)
	{
		if (currentRoom == null)
		{
			return id == localPlayer.ID ? localPlayer : null;
		}
		return currentRoom.players.Find(p => p.ID == id);
	}

	// Sends a Photon callback to every MonoBehaviour of the active objects that declares it (with the value, or none).
	internal static void Callback(string name, params object[] args)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
		{
			UnityEngine.MonoBehaviour mb = o as UnityEngine.MonoBehaviour;
			if (mb != null && mb.gameObject.activeInHierarchy)
			{
				Message(mb, name, args);
			}
		}
	}

	internal static void Message(UnityEngine.MonoBehaviour mb, string name, object[] args)
	{
		MethodInfo m = FindMethod(mb, name, false, args, null, out object[] call);
		if (m != null)
		{
			Run(mb, m, call);
		}
	}

	static void Run(UnityEngine.MonoBehaviour mb, MethodInfo m, object[] call)
	{
		object r;
		try
		{
			r = m.Invoke(mb, call);
		}
		catch (TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			throw;
		}
		if (r is IEnumerator)
		{
			mb.StartCoroutine((IEnumerator)r);
		}
	}

	// Finds a method by name on the object's class or its bases, binding the arguments (plus an optional PhotonMessageInfo for RPCs).
	static MethodInfo FindMethod(UnityEngine.MonoBehaviour mb, string name, bool rpc, object[] args, PhotonMessageInfo? info, out object[] call)
	{
		MethodInfo none = null;
		for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != name || (rpc && !m.IsDefined(typeof(RPC), true)))
				{
					continue;
				}
				ParameterInfo[] ps = m.GetParameters();
				if (Fits(ps, ps.Length, args))
				{
					call = args;
					return m;
				}
				if (rpc && ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo) && Fits(ps, args.Length, args))
				{
					call = new object[args.Length + 1];
					args.CopyTo(call, 0);
					call[args.Length] = info.Value;
					return m;
				}
				if (rpc && ps.Length >= 1 && ps[0].ParameterType == typeof(object[]) && (ps.Length == 1 || ps[1].ParameterType == typeof(PhotonMessageInfo) && ps.Length == 2))
				{
					call = ps.Length == 1 ? new object[] { args } : new object[] { args, info.Value };
					return m;
				}
				if (!rpc && ps.Length == 0)
				{
					none = m;
				}
			}
		}
		call = new object[0];
		return none;
	}

	static bool Fits(ParameterInfo[] ps, int count, object[] args)
	{
		if (count != args.Length)
		{
			return false;
		}
		for (int i = 0; i < count; i++)
		{
			Type pt = ps[i].ParameterType;
			if (args[i] == null ? pt.IsValueType : !pt.IsInstanceOfType(args[i]))
			{
				return false;
			}
		}
		return true;
	}

	static void CallSerialize(PhotonView view, PhotonStream stream, PhotonMessageInfo info)
	{
		UnityEngine.MonoBehaviour observed = view.observed as UnityEngine.MonoBehaviour;
		UnityEngine.MonoBehaviour[] all = observed != null ? new UnityEngine.MonoBehaviour[] { observed } : view.GetComponents<UnityEngine.MonoBehaviour>();
		foreach (UnityEngine.MonoBehaviour mb in all)
		{
			Message(mb, "OnPhotonSerializeView", new object[] { stream, info });
		}
	}

	static GameObject DoInstantiate(PhotonPlayer sender, int ownerId, string prefabName, Vector3 position, Quaternion rotation, object[] data)
	{
		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("PhotonNetwork: no prefab in Resources at " + prefabName + ".");
			return null;
		}
		GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
		PhotonView[] views = go.GetComponentsInChildren<PhotonView>();
		foreach (PhotonView v in views)
		{
			int n;
			lastViewId.TryGetValue(ownerId, out n);
			lastViewId[ownerId] = ++n;
			v.viewID = ownerId * 1000 + n;
			v.ownerId = ownerId;
			v.instantiated = true;
			v.instantiationData = data;
		}
		if (views.Length > 0)
		{
			PhotonMessageInfo info = new PhotonMessageInfo(sender, time, views[0]);
			foreach (UnityEngine.MonoBehaviour mb in go.GetComponents<UnityEngine.MonoBehaviour>())
			{
				Message(mb, "OnPhotonInstantiate", new object[] { info });
			}
		}
		return go;
	}

	static void SentInstantiate(GameObject go, string prefabName, Vector3 position, Quaternion rotation, object[] data)
	{
		if (go != null && !offline)
		{
			Record(go.GetComponent<PhotonView>(), "Instantiate", new object[] { prefabName, position, rotation, data }, PhotonTargets.Others, null);
		}
	}

	static void Record(PhotonView view, string method, object[] args, PhotonTargets targets, PhotonPlayer to)
	{
		sentToOthers.Add(new SentRpc { view = view, viewID = view == null ? 0 : view.viewID, method = method, args = args, targets = targets, targetPlayer = to });
	}

	static Room LocalRoom(string name, int maxPlayers)
	{
		Room r = new Room(name, maxPlayers);
		Enter(r);
		return r;
	}

	static void Setup(Room r, bool visible, bool open, Hashtable props, string[] lobbyProps)
	{
		r.visible = visible;
		r.open = open;
		r.propertiesListedInLobby = lobbyProps ?? new string[0];
		if (props != null)
		{
			r.customProperties.Merge(props);
		}
	}

	static void Enter(Room r)
	{
		localPlayer.ID = r.nextActorId++;
		r.players.Add(localPlayer);
		if (FindInRoom(r, r.masterClientId) == null)
		{
			PickMaster(r);
		}
		currentRoom = r;
	}

	static PhotonPlayer FindInRoom(Room r, int id)
	{
		return r.players.Find(p => p.ID == id);
	}

	static void PickMaster(Room r)
	{
		int low = int.MaxValue;
		foreach (PhotonPlayer p in r.players)
		{
			low = Math.Min(low, p.ID);
		}
		r.masterClientId = low == int.MaxValue ? 0 : low;
	}

	static void LeaveServerRoom()
	{
		if (currentRoom == null)
		{
			return;
		}
		currentRoom.players.Remove(localPlayer);
		if (currentRoom.players.Count == 0)
		{
			serverRooms.Remove(currentRoom);
		}
		else if (currentRoom.masterClientId == localPlayer.ID)
		{
			PickMaster(currentRoom);
		}
		currentRoom = null;
		localPlayer.ID = -1;
	}

	static Room FindServerRoom(string name)
	{
		return serverRooms.Find(r => r.name == name && r.version == gameVersion);
	}

	// Runs an action on the next frame (the way server answers arrive after the call returns).
	static void Later(Action a)
	{
		pending.Add(a);
		EnsureHandler();
	}

	static void EnsureHandler()
	{
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
	}

	internal static void Tick()
	{
		List<Action> now = pending;
		pending = new List<Action>();
		foreach (Action a in now)
		{
			a();
		}
		// Owned observed views write their state sendRateOnSerialize times a second while others share the room.
		if (!offline && currentRoom != null && currentRoom.players.Count > 1 && Time.time >= nextSerialize)
		{
			nextSerialize = Time.time + 1f / Mathf.Max(1, sendRateOnSerialize);
			foreach (Object o in Object.FindObjectsOfType(typeof(PhotonView)))
			{
				PhotonView v = (PhotonView)o;
				if (v.isMine && v.observed != null)
				{
					PhotonStream w = new PhotonStream(true, null);
					CallSerialize(v, w, new PhotonMessageInfo(localPlayer, time, v));
					// The written values are only stored for a test to read. PUN would send them
					// to the other players, and here no remote copy reads them unless a test calls
					// SerializeView.
					lastSerialized[v.viewID] = w.ToArray();
				}
			}
		}
	}
}

// The hidden object whose Update delivers the queued callbacks.
internal class PhotonHandler : MonoBehaviour
{
	void Update()
	{
		PhotonNetwork.Tick();
	}
}
