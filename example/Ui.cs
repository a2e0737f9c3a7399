// Builders the host's scenes share: objects, UI controls and popups as a Unity scene holds them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static class Ui
    {
        /// <summary>A UI object (RectTransform) under parent, with the given components.</summary>
        public static GameObject Go(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>A world object (plain Transform) under parent, with the given components.</summary>
        public static GameObject World(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>A UI object holding a T; returns the T.</summary>
        public static T Add<T>(string name, Transform parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

        public static Sprite Sprite(string name) { return new Sprite { name = name }; }

        public static Camera Camera(string name = "Main Camera")
        {
            Camera cam = World(name).AddComponent<Camera>();
            cam.gameObject.tag = "MainCamera";
            return cam;
        }

        public static Canvas Canvas(string name = "Canvas", string tag = "MainCanvas")
        {
            GameObject go = Go(name, null, typeof(Canvas), typeof(CanvasScaler));
            go.tag = tag;
            return go.GetComponent<Canvas>();
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, string sprite = null)
        {
            Image i = Add<Image>(name, parent);
            i.sprite = Sprite(sprite ?? name);
            return i;
        }

        /// <summary>A Button on an Image, its label a child "Text"; onClick wired as an inspector (persistent) call.</summary>
        public static Button Button(string name, Transform parent, string label = null, UnityAction onClick = null)
        {
            Button b = Image(name, parent).gameObject.AddComponent<Button>();
            if (label != null) Text("Text", b.transform, label);
            if (onClick != null) On(b.onClick, onClick);
            return b;
        }

        public static Toggle Toggle(string name, Transform parent, string label = null, bool isOn = false, UnityAction<bool> onChange = null, ToggleGroup group = null)
        {
            Toggle t = Image(name, parent).gameObject.AddComponent<Toggle>();
            if (label != null) Text("Label", t.transform, label);
            t.isOn = isOn;
            t.group = group;
            if (onChange != null) On(t.onValueChanged, onChange);
            return t;
        }

        public static Slider Slider(string name, Transform parent, float value = 0, float min = 0, float max = 1, UnityAction<float> onChange = null)
        {
            Slider s = Add<Slider>(name, parent);
            s.minValue = min; s.maxValue = max; s.value = value;
            if (onChange != null) On(s.onValueChanged, onChange);
            return s;
        }

        /// <summary>An InputField with its "Text" child as textComponent; onEndEdit wired as an inspector call.</summary>
        public static InputField Input(string name, Transform parent, string text = "", UnityAction<string> onEndEdit = null)
        {
            InputField f = Image(name, parent).gameObject.AddComponent<InputField>();
            f.textComponent = Text("Text", f.transform);
            f.text = text;
            if (onEndEdit != null) On(f.onEndEdit, onEndEdit);
            return f;
        }

        /// <summary>A closed (inactive) popup: an Image fade holding the given components and a PopupPanel, a "CloseButton" child as its closeButton.</summary>
        public static PopupPanel Popup(string name, Transform parent, bool closeButton = true, params Type[] components)
        {
            GameObject go = Image(name, parent).gameObject;
            go.SetActive(false);
            foreach (Type t in components) if (go.GetComponent(t) == null) go.AddComponent(t);
            PopupPanel p = go.GetComponent<PopupPanel>() ?? go.AddComponent<PopupPanel>();
            if (closeButton) p.closeButton = Button("CloseButton", go.transform, "Close");
            return p;
        }

        /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        /// <summary>Blank sprites named prefix0..prefix(n-1).</summary>
        public static Sprite[] Sprites(string prefix, int n)
        {
            var s = new Sprite[n];
            for (int i = 0; i < n; i++) s[i] = Sprite(prefix + i);
            return s;
        }

        /// <summary>An inspector (persistent) call, e.g. On(button.onClick, game.BtnMenu).</summary>
        public static void On(UnityEventBase e, UnityAction call, string method = null) { e.AddPersistentListener(call, method); }
        public static void On<T>(UnityEvent<T> e, UnityAction<T> call, string method = null) { e.AddPersistentListener(call, method); }

        /// <summary>What every scene holds: the camera (MainCamera, with Blur), the canvas (MainCanvas, NTCanvasScaler) and its MainBackground; returns the canvas.</summary>
        public static Transform Scene(string canvasName = "Canvas")
        {
            Camera().gameObject.AddComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
            Canvas canvas = Canvas(canvasName);
            canvas.gameObject.AddComponent<NTCanvasScaler>();
            Image("Background", canvas.transform).gameObject.tag = "MainBackground";
            return canvas.transform;
        }
    }
}
