// The Widgets scene: one short example of each template control that no game scene holds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>
        /// Returns a prefab from EngineHost.Prefab whose factory makes an unparented Button named
        /// and labelled with name.
        /// </summary>
        static GameObject LabelledPrefab(string name)
        {
            return EngineHost.Prefab(() => Ui.Button(name, null, name).gameObject);
        }

        /// <summary>
        /// Moves a UI component's RectTransform to (x, y) and makes it size by size; the cast needs
        /// the object to have a RectTransform, as Ui.Go and Ui.Image objects do.
        /// </summary>
        static Component Place(Component c, float x, float y, float size)
        {
            var rt = (RectTransform)c.transform;
            rt.anchoredPosition = new Vector2(x, y);
            rt.sizeDelta = new Vector2(size, size);
            return c;
        }

        /// <summary>
        /// Builds the Widgets scene on one canvas: a file dialog over a list popup, three level
        /// screen tests, drag and drop slots, a key event, a tutorial, a scene constructor and a
        /// drag-turned wheel.
        /// </summary>
        static void Widgets()
        {
            Ui.Camera();
            Transform ui = Ui.Canvas().transform;

            // File dialog over a list popup.
            PopupPanel listPanel = Ui.Popup("ListPopup", ui, true, typeof(ListPopup));
            ListPopup list = listPanel.GetComponent<ListPopup>();
            list.panel = listPanel; // opened before its first activation (its Awake)
            list.scroll = Ui.Add<ScrollRect>("Scroll", listPanel.transform);
            list.layout = Ui.Add<GridLayoutGroup>("Items", list.scroll.transform);
            // The cast holds because Ui.Add puts the GridLayoutGroup on a Ui.Go object, which has
            // a RectTransform.
            list.scroll.content = (RectTransform)list.layout.transform;
            list.listItemPrefab = LabelledPrefab("Item");
            list.entries = new List<string>();
            list.onItemSelected = new ListPopup.ListPopupEvent();
            FileDialogExt files = Ui.Add<FileDialogExt>("FileDialog", ui);
            files.dialogPopup = list;
            files.openButton = Ui.Button("OpenFileButton", ui, "Open file");
            files.extensions = new[] { ".xml", ".txt" };
            Text picked = Ui.Text("PickedFile", ui, "No file");
            // Each chosen path replaces the PickedFile text.
            files.onFileSelected.Add(path => picked.text = path);

            // Level screen tests: each adds, removes and clears level buttons made from a prefab under itself.
            Transform screens = Ui.Go("LevelScreens", ui).transform;
            foreach (var (name, type) in new[] { ("Grid", typeof(LevelScreenTestGrid)), ("Horizontal", typeof(LevelScreenTestHorizontal)), ("Vertical", typeof(LevelScreenTestVertical)) })
            {
                GameObject go = Ui.Go("LevelScreen" + name, screens, type);
                // Only the grid test gets a GridLayoutGroup on its own object.
                if (type == typeof(LevelScreenTestGrid)) go.AddComponent<GridLayoutGroup>();
                // All three test types are read back through the LevelScreenTest base type.
                LevelScreenTest test = (LevelScreenTest)go.GetComponent(type);
                test.levelButtonPrefab = LabelledPrefab("LevelButton");
                // The add, remove and clear buttons sit under screens, not under the test object:
                // "Grid" gives GridAdd labelled "Grid +".
                Ui.Button(name + "Add", screens, name + " +", test.AddLevelButton);
                Ui.Button(name + "Remove", screens, name + " -", test.RemoveLevelButton);
                Ui.Button(name + "Clear", screens, name + " clear", test.RemoveAllButtons);
            }

            // Drag and drop: slot A takes any one object, slot B several but only the first item.
            Text dropped = Ui.Text("DropStatus", ui);
            // Range(1, 2) yields 1 and 2, so x = 300 * i - 450 puts Item1 at -150 and Item2 at
            // 150, each 100 square, with a CanvasGroup added before the DragNDropObject.
            DragNDropObject[] items = Enumerable.Range(1, 2).Select(i =>
                Place(Ui.Image("Item" + i, ui), 300 * i - 450, 0, 100).gameObject.AddComponent<CanvasGroup>().gameObject.AddComponent<DragNDropObject>()).ToArray();
            // SlotA at (-150, -300) has an empty allowed list, so its onlyAllowedObjects is false;
            // SlotB at (150, -300) allows multiple objects and accepts only items[0].
            foreach (var (name, x, multiple, allowed) in new[] { ("SlotA", -150, false, new DragNDropObject[0]), ("SlotB", 150, true, new[] { items[0] }) })
            {
                DragNDropPlaceholder slot = Place(Ui.Image(name, ui), x, -300, 150).gameObject.AddComponent<DragNDropPlaceholder>();
                slot.allowMultipleObjects = multiple;
                slot.onlyAllowedObjects = allowed.Length > 0;
                slot.allowedObjects = allowed;
                slot.onItemDropped = new DragNDropPlaceholder.GOBoolUnityEvent();
                // Each slot's listener captures its own name from that loop pass and reports which
                // object was dropped where.
                slot.onItemDropped.AddPersistentListener(new UnityAction<GameObject, bool>((go, ok) => dropped.text = go.name + " dropped on " + name));
            }

            // A key event, staged tutorial popups (shown once) and the scene constructor.
            KeyboardKeyEvent key = Ui.Add<KeyboardKeyEvent>("SpaceKey", ui);
            key.keyCode = KeyCode.Space;
            // The key event is given a fresh UnityEvent before Ui.On adds to it.
            key.onKeyPresssed = new UnityEvent();
            Text keyText = Ui.Text("KeyStatus", ui, "Press Space");
            Ui.On(key.onKeyPresssed, () => keyText.text = "Space pressed");

            TutorialExtension tutorial = Ui.Add<TutorialExtension>("Tutorial", ui);
            // Select also passes the index, so "Drag the items onto the slots" becomes
            // TutorialStage1 and "Press Space" becomes TutorialStage2.
            tutorial.stages = new[] { "Drag the items onto the slots", "Press Space" }.Select((t, i) => Note("TutorialStage" + (i + 1), ui, t)).ToArray();
            // Delays line up with the stages by index: 0 for the first stage and 0.5 for the
            // second.
            tutorial.delays = new[] { 0f, 0.5f };

            GameObject constructor = Ui.Go("SceneConstructor", ui, typeof(ReadSceneNames), typeof(SceneConstructor));
            // These are the eleven scene names handed to ReadSceneNames.
            constructor.GetComponent<ReadSceneNames>().scenes = new[] { "Loading", "dummy", "Menu", "Mode", "LevelsGrid", "LevelsSimple",
                "LevelsTimeMode", "Blitz", "Game", "LevelBuilder", "Widgets" };
            Ui.Go("Scenes", ui);
            Resources.Register("ConstructSceneElement", LabelledPrefab("ConstructSceneElement"));
            // This button runs the constructor's CreateScenesList as a persistent call.
            Ui.Button("ConstructButton", ui, "Construct scenes", constructor.GetComponent<SceneConstructor>().CreateScenesList);

            // A wheel turned by dragging (EventTrigger to WheelScript).
            WheelScript wheel = Ui.Image("Wheel", ui).gameObject.AddComponent<WheelScript>();
            EventTrigger trigger = wheel.gameObject.AddComponent<EventTrigger>();
            // Casting the first method group to UnityAction gives the tuple array its element
            // type, so the Drag and EndDrag groups convert to it.
            foreach (var (id, call) in new[] { (EventTriggerType.BeginDrag, (UnityAction)wheel.BeginDrag), (EventTriggerType.Drag, wheel.Drag), (EventTriggerType.EndDrag, wheel.EndDrag) })
            {
                // Each trigger type gets its own Entry with one persistent listener, and that
                // Entry is added to the EventTrigger's list.
                var entry = new EventTrigger.Entry { eventID = id };
                Ui.On(entry.callback, call);
                trigger.triggers.Add(entry);
            }
        }
    }
}
