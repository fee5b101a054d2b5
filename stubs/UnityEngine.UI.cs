// Stand-in for Unity's UI and event system (see UnityEngine.cs): the members src/ and HudCard use,
// and the host's pointer, which does one click or one whole drag per call.
using System;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public bool raycastTarget = true;
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		readonly TextGenerator m_generator = new TextGenerator();

		public TextGenerator cachedTextGenerator { get { return m_generator; } }

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			return new TextGenerationSettings { generationExtents = extents };
		}
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent
		{
			Action m_listeners;
			public void AddListener(Action call) { m_listeners += call; }
			public void Invoke() { if (m_listeners != null) m_listeners(); }
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

namespace UnityEngine.EventSystems
{
	using UnityEngine.UI;

	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler { void OnDrop(PointerEventData eventData); }

	/// <summary>The host's pointer. Each call says whether anything took it.</summary>
	public static class Pointer
	{
		/// <summary>Reaches a button only while it is active in the hierarchy and interactable.</summary>
		public static bool Click(string name)
		{
			GameObject go = GameObject.Find(name);
			Button button = go == null ? null : go.GetComponent<Button>();
			if (button == null || !button.interactable)
				return false;
			button.onClick.Invoke();
			return true;
		}

		/// <summary>
		/// Starts only on an active object with a drag handler whose graphic takes raycasts; the drop
		/// goes to the drop handler on the target (none when target is null), then the drag ends.
		/// </summary>
		public static bool Drag(string name, string target)
		{
			GameObject go = GameObject.Find(name);
			Graphic graphic = go == null ? null : go.GetComponent<Graphic>();
			if (graphic == null || !graphic.raycastTarget || go.GetComponent<IDragHandler>() == null)
				return false;
			GameObject to = target == null ? null : GameObject.Find(target);
			PointerEventData data = new PointerEventData { position = new Vector2(go.transform.position.x, go.transform.position.y) };
			go.GetComponent<IBeginDragHandler>().OnBeginDrag(data);
			if (to != null)
				data.position = new Vector2(to.transform.position.x, to.transform.position.y);
			go.GetComponent<IDragHandler>().OnDrag(data);
			if (to != null && to.GetComponent<IDropHandler>() != null)
				to.GetComponent<IDropHandler>().OnDrop(data);
			go.GetComponent<IEndDragHandler>().OnEndDrag(data);
			return true;
		}
	}
}
