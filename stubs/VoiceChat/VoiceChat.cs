// Stand-in for the VoiceChat plug-in: no microphone audio is captured or played; a recorder sends only the packets a test feeds it.
using System;
using System.IO;
using UnityEngine;

namespace VoiceChat
{
	[Serializable]
	public struct VoiceChatPacket
	{
		public int NetworkId;
		public int Length;
		public byte[] Data;
	}

	public class VoiceChatRecorder : MonoBehaviour
	{
		static VoiceChatRecorder instance;

		// One silent device, so recording can start; it never produces a sample.
		static readonly string[] devices = { "Silent" };

		public bool transmit;

		public event Action<VoiceChatPacket> NewSample;

		public static VoiceChatRecorder Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<VoiceChatRecorder>();
				}
				if (instance == null)
				{
					instance = new GameObject("VoiceChatRecorder").AddComponent<VoiceChatRecorder>();
				}
				return instance;
			}
		}

		public byte NetworkId { get; set; }
		public string Device { get; set; }
		public bool IsRecording { get; private set; }

		public string[] AvailableDevices
		{
			get { return (string[])devices.Clone(); }
		}

		public void StartRecording()
		{
			IsRecording = Device != null;
		}

		public void StopRecording()
		{
			IsRecording = false;
		}

		// host side: only a test calls this (a sample "recorded" while transmitting)
		public void TestFeedPacket(VoiceChatPacket packet)
		{
			if (IsRecording && transmit && NewSample != null)
			{
				packet.NetworkId = NetworkId;
				NewSample(packet);
			}
		}
	}

	public class VoiceChatPlayer : MonoBehaviour
	{
		// host side: what has arrived; nothing is played aloud.
		public int PacketsReceived { get; private set; }

		public void OnNewSample(VoiceChatPacket packet)
		{
			PacketsReceived++;
		}
	}

	// Packs a VoiceChatPacket into bytes for an RPC and back.
	public static class Utils
	{
		public static byte[] Serialize(VoiceChatPacket packet)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			byte[] data = packet.Data ?? new byte[0];
			w.Write(packet.NetworkId);
			w.Write(packet.Length);
			w.Write(data.Length);
			w.Write(data);
			return ms.ToArray();
		}

		public static T Deserialize<T>(byte[] array) where T : struct
		{
			if (typeof(T) != typeof(VoiceChatPacket))
			{
				throw new NotSupportedException("Only VoiceChatPacket is serialized");
			}
			BinaryReader r = new BinaryReader(new MemoryStream(array));
			VoiceChatPacket packet = new VoiceChatPacket();
			packet.NetworkId = r.ReadInt32();
			packet.Length = r.ReadInt32();
			packet.Data = r.ReadBytes(r.ReadInt32());
			return (T)(object)packet;
		}
	}
}
