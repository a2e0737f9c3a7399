/*
 * Saves level unlock flags and the current level index in PlayerPrefs. Both are created with
 * default values the first time they are read. Setting the current level rewrites the flags, so
 * every level up to it is marked 1 and every other level is marked 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelsTest : MonoBehaviour 
{
	static LevelsTest _instance;
	public static LevelsTest instance
	{
		get
		{
			if (_instance == null)
				_instance = new GameObject("LevelsTest").AddComponent<LevelsTest>();

			return _instance;
		}
	}

	public int[] levelList
	{
		get
		{
			if (!PlayerPrefs.HasKey("levelList"))
			{
				// On first read, 99 slots are created with only the first level marked as 1.
				int[] temp = new int[99];
				Array.Clear(temp, 0, 99);
				temp[0] = 1;
				PlayerPrefsX.SetIntArray("levelList", temp);
			}
			// Every read loads the array from PlayerPrefs again, so changing the returned copy
			// does not save anything until it is assigned back.
			return PlayerPrefsX.GetIntArray("levelList");
		}
		set { PlayerPrefsX.SetIntArray("levelList", value); }
	}

	public int currentLevel
	{
		get
		{
			if (!PlayerPrefs.HasKey("currentLevel"))
			{
				PlayerPrefs.SetInt("currentLevel", 0);
				PlayerPrefs.Save();
			}
			return PlayerPrefs.GetInt("currentLevel");
		}
		set
		{
			PlayerPrefs.SetInt("currentLevel", value);
			// The flags are rebuilt before saving, so the current level and the flags are written
			// in the same save.
			ResetToCurrentLevel();
			PlayerPrefs.Save();
		}
	}

	public void ResetToCurrentLevel()
	{
		int[] temp = levelList;
		for (int i = 0; i < temp.Length; i++)
		{
			// With currentLevel 3 the result is [1,1,1,1,0,…]. With 0 only the first level is
			// marked.
			if (i <= currentLevel)
				temp[i] = 1;
			else
				temp[i] = 0;
		}
		levelList = temp;
	}
}
