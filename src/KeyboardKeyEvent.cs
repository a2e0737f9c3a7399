/*
 * Fires onKeyPresssed when the chosen key, or any key if anyKey is set, goes down while no Alt,
 * Command or Control key is held.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyboardKeyEvent : MonoBehaviour {

	public bool anyKey;
	public KeyCode keyCode;

	public UnityEvent onKeyPresssed;

	void Update()
	{
		// Input.anyKeyDown also counts mouse buttons, so this check keeps clicks from firing the
		// anyKey case.
		if (Input.GetKey (KeyCode.LeftAlt) || Input.GetKey (KeyCode.RightAlt) || Input.GetKey (KeyCode.LeftCommand) || Input.GetKey (KeyCode.RightCommand) || Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) )
			return;

		if(enabled && gameObject.activeSelf)
		{
			if(anyKey && Input.anyKeyDown || !anyKey && Input.GetKeyDown(keyCode))
			{
				onKeyPresssed.Invoke();
			}
		}
	}
}
