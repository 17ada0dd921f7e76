// Stand-in for the Unity engine: per-component data that a cloned component must not share with its original.
using System;

namespace UnityEngine
{
	// Instantiate copies field values; a holder remembers its component, so a clone that finds
	// its original's holder makes its own copy before changing anything.
	internal sealed class Owned<T> where T : class
	{
		readonly Component owner;
		readonly T value;

		Owned(Component owner, T value)
		{
			this.owner = owner;
			this.value = value;
		}

		internal static T Get(ref Owned<T> slot, Component owner, Func<T> make, Func<T, T> copy)
		{
			if (slot == null)
			{
				slot = new Owned<T>(owner, make());
			}
			else if (!ReferenceEquals(slot.owner, owner))
			{
				slot = new Owned<T>(owner, copy(slot.value));
			}
			return slot.value;
		}

		internal static void Set(ref Owned<T> slot, Component owner, T value)
		{
			slot = new Owned<T>(owner, value);
		}
	}
}
