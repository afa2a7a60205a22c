// Stand-in for the NGUI widget library: panels, scroll views, grids, tables and the event cameras.
// Nothing is drawn: layout keeps the order of the children (as their positions) and the scroll
// offsets, as far as the game reads them; the event cameras take the finger to the widgets.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>A panel: the visible area of a scroll view, moved by its clip offset.</summary>
public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	/// <summary>Runs whenever the clip offset changes.</summary>
	public OnClippingMoved onClipMove;

	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	/// <summary>The four corners of the visible area in world space (bottom-left, top-left, top-right,
	/// bottom-right): a screen-sized area around the clip offset.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			float hw = Screen.width * 0.5f;
			float hh = Screen.height * 0.5f;
			float cx = mClipOffset.x;
			float cy = mClipOffset.y;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(cx - hw, cy - hh, 0f)),
				t.TransformPoint(new Vector3(cx - hw, cy + hh, 0f)),
				t.TransformPoint(new Vector3(cx + hw, cy + hh, 0f)),
				t.TransformPoint(new Vector3(cx + hw, cy - hh, 0f)),
			};
		}
	}
}

/// <summary>A scroll view: its content moves inside its panel.</summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;

	Vector3 mStartPosition;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake() { mStartPosition = transform.localPosition; }

	/// <summary>Press or release of a drag on the view; no drag is made in this stand-in.</summary>
	public void Press(bool pressed) { }

	/// <summary>Moves the content back to where it started (and stops a running spring).</summary>
	public void ResetPosition()
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
		Vector3 moved = transform.localPosition - mStartPosition;
		transform.localPosition = mStartPosition;
		UIPanel p = panel;
		if (p != null) p.clipOffset = p.clipOffset + new Vector2(moved.x, moved.y);
	}
}

/// <summary>Moves a scroll view's panel towards target a little each frame, then switches itself off.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)Math.Exp(-strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset = p.clipOffset - new Vector2(after.x - before.x, after.y - before.y);
	}
}

/// <summary>Lays its active children out in cells, one after another in the order of the hierarchy.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Set to lay the children out at the next frame.</summary>
	public bool repositionNow = false;

	public static int SortByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }
	public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
	public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

	void Update()
	{
		if (repositionNow) Reposition();
	}

	/// <summary>The active children in the order they are laid out.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (c.gameObject.activeSelf) list.Add(c);
		}
		return list;
	}

	public void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; ++i)
		{
			Vector3 p = list[i].localPosition;
			list[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(i * cellWidth, 0f, p.z)
				: new Vector3(0f, -i * cellHeight, p.z);
		}
	}
}

/// <summary>Lays its active children out in a row (optionally sorted by name), as NGUI's table with no column count:
/// each child a cell of NGUI's default widget size, 100 by 100 (nothing is drawn, so the widgets keep that size).</summary>
public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }
	public enum Sorting { None, Alphabetic }

	const float CellSize = 100f;

	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	/// <summary>Set to lay the children out at the next frame.</summary>
	public bool repositionNow = false;

	void Update()
	{
		if (repositionNow) Reposition();
	}

	/// <summary>The active children in the order they are laid out.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (c.gameObject.activeSelf) list.Add(c);
		}
		if (sorting == Sorting.Alphabetic) list = list.OrderBy(c => c.name, StringComparer.Ordinal).ToList();
		return list;
	}

	public void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; ++i)
		{
			Vector3 p = list[i].localPosition;
			list[i].localPosition = new Vector3(i * CellSize, 0f, p.z);
		}
	}
}

/// <summary>Sets the camera's viewport between two corner objects; nothing is drawn, so the corners are only kept.</summary>
public class UIViewport : MonoBehaviour
{
	public Transform topLeft;
	public Transform bottomRight;
}

/// <summary>An event camera: NGUI's on the widgets' camera, or on a world camera for the objects it takes events for. The
/// first one enabled takes the finger (Input) each frame: it casts it from each event camera in turn onto the colliders of
/// the layers that camera takes events for (eventReceiverMask), keeps the first hit (lastHit) and sends NGUI's messages:
/// OnPress(true) to what the finger goes down on, OnDrag(delta) to that pressed object while the finger moves, and where
/// the finger lifts OnPress(false) to the pressed object, then OnClick to it when the finger is still on it, else
/// OnDrop(the pressed object) to what the finger is on.</summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public GameObject pressed;
	}

	static readonly List<UICamera> mList = new List<UICamera>();

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static RaycastHit lastHit;
	/// <summary>The camera whose ray made the last hit.</summary>
	public static Camera currentCamera;
	/// <summary>Where the finger is, or was last, on the screen.</summary>
	public static Vector2 lastTouchPosition;

	/// <summary>The layers whose colliders this camera takes events for.</summary>
	public int eventReceiverMask = -1;

	/// <summary>The camera of the first enabled UI camera; null when there is none.</summary>
	public static Camera mainCamera { get { return mList.Count > 0 ? mList[0].GetComponent<Camera>() : null; } }

	public static bool IsPressed(GameObject go)
	{
		return go != null && currentTouch.pressed == go;
	}

	void OnEnable() { mList.Add(this); }
	void OnDisable() { mList.Remove(this); }

	void Update()
	{
		if (mList[0] != this || Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		Vector2 delta = touch.position - lastTouchPosition;
		lastTouchPosition = touch.position;
		GameObject hit = Raycast(touch.position) ? lastHit.collider.gameObject : null;
		GameObject pressed = currentTouch.pressed;
		if (touch.phase == TouchPhase.Began)
		{
			currentTouch.pressed = hit;
			Notify(hit, "OnPress", true);
		}
		else if (touch.phase == TouchPhase.Moved) Notify(pressed, "OnDrag", delta);
		else if (touch.phase == TouchPhase.Ended)
		{
			currentTouch.pressed = null;
			Notify(pressed, "OnPress", false);
			if (hit == pressed) Notify(hit, "OnClick", null);
			else Notify(hit, "OnDrop", pressed);
		}
	}

	static bool Raycast(Vector2 point)
	{
		foreach (UICamera c in mList)
		{
			Camera cam = c.GetComponent<Camera>();
			if (Physics.Raycast(cam.ScreenPointToRay(point), out lastHit, float.MaxValue, c.eventReceiverMask))
			{
				currentCamera = cam;
				return true;
			}
		}
		return false;
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A growable list whose element count is size.</summary>
public class BetterList<T>
{
	readonly List<T> mItems = new List<T>();

	public int size { get { return mItems.Count; } }

	public T this[int i] { get { return mItems[i]; } set { mItems[i] = value; } }

	public void Add(T item) { mItems.Add(item); }
	public void Clear() { mItems.Clear(); }
	public void Sort(Comparison<T> comparer) { mItems.Sort(comparer); }
}
