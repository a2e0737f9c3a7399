/*
 * Keeps the settings popup in step with its PopupPanel. OnOpenSettings runs whenever the panel
 * opens. Without a panel, it runs when this object is enabled instead. A separate button is hidden
 * while the popup is active and shown again afterwards only if the shop is present.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(PopupPanel))]
public class SettingsPopup : MonoBehaviour
{
	[HideInInspector]
	public PopupPanel panel;
	public Toggle[] packTypeButtons;
	public Image[] tilePreviews;
	public Button[] lockerButtons;

	public GameObject button;

	private void Awake()
	{
		panel = GetComponent<PopupPanel>();
		if (panel != null)
		{
			// The method is added as a listener only if the inspector has not already wired
			// OnOpenSettings to the panel, so it is never called twice for one opening.
			bool hasPersistentCall = false;
			for (int i = 0; i < panel.onOpenPanel.GetPersistentEventCount(); i++)
			{
				if (panel.onOpenPanel.GetPersistentMethodName(i) == "OnOpenSettings")
				{
					hasPersistentCall = true;
					break;
				}
			}

			if (!hasPersistentCall)
			{
				panel.onOpenPanel.AddListener(OnOpenSettings);
			}
		}
	}
	
	private void OnEnable()
	{
		// With no panel there is no open event to listen to, so enabling the object takes its
		// place.
		if (panel == null)
		{
			OnOpenSettings();
		}

		if (button)
		{
			button.SetActive(false);
		}
	}

	private void OnDisable()
	{
		if (button)
		{
			// When the popup closes, the button is shown again only if a shop is present.
			button.SetActive(UnityIAPShop.shopPresent);
		}
	}

	private void OnDestroy()
	{
		if (panel != null)
		{
			// UnityAction delegates compare equal when their target and method match, so this call
			// removes the one added in Awake.
			panel.onOpenPanel.RemoveListener(OnOpenSettings);
		}
	}
	
	public void OnOpenSettings()
	{

	}
}
