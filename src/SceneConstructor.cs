/*
 * Spawns one labelled ConstructSceneElement prefab for each name in a ReadSceneNames component on
 * the same object, parented under the object named Scenes. CreateScenesList calls
 * CreateConstructItem once per name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadSceneNames : MonoBehaviour {
	public string[] scenes;
}

public class SceneConstructor : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void CreateConstructItem(string name)
	{
		GameObject selector = Instantiate(Resources.Load("ConstructSceneElement")) as GameObject;
		selector.transform.parent = GameObject.Find("Scenes").transform;
		// The integer overload of Random.Range excludes its maximum, so each axis falls between
		// -500 and 499 in local space.
		selector.transform.localPosition = new Vector3(Random.Range(-500, 500), Random.Range(-500, 500), 0);
		selector.name = name;
		selector.GetComponentInChildren<Text>().text = name;
		selector.transform.localScale = Vector3.one;
	}

	public void CreateScenesList()
	{
		string[] scenes = GetComponent<ReadSceneNames>().scenes;
		for(int i = 0; i < scenes.Length; i++){
			CreateConstructItem(scenes[i]);
		}
	}
}
