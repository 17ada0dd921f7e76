// Stand-in for Photon PUN: PhotonPlayer, RoomInfo, Room, Hashtable, ToStringFull and GizmoType.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
	// A dictionary whose indexer reads null for a missing key.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object v;
				return TryGetValue(key, out v) ? v : null;
			}
			set { base[key] = value; }
		}

		// Copies the given entries in; a null value removes the key.
		internal void Merge(Hashtable changes)
		{
			foreach (KeyValuePair<object, object> e in new List<KeyValuePair<object, object>>(changes))
			{
				if (e.Value == null)
				{
					Remove(e.Key);
				}
				else
				{
					base[e.Key] = e.Value;
				}
			}
		}
	}
}

namespace ExitGames.Client.GUI
{
	public enum GizmoType { WireSphere, Sphere, WireCube, Cube }
}

public static class Extensions
{
	// "{key=value, key=value}", the shape the game's restore code parses back.
	public static string ToStringFull(this IDictionary origin)
	{
		StringBuilder sb = new StringBuilder("{");
		IDictionaryEnumerator e = origin.GetEnumerator();
		while (e.MoveNext())
		{
			if (sb.Length > 1)
			{
				sb.Append(", ");
			}
			sb.Append(e.Key).Append('=').Append(e.Value);
		}
		return sb.Append('}').ToString();
	}
}

public class PhotonPlayer
{
	public readonly bool isLocal;
	public int ID { get; internal set; }
	public string name { get; set; }
	public Hashtable customProperties { get; internal set; }

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		ID = actorID;
		this.name = name;
		customProperties = new Hashtable();
	}

	public bool isMasterClient
	{
		get { return PhotonNetwork.room != null && PhotonNetwork.room.masterClientId == ID; }
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
		{
			return;
		}
		customProperties.Merge(propertiesToSet);
		PhotonNetwork.Callback("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, propertiesToSet });
	}

	public override string ToString()
	{
		return string.IsNullOrEmpty(name) ? "#" + ID : name;
	}
}

public class RoomInfo
{
	public string name { get; protected internal set; }
	public int maxPlayers { get; protected internal set; }
	public bool open { get; protected internal set; }
	public bool visible { get; protected internal set; }
	public Hashtable customProperties { get; protected internal set; }
	public int playerCount { get { return players.Count; } }

	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int masterClientId;
	internal int nextActorId = 1;
	internal string version;

	public override string ToString()
	{
		return "Room '" + name + "' " + playerCount + "/" + maxPlayers + (open ? " open" : " closed");
	}
}

public class Room : RoomInfo
{
	// host side: a test may make server rooms (added to PhotonNetwork.serverRooms, with version = the game version it lists).
	public Room(string roomName, int maxPlayers)
	{
		name = roomName;
		this.maxPlayers = maxPlayers;
		open = visible = true;
		customProperties = new Hashtable();
		propertiesListedInLobby = new string[0];
		version = PhotonNetwork.gameVersion;
	}

	public new int maxPlayers { get { return base.maxPlayers; } set { base.maxPlayers = value; } }
	public new bool open { get { return base.open; } set { base.open = value; } }
	public new bool visible { get { return base.visible; } set { base.visible = value; } }
	public string[] propertiesListedInLobby { get; set; }

	// host side: adds another player to this room (its master if it is the first one).
	public PhotonPlayer AddPlayer(string playerName)
	{
		PhotonPlayer p = new PhotonPlayer(false, nextActorId++, playerName);
		players.Add(p);
		if (players.Count == 1)
		{
			masterClientId = p.ID;
		}
		return p;
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
		{
			return;
		}
		customProperties.Merge(propertiesToSet);
		PhotonNetwork.Callback("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
	}
}
