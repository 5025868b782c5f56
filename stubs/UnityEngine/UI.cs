// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, RectTransform): plain state and events on
// screen-space overlay canvases, where a RectTransform's position is its screen point. No renderer.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener (UnityAction a) { listeners.Add(a); }
		public void Invoke () { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener (UnityAction<T0> a) { listeners.Add(a); }
		public void Invoke (T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
	}
}

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public Vector2 sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f);
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
		public void SetSizeWithCurrentAnchors (Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
		}
	}

	public class Canvas : Behaviour { }

	public static class RectTransformUtility
	{
		/// <summary>
		/// The camera argument is ignored and the result is always true; Unity uses the camera for
		/// canvases that are not overlays and returns false when the point's ray misses the
		/// rectangle's plane.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle (RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			return true;
		}
		/// <summary>
		/// Returns the rect as it is; Unity rounds it to whole screen pixels.
		/// </summary>
		public static Rect PixelAdjustRect (RectTransform rect, Canvas canvas) { return rect.rect; }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } }
		public bool IsInteractable () { return interactable && enabled; }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool value;
		/// <summary>Raises onValueChanged when the value changes, as the engine's toggle does.</summary>
		public bool isOn
		{
			get { return value; }
			set { if (this.value == value) return; this.value = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0, maxValue = 1;
		public bool wholeNumbers;
		float current;
		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		public float size = 0.2f;
	}

	public class Dropdown : Selectable
	{
		[Serializable] public class OptionData
		{
			public string text;
			public OptionData () { }
		}
		[Serializable] public class DropdownEvent : UnityEvent<int> { }
		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		int current;
		public int value
		{
			get { return current; }
			set
			{
				int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
		public void ClearOptions () { options.Clear(); }
	}
}
