/*
 * Makes a text popup into a yes/no dialog with fade clicks turned off: OK invokes the submit event
 * with true and closes the panel, while cancel or the panel's close button invoke it with false.
 */
using UnityEngine;
using UnityEngine.UI;
using TemplateExtensions;

[RequireComponent(typeof(PopupPanel))]
public class DialogPopup : TextPopup {
	public Button okButton;
	public Button cancelButton;

	public UnityBoolEvent onDialogSubmit;

	void Awake() {
		base.Awake();

		panel.closeOnFadeClick = false;
		if (Application.isPlaying) {
			okButton.onClick.AddListener(()=>{
				onDialogSubmit.Invoke(true);
				panel.ClosePanel();
			});
			cancelButton.onClick.AddListener(()=>{
				onDialogSubmit.Invoke(false);
				panel.ClosePanel();
			});
			panel.closeButton.onClick.AddListener(()=>{
				onDialogSubmit.Invoke(false);
			});
		}
	}
}
