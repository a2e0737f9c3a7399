/*
 * Plays three firework pairs in a chain for a win; each stage starts the next one after a delay
 * and moves its own renderers into the GUI sorting layer. The stages start at 0, 1 and 2.4
 * seconds, and the last pair is moved at 3.4 seconds; lose stops only the first pair.
 */
using UnityEngine;
using System.Collections;

public class AnimationSalut : MonoBehaviour {

	public ParticleSystem sulutParent1;
	public ParticleSystem sulut1;

	public ParticleSystem sulutParent2;
	public ParticleSystem sulut2;

	public ParticleSystem sulutParent3;
	public ParticleSystem sulut3;

	public void win()
	{
		// Coroutines are started by name, so renaming part1, part2 or part3 breaks the chain
		// without a compile error.
		StartCoroutine("part1");
		sulutParent1.Play();
		sulut1.Play();
	}
	public void lose()
	{
		transform.GetChild(4).gameObject.SetActive(false);
		sulutParent1.Stop();
		sulut1.Stop();
	}
	IEnumerator part1(){
		
		yield return new WaitForSeconds(1);
		// Orders 6, 5 and 4 for successive stages make the earlier bursts draw above the later
		// ones.
		sulutParent1.GetComponent<Renderer>().sortingLayerName = "GUI";
		sulutParent1.GetComponent<Renderer>().sortingOrder = 6;
		sulut1.GetComponent<Renderer>().sortingLayerName = "GUI";
		sulut1.GetComponent<Renderer>().sortingOrder = 6;
		
		StartCoroutine("part2");
		sulutParent2.Play();
		sulut2.Play();
	}
	
	IEnumerator part2(){
		
		
		yield return new WaitForSeconds(1.4f);
		sulutParent2.GetComponent<Renderer>().sortingLayerName = "GUI";
		sulutParent2.GetComponent<Renderer>().sortingOrder = 5;
		sulut2.GetComponent<Renderer>().sortingLayerName = "GUI";
		sulut2.GetComponent<Renderer>().sortingOrder = 5;
		
		StartCoroutine("part3");
		sulutParent3.Play();
		sulut3.Play();
	}
	IEnumerator part3(){
		yield return new WaitForSeconds(1);
		sulutParent3.GetComponent<Renderer>().sortingLayerName = "GUI";
		sulutParent3.GetComponent<Renderer>().sortingOrder = 4;
		sulut3.GetComponent<Renderer>().sortingLayerName = "GUI";
		sulut3.GetComponent<Renderer>().sortingOrder = 4;

	}

}
