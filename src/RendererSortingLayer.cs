/*
 * Applies inspector sorting settings to the attached Renderer on Start, fetching the Renderer on
 * first use and caching it.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class RendererSortingLayer : MonoBehaviour
{
	public bool useLayerName;
	public int sortingOrder;
	public int sortingLayerID;
	public string sortingLayerName;

	Renderer _renderer;

	Renderer renderer
	{
		get
		{
			if(_renderer == null)
			{
				_renderer = GetComponent<Renderer>();        
			}
			return _renderer;
		}
	}

	void Start()
	{
		SetSortingLayerOrder();
	}

	public void SetSortingLayerOrder()
	{
		// The flag picks either the layer name or the numeric layer ID; the sorting order is
		// applied in both cases.
		if(useLayerName)
		{
			renderer.sortingLayerName = sortingLayerName;
		}
		else
		{
			renderer.sortingLayerID = sortingLayerID;
		}
		renderer.sortingOrder = sortingOrder;
	}
}
