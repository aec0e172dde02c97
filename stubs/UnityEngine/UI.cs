// Stand-in for Unity's UI, events and event system: controls hold their state and raise their events; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal UnityEventBase CopyFor(Dictionary<Object, Object> map) { return (UnityEventBase)Activator.CreateInstance(GetType()); }
		public abstract void RemoveAllListeners();
		public abstract int GetListenerCount();
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public override void RemoveAllListeners() { calls.Clear(); }
		public override int GetListenerCount() { return calls.Count; }
		public void Invoke() { foreach (var c in calls.ToList()) c(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public override void RemoveAllListeners() { calls.Clear(); }
		public override int GetListenerCount() { return calls.Count; }
		public void Invoke(T0 arg) { foreach (var c in calls.ToList()) c(arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
	}
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		/// <summary>
		/// Image does not override this here, so it leaves the size alone, while Unity's Image
		/// sizes its rect to its sprite.
		/// </summary>
		public virtual void SetNativeSize() { }
	}
	public class MaskableGraphic : Graphic { }


	public class Text : MaskableGraphic
	{
		string value = "";
		public virtual string text { get { return value; } set { this.value = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray, colorMultiplier = 1, fadeDuration = 0.1f }; } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		bool on;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(on);
			}
		}
	}

	public class Slider : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		public class SliderEvent : UnityEvent<float> { }
		float current, min, max = 1f;
		public float minValue { get { return min; } set { min = value; this.value = current; } }
		public float maxValue { get { return max; } set { max = value; this.value = current; } }
		public bool wholeNumbers { get; set; }
		public Direction direction { get; set; }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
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
		/// <summary>
		/// includeRectLayouts is ignored and only the direction changes, while Unity can also flip
		/// the slider's rect layout.
		/// </summary>
		public void SetDirection(Direction d, bool includeRectLayouts) { direction = d; }
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		string value = "";
		public string text
		{
			get { return value; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == this.value) return;
				this.value = v;
				onValueChanged.Invoke(v);
			}
		}
		public int characterLimit { get; set; }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		/// <summary>Typing a whole entry: sets the text and ends the edit.</summary>
		public void Type(string input) { text = input; onEndEdit.Invoke(text); }
	}

	public class Shadow : UIBehaviour
	{
	}
}

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
		/// <summary>
		/// cam is ignored and the point is mapped with InverseTransformPoint alone, while Unity
		/// projects the point through the camera when one is given.
		/// </summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 local = rect.InverseTransformPoint(screenPoint);
			return rect.rect.Contains(local);
		}
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest { }
}
