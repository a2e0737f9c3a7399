/*
 * A draggable UI object. While dragged it follows the pointer and lets the pointer through to what
 * lies beneath (its CanvasGroup stops blocking raycasts), so a DragNDropPlaceholder under it gets the
 * drop and, if it takes the object, records itself as currentPlaceholder. Let go over such a
 * placeholder, the object moves into it and the placeholder's onItemDropped(object, true) fires;
 * otherwise it goes back where it came from.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragNDropObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public static GameObject draggingObject;
	public static DragNDropPlaceholder currentPlaceholder;

	private Transform startParent;
	private Vector3 startPosition;

	public void OnBeginDrag(PointerEventData eventData)
	{
		draggingObject = gameObject;
		currentPlaceholder = null;
		startParent = transform.parent;
		startPosition = transform.position;
		transform.SetAsLastSibling();
		SetBlocksRaycasts(false);
	}

	public void OnDrag(PointerEventData eventData)
	{
		transform.position += (Vector3)eventData.delta;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		DragNDropPlaceholder placeholder = currentPlaceholder;
		if (placeholder != null)
		{
			transform.SetParent(placeholder.transform, false);
			transform.localPosition = Vector3.zero;
			if (placeholder.onItemDropped != null)
				placeholder.onItemDropped.Invoke(gameObject, true);
		}
		else
		{
			transform.SetParent(startParent, true);
			transform.position = startPosition;
		}
		SetBlocksRaycasts(true);
		draggingObject = null;
		currentPlaceholder = null;
	}

	private void SetBlocksRaycasts(bool value)
	{
		CanvasGroup group = GetComponent<CanvasGroup>();
		if (group != null)
			group.blocksRaycasts = value;
	}
}
