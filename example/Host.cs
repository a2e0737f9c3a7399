// The host: registers the scenes, loads Loading, and runs typed commands as a player's input on the engine stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Fills the scene table that the load command checks through HasScene. GameScenes.Register
        /// adds Game, LevelBuilder and Widgets to the same table. Every name must be registered
        /// before Start loads Loading or a later load asks for it.
        /// </summary>
        public static void Register()
        {
            EngineHost.RegisterScene("Loading", BuildLoading);
            EngineHost.RegisterScene("dummy", BuildDummy);
            EngineHost.RegisterScene("Menu", BuildMenu);
            EngineHost.RegisterScene("Mode", BuildMode);
            EngineHost.RegisterScene("LevelsGrid", BuildLevelsGrid);
            EngineHost.RegisterScene("LevelsSimple", BuildLevelsSimple);
            EngineHost.RegisterScene("LevelsTimeMode", BuildLevelsTimeMode);
            EngineHost.RegisterScene("Blitz", BuildBlitz);
            GameScenes.Register();
        }
    }

    public class Host
    {
        /// <summary>
        /// Maps each object to the number list gave it, with keys compared by reference rather than
        /// by GameObject's own equality. Numbers are never reused: a new one is ids.Count + 1, so
        /// the first objects described get 1, 2, 3 in list order.
        /// </summary>
        readonly Dictionary<GameObject, int> ids = new Dictionary<GameObject, int>(ReferenceEqualityComparer.Instance);
        /// <summary>
        /// The reverse of ids, consulted by Find when the argument is a number. Entries stay after
        /// their object is destroyed or deactivated, so Find checks the object again on every
        /// lookup.
        /// </summary>
        readonly Dictionary<int, GameObject> byId = new Dictionary<int, GameObject>();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Registers every scene and loads the first, Loading.</summary>
        public void Start()
        {
            // The scene table must be filled before LoadScene, or Loading would not be found.
            Scenes.Register();
            EngineHost.LoadScene("Loading");
        }

        /// <summary>Runs one command line; returns its output (empty when it prints nothing).</summary>
        public string Execute(string line)
        {
            // Dropping empty entries means repeated spaces never produce empty arguments: "  click
            // PlayButton " becomes ["click", "PlayButton"].
            string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return "";
            // A missing argument shows up as an IndexOutOfRangeException, either from a[1] or from
            // Join. The handler below turns it into "missing argument".
            try
            {
                switch (a[0])
                {
                    // The amount is parsed with the invariant culture, so "0.5" works under any
                    // system locale.
                    case "wait": EngineHost.Run(F(a[1])); return "";
                    case "scene": return SceneManager.GetActiveScene().name;
                    case "load":
                        if (!EngineHost.HasScene(a[1])) return "no scene " + a[1];
                        // One frame runs after the load, so the new scene has been stepped once
                        // before the next command looks at it.
                        EngineHost.LoadScene(a[1]); EngineHost.Frame(); return "";
                    // Each list hands numbers to controls seen for the first time and keeps the
                    // numbers given earlier.
                    case "list": return string.Join("\n", Controls().Select(Describe));
                    case "texts":
                        // Only enabled Text components on active objects are reported, because
                        // Walk skips inactive subtrees.
                        return string.Join("\n", Walk().SelectMany(g => g.GetComponents<Text>()).Where(t => t.enabled).Select(t => Path(t.gameObject) + ": " + t.text));
                    // Button 0 is a click and 1 an rclick. The target may be a screen point "x,y"
                    // or an object.
                    case "click": case "rclick": return Click(Join(a, 1, a.Length), a[0] == "click" ? 0 : 1);
                    case "type":
                        // Object names may contain spaces, so the longest run of words after
                        // "type" is tried first as the input's name, and the remaining words
                        // become the text. For "type NameInput Bob", "NameInput Bob" is tried
                        // first and fails, then "NameInput" matches and "Bob" is typed. A name
                        // with no words after it makes Join throw, which ends in "missing
                        // argument".
                        for (int n = a.Length; n > 1; n--)
                            if (Find(Join(a, 1, n)) is GameObject input && input.GetComponent<InputField>() != null)
                                return EngineHost.TypeText(input, Join(a, n, a.Length)) ? Step() : "not interactable: " + Path(input);
                        // Reached when no prefix names an object with an InputField. Only the
                        // first word appears in the message.
                        return "no input " + a[1];
                    case "set":
                        // The last word is the value and every word between is the target. An
                        // unknown target makes Target throw an ArgumentException, which is
                        // reported as "error: no object …".
                        GameObject s = Target(Join(a, 1, a.Length - 1));
                        float v = F(a[a.Length - 1]);
                        if (s.GetComponent<Slider>() is Slider sl) sl.value = v;
                        else if (s.GetComponent<Scrollbar>() is Scrollbar sb) sb.value = v;
                        else return "not a slider: " + Path(s);
                        return Step();
                    // The last two words are the drag's x and y offsets, and all words before them
                    // name the target.
                    case "drag": case "rdrag": return Drag(Join(a, 1, a.Length - 2), new Vector2(F(a[a.Length - 2]), F(a[a.Length - 1])), a[0] == "drag" ? 0 : 1);
                    // The pinch is always centred on the screen.
                    case "pinch": EngineHost.Pinch(new Vector2(Screen.width / 2f, Screen.height / 2f), F(a[1])); return "";
                    // Key names are matched ignoring case. An unknown name throws
                    // ArgumentException, and its message is returned.
                    case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); return Step();
                    // Only the exact word "on" gives focus; any other word removes it.
                    case "focus": EngineHost.SendApplicationFocus(a[1] == "on"); return Step();
                    default: return "unknown command: " + a[0] + " (wait, scene, load, list, texts, click, rclick, type, set, drag, rdrag, pinch, key, focus)";
                }
            }
            catch (IndexOutOfRangeException) { return "missing argument: " + line; }
            catch (Exception e) { return "error: " + (e is ArgumentException || e is FormatException ? e.Message : e.ToString()); }
        }

        /// <summary>
        /// Parses with the invariant culture. A malformed number throws FormatException, and
        /// Execute returns its message.
        /// </summary>
        static float F(string s) { return float.Parse(s, Inv); }
        /// <summary>
        /// Joins words from up to to − 1 with single spaces; for example,
        /// Join(["drag","Box","10","0"], 1, 2) is "Box". An empty range throws, so a missing target
        /// or text is reported just like an index past the end.
        /// </summary>
        static string Join(string[] a, int from, int to) { if (to <= from) throw new IndexOutOfRangeException(); return string.Join(" ", a, from, to - from); }
        /// <summary>
        /// Runs one frame so the input takes effect before the next command. The output is empty.
        /// </summary>
        static string Step() { EngineHost.Frame(); return ""; }

        /// <summary>
        /// A target that parses as a point clicks that screen position. Otherwise the named object
        /// is clicked at its screen position, and a false result from ClickObject becomes a
        /// message.
        /// </summary>
        string Click(string target, int button)
        {
            if (Point(target) is Vector2 p) { EngineHost.ClickAt(p, button); return ""; }
            GameObject go = Target(target);
            return EngineHost.ClickObject(go, button, ScreenPos(go)) ? Step() : "nothing to click at " + Path(go);
        }

        /// <summary>
        /// A point target becomes a plain Swipe. An object is dragged from its screen position by
        /// delta in 5 steps. Over lets the engine find what lies under the pointer along the way.
        /// </summary>
        string Drag(string target, Vector2 delta, int button)
        {
            if (Point(target) is Vector2 p) { Swipe(p, delta, button); return ""; }
            GameObject go = Target(target);
            Vector2 from = ScreenPos(go), to = from + delta;
            // The drop target is the first active object, in hierarchy order, outside the dragged
            // object's own subtree that handles drops and whose rect holds the end point.
            // IsChildOf also matches the object itself, so it is never its own drop target.
            GameObject drop = Walk().FirstOrDefault(g => !g.transform.IsChildOf(go.transform) && ExecuteEvents.CanHandle<IDropHandler>(g) && Contains(g, to));
            EngineHost.DragObject(go, from, delta, 5, drop, button, Over);
            return "";
        }

        /// <summary>The topmost raycast target at p, as Unity's graphic raycaster finds it (the last drawn).</summary>
        static GameObject Over(Vector2 p)
        {
            // Walk yields parents before children and siblings in order, so the last match is the
            // one drawn on top.
            return Walk().LastOrDefault(g => g.GetComponent<Graphic>() is Graphic r && r.enabled && r.raycastTarget && Contains(g, p));
        }

        /// <summary>A drag on no control: the mouse (that button) and one finger (a swipe), pressed, moved in five frames, let go.</summary>
        static void Swipe(Vector2 pos, Vector2 delta, int button)
        {
            // Each finger state starts from the current pos, which the loop below moves.
            Touch Finger(TouchPhase phase, Vector2 d) { return new Touch { position = pos, deltaPosition = d, phase = phase, tapCount = 1 }; }
            EngineHost.MouseDown(pos, button);
            EngineHost.SetTouches(Finger(TouchPhase.Began, Vector2.zero));
            // The press gets a frame of its own, so it is seen before any move.
            EngineHost.Frame();
            for (int i = 0; i < 5; i++)
            {
                // Each step moves a fifth of delta. With delta (100, 0), that is 20 pixels per
                // frame, and pos ends exactly at start + delta.
                pos += delta / 5;
                EngineHost.MouseMove(pos);
                EngineHost.SetTouches(Finger(TouchPhase.Moved, delta / 5));
                EngineHost.Frame();
            }
            EngineHost.MouseUp(pos, button);
            EngineHost.SetTouches(Finger(TouchPhase.Ended, Vector2.zero));
            EngineHost.Frame();
        }

        /// <summary>Where an object is on screen: world objects through the main camera, UI objects at their canvas position.</summary>
        static Vector2 ScreenPos(GameObject go)
        {
            // A RectTransform's position is taken as a screen position directly. With no main
            // camera, a world position is also returned unchanged.
            if (go.transform is RectTransform || Camera.main == null) return go.transform.position;
            return Camera.main.WorldToScreenPoint(go.transform.position);
        }

        static bool Contains(GameObject g, Vector2 p)
        {
            if (!(g.transform is RectTransform r)) return false;
            // Treats the rect's position as its centre and scales sizeDelta by lossyScale. A
            // 200×100 rect at (400, 300) holds (490, 340) but not (510, 300). Objects without a
            // RectTransform never contain a point.
            Vector2 half = Vector2.Scale(r.sizeDelta, r.lossyScale) / 2, d = p - (Vector2)r.position;
            return Mathf.Abs(d.x) <= half.x && Mathf.Abs(d.y) <= half.y;
        }

        static Vector2? Point(string s)
        {
            // There must be exactly two comma parts and both must parse. "10,20" gives (10, 20),
            // while "Menu" or "a,b" gives null and falls through to an object lookup.
            string[] xy = s.Split(',');
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, Inv, out float x) && float.TryParse(xy[1], NumberStyles.Float, Inv, out float y))
                return new Vector2(x, y);
            return null;
        }

        GameObject Target(string s) { return Find(s) ?? throw new ArgumentException("no object " + s); }

        /// <summary>An object by ID (from list), full path, path end or name; controls first.</summary>
        GameObject Find(string s)
        {
            // Any integer is treated only as a list number and is never matched against names. It
            // yields null for unknown numbers and for destroyed or inactive objects, using Unity's
            // overloaded null check.
            if (int.TryParse(s, out int id))
                return byId.TryGetValue(id, out GameObject g) && g != null && g.activeInHierarchy ? g : null;
            var all = Walk().ToList();
            var controls = all.Where(g => Kind(g) != null).ToList();
            // Two passes are made, controls first and then every object. Each pass tries the full
            // path, then a path ending in "/" + s, then a bare name. So "PlayButton" finds the
            // button at "Canvas/PlayButton" before any non-control of that name.
            foreach (var set in new[] { controls, all })
            {
                GameObject found = set.FirstOrDefault(g => Path(g) == s) ?? set.FirstOrDefault(g => Path(g).EndsWith("/" + s)) ?? set.FirstOrDefault(g => g.name == s);
                if (found != null) return found;
            }
            return null;
        }

        static IEnumerable<GameObject> Walk()
        {
            // A depth-first walk from every root object.
            return EngineHost.AllObjects.Where(g => g.transform.parent == null).SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            // An inactive object hides its whole subtree.
            if (!g.activeInHierarchy) yield break;
            yield return g;
            foreach (Transform c in g.transform)
                foreach (GameObject d in Tree(c.gameObject)) yield return d;
        }

        static string Path(GameObject g)
        {
            // The names from the root down to the object, joined by "/".
            return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
        }

        IEnumerable<GameObject> Controls() { return Walk().Where(g => Kind(g) != null); }

        /// <summary>
        /// The first match wins, in this order. Scrollbars also report as "slider", matching set,
        /// which handles both. Null means the object is not a control.
        /// </summary>
        static string Kind(GameObject g)
        {
            if (g.GetComponent<Toggle>() is Toggle t) return "toggle " + (t.isOn ? "on" : "off");
            if (g.GetComponent<Slider>() is Slider s) return "slider " + s.value.ToString(Inv);
            if (g.GetComponent<Scrollbar>() is Scrollbar sb) return "slider " + sb.value.ToString(Inv);
            if (g.GetComponent<InputField>() is InputField f) return "input " + f.text;
            if (g.GetComponent<WorldButton>() != null) return "world";
            if (ExecuteEvents.CanHandle<IPointerClickHandler>(g) || ExecuteEvents.CanHandle<IPointerDownHandler>(g)) return "button";
            if (ExecuteEvents.CanHandle<IDragHandler>(g) || ExecuteEvents.CanHandle<IBeginDragHandler>(g)) return "drag";
            return null;
        }

        string Describe(GameObject g)
        {
            if (!ids.TryGetValue(g, out int id)) { ids[g] = id = ids.Count + 1; byId[id] = g; }
            // Takes the first Text in the object or its children other than the InputField's own
            // text component, whose contents Kind already shows.
            Text text = g.GetComponentsInChildren<Text>().FirstOrDefault(t => !(g.GetComponent<InputField>() is InputField f && f.textComponent == t));
            // Inputs use that text or nothing. Other objects without a Text fall back to the
            // distinct sprite names of their Images and SpriteRenderers, joined by commas.
            string label = g.GetComponent<InputField>() != null ? text?.text ?? "" : text != null ? text.text
                : string.Join(",", g.GetComponentsInChildren<Image>().Where(i => i.sprite != null).Select(i => i.sprite.name)
                    .Concat(g.GetComponentsInChildren<SpriteRenderer>().Where(r => r.sprite != null).Select(r => r.sprite.name)).Distinct());
            // Selectables use IsInteractable. A WorldButton also needs its collider to be absent
            // or enabled. Any other control counts as enabled.
            bool enabled = g.GetComponent<Selectable>() is Selectable sel ? sel.IsInteractable()
                : !(g.GetComponent<WorldButton>() is WorldButton w) || w.interactable && (w.collider == null || w.collider.enabled);
            // Builds a line such as "3 Canvas/PlayButton button Play". TrimEnd removes the
            // trailing space left by an empty label, and " disabled" is appended last.
            return (id + " " + Path(g) + " " + Kind(g) + " " + label).TrimEnd() + (enabled ? "" : " disabled");
        }
    }
}
