// Stand-in for the Unity engine: coroutines and the things they wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;

		public bool isDone
		{
			get { return m_Done; }
		}

		public float progress
		{
			// Only 0 or 1 here; Unity reports values in between while an operation runs.
			get { return m_Done ? 1f : 0f; }
		}
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset
		{
			get { return m_Asset; }
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal object m_Wait;
		internal int m_YieldFrame;
		internal double m_ResumeAt;
		internal bool m_Done;
		internal List<Coroutine> m_Waiters;

		internal Coroutine() { }
	}

	internal enum Phase
	{
		Update,
		Fixed,
		EndOfFrame
	}

	internal static class Scheduler
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static void Reset()
		{
			s_Running.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null || owner == null)
			{
				Debug.LogError("Coroutine couldn't be started: no routine or no owner.");
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			c.m_Method = method;
			s_Running.Add(c);
			Advance(c);
			return c;
		}

		// Runs the routine to its next yield and records what it waits for.
		static void Advance(Coroutine c)
		{
			while (!c.m_Done)
			{
				bool more;
				try
				{
					more = c.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (c.m_Done)
					return;
				if (!more)
				{
					Finish(c);
					return;
				}
				object y = c.m_Routine.Current;
				c.m_Wait = y;
				c.m_YieldFrame = Time.frameCount;
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null)
					c.m_ResumeAt = Time.s_Time + wait.m_Seconds;
				if (y is IEnumerator && !(y is CustomYieldInstruction))
				{
					y = Start(c.m_Owner, (IEnumerator)y, null);
					c.m_Wait = y;
				}
				Coroutine child = y as Coroutine;
				if (child != null)
				{
					if (child.m_Done)
						continue;
					if (child.m_Waiters == null)
						child.m_Waiters = new List<Coroutine>();
					child.m_Waiters.Add(c);
				}
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			if (c.m_Waiters == null)
				return;
			foreach (Coroutine w in c.m_Waiters)
			{
				if (!w.m_Done && w.m_Wait == c)
					Advance(w);
			}
			c.m_Waiters = null;
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object w = c.m_Wait;
			if (w is Coroutine)
				return false;
			if (phase == Phase.Fixed)
				return w is WaitForFixedUpdate;
			if (phase == Phase.EndOfFrame)
				return w is WaitForEndOfFrame;
			if (w is WaitForFixedUpdate || w is WaitForEndOfFrame || Time.frameCount <= c.m_YieldFrame)
				return false;
			if (w is WaitForSeconds)
				return Time.s_Time + 1e-5 >= c.m_ResumeAt;
			CustomYieldInstruction custom = w as CustomYieldInstruction;
			if (custom != null)
			{
				try
				{
					return !custom.keepWaiting;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					return true;
				}
			}
			AsyncOperation op = w as AsyncOperation;
			if (op != null)
				return op.isDone;
			return true;
		}

		internal static void Resume(Phase phase)
		{
			if (s_Running.Count == 0)
				return;
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (!c.m_Done && Ready(c, phase))
					Advance(c);
			}
			s_Running.RemoveAll(c => c.m_Done);
		}

		internal static void Stop(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine, string method)
		{
			foreach (Coroutine c in s_Running)
			{
				if (!ReferenceEquals(c.m_Owner, owner))
					continue;
				if (c == coroutine || (routine != null && c.m_Routine == routine) || (method != null && c.m_Method == method))
					c.m_Done = true;
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Running)
			{
				if (ReferenceEquals(c.m_Owner, owner))
					c.m_Done = true;
			}
		}
	}
}
