// The LevelBuilder scene: MahjongLevelBuilder (the editor tool) with its inputs, cell prefab and message popups.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TemplateExtensions;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>
        /// Builds the level editor scene: a camera, one canvas, and a MahjongLevelBuilder whose
        /// inspector fields are all filled here from controls made under the canvas.
        /// </summary>
        static void LevelBuilder()
        {
            Ui.Camera();
            Transform ui = Ui.Canvas().transform;
            MahjongLevelBuilder b = Ui.Add<MahjongLevelBuilder>("LevelBuilder", ui);
            Transform bar = Ui.Go("Toolbar", ui).transform;
            // Width, height and layer inputs start with empty text, because Ui.Input defaults its
            // text to an empty string; only the level index input gets "0".
            b.xMaxInput = Ui.Input("Width", bar);
            b.yMaxInput = Ui.Input("Height", bar);
            b.hMaxInput = Ui.Input("Layers", bar);
            b.resetButton = Ui.Button("ResetButton", bar, "Reset");
            b.drawLevelSlider = Ui.Slider("DrawLayer", bar);
            // Makes the draw-layer slider snap to integers; its range stays at Ui.Slider's default
            // of 0 to 1.
            b.drawLevelSlider.wholeNumbers = true;
            b.drawLevelText = Ui.Text("DrawLayerText", bar);
            b.tilesCountText = Ui.Text("TilesCount", bar);
            b.avaliableText = Ui.Text("FreeCount", bar);
            b.levelIndexInput = Ui.Input("LevelIndex", bar, "0");
            b.totalLevelsText = Ui.Text("TotalLevels", bar);
            b.loadButton = Ui.Button("LoadButton", bar, "Load");
            b.saveButton = Ui.Button("SaveButton", bar, "Save");
            b.content = (RectTransform)Ui.Go("Content", ui).transform;
            // The cell factory makes an unparented Image with an EventTrigger, plus a "Tile" child
            // image that starts inactive.
            b.cellPrefab = EngineHost.Prefab(() =>
            {
                GameObject cell = Ui.Go("Cell", null, typeof(Image), typeof(EventTrigger));
                Ui.Image("Tile", cell.transform).gameObject.SetActive(false);
                return cell;
            });

            // Both popups start inactive with a close button, because Ui.Popup deactivates them
            // and true is passed for closeButton.
            PopupPanel text = Ui.Popup("TextPopup", ui, true, typeof(TextPopup));
            b.textPopup = text.GetComponent<TextPopup>();
            b.textPopup.panel = text; // used before the popup's first opening (its Awake)
            b.textPopup.textLabel = Ui.Text("Text", text.transform);

            PopupPanel dialog = Ui.Popup("DialogPopup", ui, true, typeof(DialogPopup));
            b.dialogPopup = dialog.GetComponent<DialogPopup>();
            // As with the text popup, the panel field is filled here rather than left to the popup
            // itself.
            b.dialogPopup.panel = dialog;
            b.dialogPopup.textLabel = Ui.Text("Text", dialog.transform);
            b.dialogPopup.okButton = Ui.Button("OkButton", dialog.transform, "OK");
            b.dialogPopup.cancelButton = Ui.Button("CancelButton", dialog.transform, "Cancel");
            b.dialogPopup.onDialogSubmit = new UnityBoolEvent();
        }
    }
}
