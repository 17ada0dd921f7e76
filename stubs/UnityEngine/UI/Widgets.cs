// Stand-in for the Unity engine: UnityEngine.UI widgets that keep their values and fire their events (no drawing, no layout).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	static class EventSlot
	{
		// Instantiate copies a widget's fields, so a copy first sees its original's event: it makes
		// its own instead, without the listeners added from code (which Unity does not copy either).
		internal static T Of<T>(ref T slot, Component self) where T : UnityEventBase, new()
		{
			int id = self.GetInstanceID();
			if (slot == null || slot.ownerId != id)
			{
				slot = new T();
				slot.ownerId = id;
			}
			return slot;
		}
	}

	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string value = "";

		public string text
		{
			get { return value; }
			set { this.value = value ?? ""; }
		}
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class RawImage : MaskableGraphic { }

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		public bool IsInteractable()
		{
			return interactable;
		}
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent click;
		public ButtonClickedEvent onClick { get { return EventSlot.Of(ref click, this); } }

		void Press()
		{
			if (IsActive() && IsInteractable())
				onClick.Invoke();
		}

		/// <summary>
		/// Any click presses the button here; Unity's Button answers only the left mouse button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		ToggleEvent changed;
		public ToggleEvent onValueChanged { get { return EventSlot.Of(ref changed, this); } }
		bool on = true;

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				onValueChanged.Invoke(on);
			}
		}

		void Flip()
		{
			if (IsActive() && IsInteractable())
				isOn = !isOn;
		}

		/// <summary>
		/// Any click flips the toggle here; Unity's Toggle answers only the left mouse button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { Flip(); }
		public virtual void OnSubmit(BaseEventData eventData) { Flip(); }
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		SliderEvent changed;
		public SliderEvent onValueChanged { get { return EventSlot.Of(ref changed, this); } }
		float min = 0f, max = 1f, current;
		bool whole;

		public float minValue { get { return min; } set { min = value; Set(current); } }
		public float maxValue { get { return max; } set { max = value; Set(current); } }
		public bool wholeNumbers { get { return whole; } set { whole = value; Set(current); } }

		public float value
		{
			get { return whole ? Mathf.Round(current) : current; }
			set { Set(value); }
		}

		void Set(float v)
		{
			v = Mathf.Clamp(v, min, max);
			if (whole)
				v = Mathf.Round(v);
			if (current == v)
				return;
			current = v;
			onValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		ScrollEvent changed;
		public ScrollEvent onValueChanged { get { return EventSlot.Of(ref changed, this); } }
		float current;

		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (current == v)
					return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		OnChangeEvent changed;
		public OnChangeEvent onValueChanged { get { return EventSlot.Of(ref changed, this); } }
		public ContentType contentType;
		public int characterLimit;
		string current = "";

		public string text
		{
			get { return current; }
			set
			{
				// Here contentType is not applied, so every character is kept; Unity runs the text
				// through its content type's character validation when it is set.
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit)
					v = v.Substring(0, characterLimit);
				if (current == v)
					return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		// Layout is not computed here, so there is nothing to bring up to date.
		public static void ForceUpdateCanvases() { }
	}
}
