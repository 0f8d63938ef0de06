// Stand-in for UnityEngine.UI and UnityEngine.Events: UI components as state holders, events. Not the real UnityEngine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	// A call set up in the scene (Unity's persistent listener): target object and method name, copied by Instantiate.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public string stringArgument;
		public bool hasArgument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		public int GetPersistentEventCount() => m_PersistentCalls.Count;
		public Object GetPersistentTarget(int index) => m_PersistentCalls[index].target;
		public string GetPersistentMethodName(int index) => m_PersistentCalls[index].methodName;
		// host/scene helper: what the inspector's "On Click ()" list holds
		public void AddPersistentListener(Object target, string methodName) => m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		public void AddPersistentListener(Object target, string methodName, string argument) => m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, stringArgument = argument, hasArgument = true });
		/// <summary>
		/// Only a fixed string argument is kept per call here. Unity's persistent calls can also
		/// carry int, float, bool and Object arguments.
		/// </summary>
		protected void InvokePersistent(object arg)
		{
			foreach (var call in m_PersistentCalls.ToArray())
			{
				if (!call.target) continue;
				object a = call.hasArgument ? call.stringArgument : arg;
				var m = Messages.Find(call.target.GetType(), call.methodName, a, true);
				if (m == null) { Debug.LogError("Missing method " + call.methodName + " on " + call.target); continue; }
				Messages.Invoke(call.target, m, a);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke()
		{
			InvokePersistent(null);
			foreach (var l in listeners.ToArray()) l();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0);
			foreach (var l in listeners.ToArray()) l(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	/// <summary>
	/// Only Drag exists here. Unity's EventTriggerType lists many pointer, selection and submit
	/// events.
	/// </summary>
	public enum EventTriggerType { Drag }
	public class BaseEventData { }

	// The inspector's event entries on a UI object; the host's `drag` calls OnDrag.
	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
		public List<Entry> triggers = new List<Entry>();
		public virtual void OnDrag(BaseEventData eventData)
		{
			foreach (var entry in triggers) if (entry.eventID == EventTriggerType.Drag) entry.callback.Invoke(eventData);
		}
	}
}

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public int sortingOrder;
		public Camera worldCamera;
		public float scaleFactor = 1;
		public bool overrideSorting;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public Material material;
		public bool raycastTarget = true;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		public RectTransform rectTransform => transform as RectTransform;
		public Canvas canvas => GetComponentInParent<Canvas>();
	}

	public abstract class MaskableGraphic : Graphic { public bool maskable = true; }

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public int fontSize = 14;
		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1;
		public Type type;
		public FillMethod fillMethod;
		public bool preserveAspect, fillClockwise = true;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		/// <summary>
		/// Shares m_Sprite with sprite in this stub, so setting it replaces sprite. Unity keeps a
		/// separate override that falls back to sprite when it is null.
		/// </summary>
		public Sprite overrideSprite { get => m_Sprite; set => m_Sprite = value; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	public class Selectable : UIBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		[SerializeField] bool m_Interactable = true;
		public Graphic targetGraphic;
		public Transition transition = Transition.ColorTint;
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable) return false;
				if (g != null && g.enabled && g.ignoreParentGroups) break;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
		// what a tap does
		public void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] float m_Value;
		public float minValue, maxValue = 1;
		public bool wholeNumbers;
		public RectTransform fillRect, handleRect;
		public SliderEvent onValueChanged = new SliderEvent();
		public float value
		{
			get => m_Value;
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue { get => Mathf.InverseLerp(minValue, maxValue, m_Value); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		[SerializeField] Vector2 m_NormalizedPosition = new Vector2(0, 1);
		/// <summary>
		/// This stub only stores the value and fires onValueChanged on every set, equal values
		/// included. Unity moves the content and reports changes from its own update.
		/// </summary>
		public Vector2 normalizedPosition { get => m_NormalizedPosition; set { m_NormalizedPosition = value; onValueChanged.Invoke(value); } }
		public float horizontalNormalizedPosition { get => m_NormalizedPosition.x; set => normalizedPosition = new Vector2(value, m_NormalizedPosition.y); }
		public float verticalNormalizedPosition { get => m_NormalizedPosition.y; set => normalizedPosition = new Vector2(m_NormalizedPosition.x, value); }
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[SerializeField] string m_Text = "";
		public int characterLimit;
		public Text textComponent;
		public Graphic placeholder;
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		/// <summary>
		/// Always false here, while Unity reports whether the field is being edited.
		/// </summary>
		public bool isFocused => false;
		/// <summary>
		/// characterLimit is ignored here, and onValueChanged fires even when the text is
		/// unchanged. Unity trims the text to the limit and skips an equal value.
		/// </summary>
		public string text { get => m_Text; set { m_Text = value ?? ""; if (textComponent != null) textComponent.text = m_Text; onValueChanged.Invoke(m_Text); } }
	}
}
