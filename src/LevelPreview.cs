/*
 * Once, in Start, scales the attached Image uniformly so that it fits both the canvas width and a
 * fixed fraction of the canvas height.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPreview : MonoBehaviour {

    Image img;
    public RectTransform canvas;

    void Start() {
        img = GetComponent<Image>();
        float heightFraction = 0.7560837f;
        img.rectTransform.localScale = Vector3.one * Mathf.Min((canvas.rect.width / img.rectTransform.rect.width), (canvas.rect.height * heightFraction) / img.rectTransform.rect.height);
    }

	void Update () {
	
	}
}
