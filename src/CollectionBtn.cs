/*
 * Opens the collection popup when clicked and becomes interactable 1 second after Start. It can
 * also reset its animator to the "Normal" state and play its particle system.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CollectionBtn : MonoBehaviour
{
	private Button btn;

	public ParticleSystem sys;

    private void Start()
	{
		this.btn = base.GetComponent<Button>();
		this.btn.onClick.AddListener(delegate
		{
			PopUpController.inst.CollectionPanel.Show();
		});
		base.StartCoroutine(this.EnableAfterDelay());
	}

	public void offAnimation()
	{
		this.GetComponent<Animator>().Play("Normal");
	}

	public void playParticle()
	{
		this.sys.Play();
	}

	private IEnumerator EnableAfterDelay()
	{
		yield return new WaitForSeconds(1f);
		this.btn.interactable = true;
		yield break;
	}
}
