/*
 * Close hides the panel by deactivating its own GameObject; nothing else runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimGetNewDice : MonoBehaviour
{
	public AnimGetNewDice()
	{
	}

	private void Start()
	{
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
	}
}
