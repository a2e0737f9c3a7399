/*
 * Browses folders inside a popup list and passes the chosen file's path to every registered
 * callback. ShowDialog picks a start folder and opens the popup. It uses the saved last folder if
 * that still exists and contains the root path, and the root otherwise. LoadDirectory fills the
 * popup's entries and the paths list side by side, and a clicked item's index selects its
 * PathInfo. Clicking a folder or '..' loads that folder instead, and each load saves the folder in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine.UI;

public class FileDialogExt : MonoBehaviour {
	public enum RootPathType {
		None, Documents, Music, Pictures
	}
	public Button openButton;
	public ListPopup dialogPopup;
	public RootPathType rootType;
	public string[] extensions;
	public bool restrictByRootPath = true;
	public bool savePreviousPath = true;
	public bool closeAfterSelection = true;

	[HideInInspector]
	public List<Action<string>> onFileSelected = new List<Action<string>>();

	class PathInfo {
		public bool isFile;
		public string path;

		public PathInfo(bool isFile, string path) {
			this.isFile = isFile;
			this.path = path;
		}
	}
	List<PathInfo> paths;

	void Start() {
		if (openButton)
			openButton.onClick.AddListener(()=>{ShowDialog();});

		// The popup's index maps straight into paths, because LoadDirectory adds to entries and
		// paths in the same order.
		dialogPopup.onItemSelected.AddListener((int index, string text)=>{OnFileItemClick(text, paths[index]);});
		paths = new List<PathInfo>();
	}

	public void ShowDialog() {
		string p = GetRootPath(rootType);

		// A saved folder is kept only if its string contains the root path, so a folder outside
		// the root falls back to the root.
		if (savePreviousPath) {
			p = PlayerPrefs.GetString("last_file_path", GetRootPath(rootType));
			if (!p.Contains(GetRootPath(rootType)))
				p = GetRootPath(rootType);
		}

		// A saved folder that no longer exists also falls back to the root.
		if (!Directory.Exists(p))
			p = GetRootPath(rootType);
		LoadDirectory(p, false);

		dialogPopup.panel.OpenPanel(false);
	}

	void OnFileItemClick(string name, PathInfo info) {
		if (name == "..") {
			// The '..' item carries the parent folder that UpFolder built, so it loads one level
			// up.
			LoadDirectory(info.path, true);
		} else if (info.isFile) {
			if (closeAfterSelection)
				dialogPopup.panel.ClosePanel();

			if (onFileSelected != null)
				foreach (var a in onFileSelected) 
					a(info.path);			
		} else
			LoadDirectory(info.path, true);

	}

	void LoadDirectory(string path, bool resetScroll) {
		PlayerPrefs.SetString("last_file_path", path);
		dialogPopup.entries.Clear();
		paths.Clear();

		// The up item is added unless restricted and at the root, and never at the absolute root;
		// with a Pictures root, '/sdcard/Pictures/' gets no '..' but '/sdcard/Pictures/a/' does.
		if (!restrictByRootPath || restrictByRootPath && path != GetRootPath(rootType)) {
			if (path != GetAbsoluteRootPath()) {
				dialogPopup.entries.Add("..");
				paths.Add(new PathInfo(false, UpFolder(path)));
			}
		}

		string[] dirs, files;
		try {
			dirs = Directory.GetDirectories(path);
			files = Directory.GetFiles(path);
		} catch (Exception) {
			// An unreadable or missing folder lists only the way up.
			dirs = files = new string[0];
		}

		foreach (var d in dirs) {
			// CheckFolder leaves out dot-named folders and folders whose subfolders cannot be
			// listed.
			if (CheckFolder(d)) {
				dialogPopup.entries.Add(GetName(d));
				// Folder paths get a trailing separator so they compare equal to the
				// separator-ended root path.
				paths.Add(new PathInfo(false, d + Path.DirectorySeparatorChar));
			}
		}
		foreach (var f in files) {
			// With no extensions every file is listed; otherwise the name needs a dot and one
			// matching ending, e.g. 'song.mp3' matches 'mp3' or '.mp3', and break stops it from
			// being added twice.
			if (extensions.Length == 0) {
				dialogPopup.entries.Add(GetName(f));
				paths.Add(new PathInfo(true, f));
			} else if (f.Contains(".")) {
				foreach (var e in extensions) {
					if (f.EndsWith(e)) {
						dialogPopup.entries.Add(GetName(f));
						paths.Add(new PathInfo(true, f));
						break;
					}
				}
			}
		}
		// On first open the popup's own open handler rebuilds the list, so only navigation inside
		// the dialog rebuilds here.
		if (resetScroll)
			dialogPopup.ResetEntries();
	}

	/// <summary>
	/// Upfolders the path.
	/// </summary>
	/// <returns>Up floder path</returns>
	/// <param name="path">Path string (string end with '/')</param>
	static string UpFolder(string path) {
		// For example '/sdcard/Music/a/' trims to '/sdcard/Music/a' and is cut after its last
		// separator to '/sdcard/Music/'; a path with no separator comes back with one appended,
		// and '/' maps to itself.
		path = path.TrimEnd(Path.DirectorySeparatorChar);
		int charPos = path.LastIndexOf(Path.DirectorySeparatorChar);

		string p = charPos < 0 ? path : path.Substring(0, charPos + 1);
		if (!p.EndsWith(Path.DirectorySeparatorChar.ToString()))
			p += Path.DirectorySeparatorChar;

		return p;
	}

	string GetName(string path) {
		path = path.TrimEnd(Path.DirectorySeparatorChar);
		return Path.GetFileName(path);
	}

	bool CheckFolder(string path) {
		if (GetName(path).StartsWith("."))
			return false;
		try {
			Directory.GetDirectories(path);
		} catch (Exception) {
			return false;
		}
		return true;
	}

	static string absRootPath;

	/// <summary>
	/// Climbs from the data path with UpFolder until the parent no longer changes or does not
	/// exist, then caches the result so later calls skip the climb.
	/// </summary>
	public static string GetAbsoluteRootPath() {
		if (absRootPath == null || absRootPath == string.Empty) {
			absRootPath = Application.dataPath;

			absRootPath = absRootPath.Replace('/', Path.DirectorySeparatorChar);

			while (absRootPath != UpFolder(absRootPath)) {
				string nextUp = UpFolder(absRootPath);
				if (!Directory.Exists(nextUp))
					break;
				else
					absRootPath = nextUp;
			}
		}

		return absRootPath;
	}

	public static string GetRootPath(RootPathType rootPathType) {
		string rootPath = "/sdcard/";
		switch (rootPathType) {
		case RootPathType.None: // do nothinf
			break;
		case RootPathType.Documents:
			rootPath += "Documents";
			break;
		case RootPathType.Music:
			rootPath += "Music";
			break;
		case RootPathType.Pictures:
			rootPath += "Pictures";
			break;
		}
		// The result ends in a separator, e.g. Music gives '/sdcard/Music/' where the separator is
		// '/', matching how LoadDirectory's folder paths end.
		if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
			rootPath += Path.DirectorySeparatorChar;
		return rootPath;
	}
}
