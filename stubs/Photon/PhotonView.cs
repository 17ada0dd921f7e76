// Stand-in for Photon PUN: PhotonView, Photon.MonoBehaviour, PhotonMessageInfo, PhotonStream and the [RPC] attribute.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
	// Marks a method that PhotonView.RPC may call.
	[System.AttributeUsage(System.AttributeTargets.Method)]
	public sealed class RPC : System.Attribute
	{
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		// The PhotonView on this object or the nearest parent.
		public PhotonView photonView
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					PhotonView v = t.GetComponent<PhotonView>();
					if (v != null)
					{
						return v;
					}
				}
				return null;
			}
		}
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	public int viewID;
	public int ownerId;
	public Component observed;
	public object[] instantiationData;
	internal bool instantiated;

	// The owner while in the room; null for a scene object or once the owner has left.
	public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }

	public bool isMine
	{
		get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; }
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.SendRpc(this, methodName, target, null, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (targetPlayer == null)
		{
			Debug.LogError("PhotonView.RPC " + methodName + ": no target player.");
			return;
		}
		PhotonNetwork.SendRpc(this, methodName, PhotonTargets.Others, targetPlayer, parameters);
	}
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		photonView = view;
	}
}

public class PhotonStream
{
	readonly bool write;
	readonly List<object> data;
	int next;

	public PhotonStream(bool write, object[] incoming)
	{
		this.write = write;
		data = incoming == null ? new List<object>() : new List<object>(incoming);
	}

	public bool isWriting { get { return write; } }
	public bool isReading { get { return !write; } }
	public int Count { get { return data.Count; } }

	public void SendNext(object obj)
	{
		if (write)
		{
			data.Add(obj);
		}
	}

	public object ReceiveNext()
	{
		return !write && next < data.Count ? data[next++] : null;
	}

	// host side: the values written.
	public object[] ToArray()
	{
		return data.ToArray();
	}
}
