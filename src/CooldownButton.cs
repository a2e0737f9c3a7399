/*
 * Pro build bonus button: once used it stays non-interactable for cooldown seconds of game time
 * (paused time does not count), then can be used again.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CooldownButton : MonoBehaviour
{
	public float cooldown = MajongGame.hintTime;

	private float timeLeft;

	public void StartCooldown()
	{
		timeLeft = cooldown;
		GetComponent<Button>().interactable = false;
	}

	void Update()
	{
		if (timeLeft <= 0)
			return;
		timeLeft -= Time.deltaTime;
		// Held off even if the game makes the button interactable meanwhile.
		GetComponent<Button>().interactable = timeLeft <= 0;
	}
}
