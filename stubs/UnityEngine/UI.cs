// Stands in for the Unity engine's UI: UnityEngine.UI graphics, buttons, grid layout and raycaster,
// UnityEngine.EventSystems and UnityEngine.Events.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
	public class RectOffset
	{
		public int left, right, top, bottom;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	//UI components get a RectTransform when added
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour { }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public enum EventTriggerType { BeginDrag = 13, EndDrag = 14 }

	public class EventTrigger : MonoBehaviour
	{
		public List<Entry> triggers = new List<Entry>();

		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;

		//the screen rectangle: sizeDelta scaled, around the world (= screen) position
		internal bool Holds(Vector2 p)
		{
			Vector3 c = transform.position, s = Vector3.Scale(rectTransform.sizeDelta, transform.lossyScale);
			return Mathf.Abs(p.x - c.x) <= Mathf.Abs(s.x) / 2 && Mathf.Abs(p.y - c.y) <= Mathf.Abs(s.y) / 2;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public struct SpriteState
	{
		public Sprite pressedSprite;
	}

	public class Selectable : UIBehaviour
	{
		Image img;
		public bool interactable = true;
		public SpriteState spriteState;
		public Image image { get => img ?? GetComponent<Image>(); set => img = value; }
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	//columns of constraintCount centred on the grid, rows from padding.top below its top edge
	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize = new Vector2(100, 100), spacing;
		public RectOffset padding = new RectOffset();
		/// <summary>
		/// Always used as a fixed column count, as if the constraint were FixedColumnCount; this
		/// stub has no constraint setting, while Unity's default constraint is Flexible.
		/// </summary>
		public int constraintCount = 2;
		public GridLayoutGroup() { Player.grids.Add(this); }

		internal void Layout()
		{
			RectTransform r = (RectTransform)transform;
			float left = -(constraintCount * cellSize.x + (constraintCount - 1) * spacing.x - padding.left + padding.right) / 2;
			int i = 0;
			foreach (Transform k in r.kids)
				if (k.gameObject.activeSelf)
				{
					int col = i % constraintCount, row = i++ / constraintCount;
					k.localPosition = new Vector3(left + col * (cellSize.x + spacing.x) + cellSize.x / 2, r.sizeDelta.y / 2 - padding.top - row * (cellSize.y + spacing.y) - cellSize.y / 2, 0);
					if (k is RectTransform kr)
						kr.sizeDelta = cellSize;
				}
		}
	}

	//the active Texts and Images below its object that hold the point, topmost (last drawn) first
	public class GraphicRaycaster : UIBehaviour
	{
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			List<RaycastResult> hits = new List<RaycastResult>();
			Collect(transform, eventData.position, hits);
			hits.Reverse();
			resultAppendList.AddRange(hits);
		}

		static void Collect(Transform t, Vector2 p, List<RaycastResult> hits)
		{
			if (!t.gameObject.activeSelf)
				return;
			// A Graphic that is disabled still counts and no raycastTarget flag is checked, while
			// Unity's raycaster skips disabled graphics and those with raycastTarget off.
			foreach (Component c in t.gameObject.comps)
				if (c is Graphic g && g.Holds(p))
					hits.Add(new RaycastResult { gameObject = t.gameObject });
			foreach (Transform k in t.kids)
				Collect(k, p, hits);
		}
	}
}
