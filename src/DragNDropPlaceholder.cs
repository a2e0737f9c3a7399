/*
 * Records itself as the drop target when a dragged object is released over it, provided it is
 * empty or allows several objects and, if restricted, the object is in the allowed list.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DragNDropPlaceholder : MonoBehaviour, IDropHandler
{
	public bool allowMultipleObjects;
	public bool onlyAllowedObjects;
	public DragNDropObject[] allowedObjects;

	[System.Serializable]
	public class GOBoolUnityEvent : UnityEvent<GameObject, bool>
	{

	}
	[SerializeField]
	public GOBoolUnityEvent onItemDropped;

	public DragNDropObject item
	{
		get
		{
			return (transform.childCount > 0)? GetComponentInChildren<DragNDropObject>() : null;
		}
	}

	public void OnDrop(PointerEventData eventData)
	{
		if(allowMultipleObjects || item == null)
		{
			if(onlyAllowedObjects && CheckAllowedObjects(DragNDropObject.draggingObject.GetComponent<DragNDropObject>()) || !onlyAllowedObjects)
			{
				DragNDropObject.currentPlaceholder = this;
			}
		}
	}

	public bool CheckAllowedObjects(DragNDropObject dObject)
	{
		// Linear scan using Equals; an empty list rejects everything, so with onlyAllowedObjects
		// set nothing can be dropped here.
		for(int i = 0; i < allowedObjects.Length; i++)
		{
			if(allowedObjects[i].Equals(dObject))
			{
				return true;
			}
		}
		return false;
	}
}
