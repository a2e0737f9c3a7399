/*
 * Shows a list of strings as buttons made from a prefab under a grid layout and raises
 * onItemSelected with a clicked item's index and text. The entries list is the source:
 * ResetEntries destroys every child item and builds one per entry, and opening the panel runs it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

[RequireComponent(typeof(PopupPanel))]
public class ListPopup : MonoBehaviour {

	[Header("List Popup Options")]
	public ScrollRect scroll;
	public GridLayoutGroup layout;
	public GameObject listItemPrefab;

	[Header("List Entries")]
	public List<string> entries;

	[System.Serializable]
	public class ListPopupEvent : UnityEvent<int, string> {}

	[SerializeField] public ListPopupEvent onItemSelected;

	[HideInInspector]
	public PopupPanel panel;


	void Awake() {
		panel = GetComponent<PopupPanel>();

		panel.onOpenPanel.AddListener(OnOpenPanel);
	}

	void OnOpenPanel() {
		if (entries == null)
			entries = new List<string>();
		ResetEntries();
	}

	void OnClickEntrie(int index, string text) {
		onItemSelected.Invoke(index, text);
	}

	public void ClearList() {
		// Children are collected into an array first and destroyed afterwards.
		var childs = new GameObject[layout.transform.childCount];
		for (int i = 0; i < childs.Length; i++) {
			childs[i] = layout.transform.GetChild(i).gameObject;
		}

		foreach (var o in childs)
			Destroy(o);
	}

	/// <summary>
	/// Adds one button without a rebuild; its index is the count before adding, e.g. the third item
	/// gets 2.
	/// </summary>
	public void AddEntrie(string text) {
		var e = Instantiate(listItemPrefab).transform;
		e.SetParent(layout.transform, false);
		e.GetChild(0).GetComponent<Text>().text = text;

		int index = entries.Count;
		entries.Add(text);
		var btn = e.GetComponent<Button>();
		btn.onClick.AddListener(()=>{
			OnClickEntrie(index, text);
		});
	}


	public void ResetEntries() {
		ClearList();

		for (int i = 0; i < entries.Count; i++) {
			var e = Instantiate(listItemPrefab).transform;
			e.SetParent(layout.transform);
			e.localScale = Vector3.one;
			e.GetChild(0).GetComponent<Text>().text = entries[i];

			// A copy of i is captured so each button keeps its own index; the text is read from
			// entries at click time.
			int index = i;
			var btn = e.GetComponent<Button>();
			btn.onClick.AddListener(()=>{
				OnClickEntrie(index, entries[index]);
			});
		}
	}

	/// <summary>
	/// Replaces the entries with a copy of the array, then rebuilds.
	/// </summary>
	public void ResetEntries(string[] entries) {
		if (this.entries == null)
			this.entries = new List<string>();
		else this.entries.Clear();
		foreach (var e in entries)
			this.entries.Add (e);

		ResetEntries();
	}
}
