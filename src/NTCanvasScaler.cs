/*
 * Fits canvases to the screen on Awake. The canvas tagged MainCanvas stores its reference size and
 * scale in static fields and picks width or height matching by orientation. When its background is
 * a sprite, it also sets the camera's orthographic size to fit. Other canvases copy the stored
 * scale, so it must be set first, and ScreenToCanvasPoint divides by it too.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class NTCanvasScaler : MonoBehaviour
{
		[SerializeField] static public  Vector2       size;
		[SerializeField] static public  Vector3       scale;
		[SerializeField] static public  bool          isPortrait;
		[SerializeField] static public  Canvas        mainCanvas;
		bool       				  isMainCanvas;
		Texture2D                    texture;
		RectTransform                rectTransform;
		CanvasScaler                 canvasScaler;
		GameObject                   mainBack;
		Image						  backgroundImage;
		SpriteRenderer				  backgroundSprite;
		static Vector2			      canvasPoint;


		void Init ()
		{
			if ( gameObject.tag == "MainCanvas")
			{			
				isMainCanvas = true;
				mainCanvas       = GetComponent <Canvas> ();
				mainBack         = GameObject.FindGameObjectWithTag ("MainBackground");
				if (mainBack) 
				{
					backgroundImage  = mainBack.GetComponent <Image> ();
				
					backgroundSprite  = mainBack.GetComponent <SpriteRenderer> ();
				}

				if (backgroundImage) 
					texture = backgroundImage.sprite.texture;
				else if (backgroundSprite)
					texture = backgroundSprite.sprite.texture;
			}
			else
			{
				isMainCanvas = false;
			}


			// Every canvas renders through the main camera, which RescaleCamera later sizes.
			GetComponent <Canvas>       ().worldCamera = Camera.main;
			rectTransform 				= GetComponent<RectTransform> ();
			canvasScaler                = GetComponent <CanvasScaler> ();
		}

		
		// Use this for initialization
		void Awake () 
		{
			Init();
			Rescale();
		}
		
	    void  Rescale()
		{
			if ( isMainCanvas)
			{
				RescaleMainCanvas();
			}
			else
			{
				RescaleWorldCanvas();
			}
		}

		void RescaleMainCanvas ()
		{
			size = canvasScaler.referenceResolution;
			scale = transform.localScale;
			// Portrait means reference width below height; it then matches width (0), and
			// landscape matches height (1).
			isPortrait = size.x < size.y;
			canvasScaler.matchWidthOrHeight = isPortrait ? 0f : 1f;

			if(backgroundSprite)
			    RescaleCamera ();
		}

		void RescaleWorldCanvas ()
		{
			// A zero scale means the main canvas has not stored one, so this canvas keeps its own.
			if ((rectTransform.localScale != scale) &&(scale != Vector3.zero))
			{
				rectTransform.localScale = scale;
			}
		}

		void RescaleCamera ()
		{
			float halfHeight;

			// In portrait, half-height comes from sprite width so the width fills the screen, e.g.
			// width 10 on a 1080x1920 screen gives 5*1920/1080 ≈ 8.89.
			if ( isPortrait)
				halfHeight = backgroundSprite.bounds.size.x / 2 * Screen.height/Screen.width;
			else 
				halfHeight = backgroundSprite.bounds.size.y / 2 ;
			
			// just in case
			if (halfHeight == 0 )
				halfHeight = 7.68f;

			// set orthographic size (half-height) to fit width or height
			GetComponent <Canvas> ().worldCamera.orthographicSize = halfHeight * 0.998f;
		}
		/// <summary>
		/// Convertors the screen to canvas point.
		/// </summary>
		/// <returns>The screen to canvas point.</returns>
		/// <param name="screenPosition">Screen position.</param>
		public static Vector2 ScreenToCanvasPoint (Vector2 screenPosition)
		{
			// Divides the world point by the main canvas scale, e.g. world (2, 1) with scale 0.01
			// gives (200, 100).
			canvasPoint = Camera.main.ScreenToWorldPoint(screenPosition);
			canvasPoint.x /=scale.x;
			canvasPoint.y /=scale.y;

			return canvasPoint;
		}
		
}
