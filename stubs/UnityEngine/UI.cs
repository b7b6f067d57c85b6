// Plain stand-in of Unity's UI, events and pointer events (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems), with only what the game's scripts and the host use. It draws nothing.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { calls?.Invoke(); }
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> calls;
		public void AddListener(UnityAction<T0> call) { calls += call; }
		public void RemoveListener(UnityAction<T0> call) { calls -= call; }
		public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
	}

	public class UnityEvent<T0, T1>
	{
		UnityAction<T0, T1> calls;
		public void AddListener(UnityAction<T0, T1> call) { calls += call; }
		public void Invoke(T0 arg0, T1 arg1) { calls?.Invoke(arg0, arg1); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Component, IPointerClickHandler
	{
		public bool interactable = true;
		public Image image;
		public UnityEvent onClick = new UnityEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			// Only interactable is checked here; Unity's Button also needs the left mouse button
			// and an active, enabled component.
			if (interactable)
				onClick.Invoke();
		}
	}

	public class InputField : Component
	{
		string value = "";
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();

		public string text
		{
			get { return value; }
			set
			{
				if (this.value == value)
					return;
				this.value = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : Component { }

	public class GridLayoutGroup : Component
	{
		public Vector2 cellSize;
	}

	public class Canvas : Component
	{
		/// <summary>
		/// Does nothing in this stub, while Unity's rebuilds the layout of every canvas at once.
		/// </summary>
		public static void ForceUpdateCanvases() { }
	}
}
