// Stand-in for the Unity engine: the host's input feeding (keys, mouse, touches) and event-system delivery of clicks and drags.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        static GameObject selected, lastPress;
        static float lastClickTime;
        static int clickCount;

        static partial void InputFrameEnd()
        {
            Input.down.Clear();
            Input.up.Clear();
            foreach (KeyCode k in released) { Input.held.Remove(k); Input.up.Add(k); }
            released.Clear();
            var next = new List<Touch>();
            foreach (Touch t in Input.touchList)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                Touch n = t;
                n.phase = TouchPhase.Stationary;
                n.deltaPosition = Vector2.zero;
                next.Add(n);
            }
            Input.touchList.Clear();
            Input.touchList.AddRange(next);
        }

        static partial void ResetInput()
        {
            Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); released.Clear();
            Input.touchList.Clear();
            Input.mouse = Vector3.zero;
            selected = lastPress = null;
            clickCount = 0;
            Screen.SetResolution(720, 1280, true);
        }

        /// <summary>The key goes down for the next frame and is let go after it.</summary>
        public static void PressKey(KeyCode key) { KeyDown(key); released.Add(key); }
        public static void KeyDown(KeyCode key) { if (Input.held.Add(key)) Input.down.Add(key); }
        public static void KeyUp(KeyCode key) { if (Input.held.Remove(key)) Input.up.Add(key); }

        public static void MouseMove(Vector2 position) { Input.mouse = position; }
        public static void MouseDown(Vector2 position, int button = 0) { Input.mouse = position; KeyDown(KeyCode.Mouse0 + button); }
        public static void MouseUp(Vector2 position, int button = 0) { Input.mouse = position; KeyUp(KeyCode.Mouse0 + button); }

        /// <summary>A mouse click on no control: press for a frame, let go for a frame.</summary>
        public static void ClickAt(Vector2 position, int button = 0)
        {
            MouseDown(position, button); Frame();
            MouseUp(position, button); Frame();
        }

        /// <summary>The touches of the coming frame; after it Began/Moved become Stationary and Ended/Canceled go.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.touchList.Clear();
            Input.touchList.AddRange(touches);
        }

        /// <summary>A two-finger pinch about center, the fingers' distance scaled by factor over some frames.</summary>
        public static void Pinch(Vector2 center, float factor, int steps = 5)
        {
            float d = 100f, step = (d * factor - d) / steps;
            Touch Finger(int id, float dist, Vector2 delta, TouchPhase phase)
            {
                float side = id == 0 ? -1 : 1;
                return new Touch { fingerId = id, position = center + new Vector2(side * dist, 0), deltaPosition = side * delta, phase = phase, tapCount = 1 };
            }
            SetTouches(Finger(0, d, Vector2.zero, TouchPhase.Began), Finger(1, d, Vector2.zero, TouchPhase.Began));
            Frame();
            for (int i = 1; i <= steps; i++)
            {
                float dist = d + step * i;
                SetTouches(Finger(0, dist, new Vector2(step, 0), TouchPhase.Moved), Finger(1, dist, new Vector2(step, 0), TouchPhase.Moved));
                Frame();
            }
            SetTouches(Finger(0, d * factor, Vector2.zero, TouchPhase.Ended), Finger(1, d * factor, Vector2.zero, TouchPhase.Ended));
            Frame();
        }

        internal static void Select(GameObject go, BaseEventData data)
        {
            if (selected == go) return;
            if (selected != null) ExecuteEvents.Execute(selected, data, ExecuteEvents.deselectHandler);
            selected = go;
            if (go != null) ExecuteEvents.Execute(go, data, ExecuteEvents.selectHandler);
        }

        static bool Reachable(GameObject go) { return go != null && go.activeInHierarchy && CanvasGroup.Allows(go).blocks; }

        /// <summary>The press part of a pointer event, as Unity's input module sends it (enter, selection, down).</summary>
        static PointerEventData Press(GameObject go, Vector2 position, int button)
        {
            var e = new PointerEventData { position = position, pressPosition = position, button = (PointerEventData.InputButton)button, eligibleForClick = true };
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(go) != selected) Select(null, e);
            for (Transform t = go.transform; t != null; t = t.parent) ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerEnterHandler);
            e.pointerEnter = go;
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            clickCount = pressed == lastPress && Time.unscaledTime - lastClickTime < 0.3f ? clickCount + 1 : 1;
            e.clickCount = clickCount;
            e.pointerPress = lastPress = pressed;
            e.rawPointerPress = go;
            e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            return e;
        }

        static void Release(PointerEventData e, GameObject over, GameObject dropTarget)
        {
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            if (e.pointerPress != null && e.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over) && e.eligibleForClick)
            {
                lastClickTime = Time.unscaledTime;
                ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
            }
            else if (e.dragging && Reachable(dropTarget)) ExecuteEvents.ExecuteHierarchy(dropTarget, e, ExecuteEvents.dropHandler);
            if (e.dragging) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
        }

        /// <summary>A click on go through the handlers Unity's event system calls; false if go can't be reached or nothing handles it.</summary>
        public static bool ClickObject(GameObject go, int button = 0, Vector2 position = default)
        {
            if (!Reachable(go)) return false;
            MouseDown(position, button);
            PointerEventData e = Press(go, position, button);
            Release(e, go, null);
            MouseUp(position, button);
            return e.pointerPress != null;
        }

        /// <summary>Selects an InputField (as a click does), sets its text and ends the edit; false if it takes no input.</summary>
        public static bool TypeText(GameObject go, string text)
        {
            var field = go == null ? null : go.GetComponent<InputField>();
            if (field == null || !ClickObject(go) || !field.IsActive() || !field.IsInteractable()) return false;
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            return true;
        }

        /// <summary>Pointer exit and enter as the pointer moves from e.pointerEnter onto go, short of their common ancestors.</summary>
        static void Hover(PointerEventData e, GameObject go)
        {
            if (go == e.pointerEnter) return;
            for (Transform t = e.pointerEnter == null ? null : e.pointerEnter.transform; t != null && (go == null || !go.transform.IsChildOf(t)); t = t.parent)
                ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerExitHandler);
            for (Transform t = go == null ? null : go.transform; t != null && (e.pointerEnter == null || !e.pointerEnter.transform.IsChildOf(t)); t = t.parent)
                ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerEnterHandler);
            e.pointerEnter = go;
        }

        /// <summary>
        /// Presses button at from, moves by delta in steps frames and lets go, a frame each, with the mouse (Input) following;
        /// on go also the event system's begin/drag/end handlers and the drop handler of dropTarget; over (the host's raycast)
        /// names what is under a point, and each object the path passes gets pointer enter/exit.
        /// </summary>
        public static void DragObject(GameObject go, Vector2 from, Vector2 delta, int steps = 5, GameObject dropTarget = null, int button = 0, System.Func<Vector2, GameObject> over = null)
        {
            bool events = Reachable(go);
            MouseDown(from, button);
            PointerEventData e = events ? Press(go, from, button) : null;
            Frame();
            Vector2 pos = from, step = delta / Mathf.Max(1, steps);
            for (int i = 0; i < steps; i++)
            {
                pos += step;
                MouseMove(pos);
                if (!events) { Frame(); continue; }
                e.position = pos; e.delta = step;
                for (int k = 1, n = (int)step.magnitude + 1; over != null && k <= n; k++) Hover(e, over(pos - step + step * k / n));
                if (!e.dragging && e.pointerDrag != null)
                {
                    if (e.pointerPress != e.pointerDrag)
                    {
                        ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
                        e.eligibleForClick = false; e.pointerPress = null; e.rawPointerPress = null;
                    }
                    ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
                    e.dragging = true;
                }
                if (e.dragging) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
                Frame();
            }
            if (events) { e.delta = Vector2.zero; Release(e, dropTarget ?? go, dropTarget); }
            MouseUp(pos, button);
            Frame();
        }
    }
}
