/*
 * A clickable world sprite (each tile has one). The event system delivers the pointer click to it
 * through its Collider2D; while the button is not interactable or its collider is disabled, the
 * click is ignored. While not interactable its sprites' alpha is scaled by disabledAlpha.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TemplateExtensions;

public class WorldButton : MonoBehaviour, IPointerClickHandler
{
	public UnityGameObjectEvent onClick = new UnityGameObjectEvent();

	public float disabledAlpha = 0.5f;

	public Collider2D collider;

	private bool _interactable = true;
	public bool interactable
	{
		get { return _interactable; }
		set
		{
			if (_interactable == value)
				return;
			_interactable = value;

			if (disabledAlpha == 1f)
				return;
			float f = Mathf.Max(disabledAlpha, 0.01f);
			foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
			{
				Color c = sprite.color;
				c.a = value ? c.a / f : c.a * f;
				sprite.color = c;
			}
		}
	}

	void Awake()
	{
		if (collider == null)
			collider = GetComponent<Collider2D>();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (eventData.button != PointerEventData.InputButton.Left || !_interactable || !isActiveAndEnabled)
			return;
		if (collider != null && !collider.enabled)
			return;
		onClick.Invoke(gameObject);
	}
}
