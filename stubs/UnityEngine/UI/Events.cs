// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent and UnityAction), listeners called in order on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		[NonSerialized]
		List<Delegate> listeners;
		// The instance id of the widget that made this event (see UnityEngine.UI.EventSlot).
		internal int ownerId;

		protected void Add(Delegate d)
		{
			if (d == null)
				return;
			if (listeners == null)
				listeners = new List<Delegate>();
			listeners.Add(d);
		}

		protected void Remove(Delegate d)
		{
			if (listeners != null)
				listeners.Remove(d);
		}

		public void RemoveAllListeners()
		{
			listeners = null;
		}

		// Copy first, so a listener may add or remove listeners while the event runs.
		protected Delegate[] Snapshot()
		{
			return listeners == null ? new Delegate[0] : listeners.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			foreach (Delegate d in Snapshot())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Snapshot())
				((UnityAction<T0>)d)(arg0);
		}
	}
}
