/*
 * Zoom and scroll of the game board from the input, read each frame: two fingers pinch-zoom about
 * their centre, one finger or the mouse drags the board while allowScroll is set, and a double
 * click or tap asks for a reset. It moves nothing itself: onZoomChanged reports the position offset
 * and the new zoom, and the listener applies them to the board (target, whose position the pinch
 * centre is measured against).
 */
using UnityEngine;
using UnityEngine.Events;

public class PinchZoomController : MonoBehaviour
{
	[System.Serializable]
	public class ZoomEvent : UnityEvent<Vector3, float> { }

	public Transform target;
	public float minValue = 0.5f;
	public float maxValue = 2f;
	public bool allowScroll;
	[Tooltip("Pixels a press must move before it scrolls")]
	public float dragThreshold = 10f;
	public float doubleClickTime = 0.4f;

	public ZoomEvent onZoomChanged = new ZoomEvent();
	public UnityEvent onPinchEnded = new UnityEvent();
	public UnityEvent onDoubleClick = new UnityEvent();

	[HideInInspector]
	public bool isScrolling;

	private float _zoom = 1f;
	public float zoom
	{
		get { return _zoom; }
		set { SetZoom(value, Vector3.zero); }
	}

	private bool pressed, pinching, moved, twoTouches;
	private Vector2 pressPos, lastPos, lastTouch0, lastTouch1;
	private float lastClickTime = -10f;
	private Vector2 lastClickPos;

	void Awake()
	{
		if (target == null)
			target = transform;
	}

	private void SetZoom(float value, Vector3 offset)
	{
		value = Mathf.Clamp(value, minValue, maxValue);
		if (value == _zoom && offset == Vector3.zero)
			return;
		_zoom = value;
		onZoomChanged.Invoke(offset, _zoom);
	}

	private Vector3 ToWorld(Vector2 screen)
	{
		Vector3 w = Camera.main.ScreenToWorldPoint(screen);
		w.z = 0;
		return w;
	}

	void Update()
	{
		bool two = Input.touchCount >= 2, wasTwo = twoTouches;
		twoTouches = two;
		if (two)
		{
			Vector2 t0 = Input.GetTouch(0).position, t1 = Input.GetTouch(1).position;
			if (wasTwo)
				Pinch(t0, t1);
			pinching = pressed = moved = isScrolling = true;
			lastTouch0 = t0;
			lastTouch1 = t1;
			return;
		}

		bool down = Input.touchCount == 1 || Input.GetMouseButton(0);
		Vector2 pos = Input.touchCount == 1 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;

		if (!down)
		{
			if (pressed)
			{
				// Let go: the gesture ends; isScrolling stays set for this frame, so the click
				// that the release delivers picks no tile.
				pressed = pinching = false;
				if (moved)
					onPinchEnded.Invoke();
			}
			else
				isScrolling = false;
			return;
		}

		if (!pressed)
		{
			pressed = true;
			moved = isScrolling = pinching = false;
			pressPos = lastPos = pos;
			if (Time.unscaledTime - lastClickTime < doubleClickTime && (pos - lastClickPos).magnitude < 4 * dragThreshold)
			{
				lastClickTime = -10f;
				onDoubleClick.Invoke();
			}
			else
			{
				lastClickTime = Time.unscaledTime;
				lastClickPos = pos;
			}
			return;
		}

		if (pinching)
			return;
		if (!isScrolling && allowScroll && (pos - pressPos).magnitude > dragThreshold)
			isScrolling = moved = true;
		if (isScrolling && allowScroll && pos != lastPos)
			SetZoom(_zoom, ToWorld(pos) - ToWorld(lastPos));
		lastPos = pos;
	}

	private void Pinch(Vector2 t0, Vector2 t1)
	{
		float before = (lastTouch0 - lastTouch1).magnitude, now = (t0 - t1).magnitude;
		if (before < 1f || now < 1f)
			return;
		float z = Mathf.Clamp(_zoom * now / before, minValue, maxValue);
		// The board point under the pinch centre stays under it.
		Vector3 offset = (ToWorld((t0 + t1) / 2) - target.position) * (1 - z / _zoom);
		offset.z = 0;
		SetZoom(z, offset);
	}
}
