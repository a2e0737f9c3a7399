/*
 * Exposes the alpha of the card's Image and fetches the Image on first use, so alpha works even
 * before Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
	public Text num;

	private Image img;

	public float alpha
	{
		get
		{
			if (this.img == null)
			{
				this.img = base.GetComponent<Image>();
			}
			return this.img.color.a;
		}
		set
		{
			if (this.img == null)
			{
				this.img = base.GetComponent<Image>();
			}
			// Only alpha changes; the colour channels are kept.
			this.img.color = new Color(this.img.color.r, this.img.color.g, this.img.color.b, value);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
