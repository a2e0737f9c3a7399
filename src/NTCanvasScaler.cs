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
		Image						  backgroundC;
		SpriteRenderer				  backgroundG;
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
					backgroundC  = mainBack.GetComponent <Image> ();
				
					backgroundG  = mainBack.GetComponent <SpriteRenderer> ();
				}

				if (backgroundC) 
					texture = backgroundC.sprite.texture;
				else if (backgroundG)
					texture = backgroundG.sprite.texture;
			}
			else
			{
				isMainCanvas = false;
			}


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
			isPortrait = size.x < size.y;
			canvasScaler.matchWidthOrHeight = isPortrait ? 0f : 1f;

			if(backgroundG)
			    RescaleCamera ();
		}

		void RescaleWorldCanvas ()
		{
			if ((rectTransform.localScale != scale) &&(scale != Vector3.zero))
			{
				rectTransform.localScale = scale;
			}
		}

		void RescaleCamera ()
		{
			float camWidth;

			if ( isPortrait)
				camWidth = backgroundG.bounds.size.x / 2 * Screen.height/Screen.width;
			else 
				camWidth = backgroundG.bounds.size.y / 2 ;
			
			// just in case
			if (camWidth == 0 )
				camWidth = 7.68f;

			// set camera width to fit width or height
			GetComponent <Canvas> ().worldCamera.orthographicSize = camWidth * 0.998f;
		}
		/// <summary>
		/// Convertors the screen to canvas point.
		/// </summary>
		/// <returns>The screen to canvas point.</returns>
		/// <param name="screenPosition">Screen position.</param>
		public static Vector2 ScreenToCanvasPoint (Vector2 screenPosition)
		{
			canvasPoint = Camera.main.ScreenToWorldPoint(screenPosition);
			canvasPoint.x /=scale.x;
			canvasPoint.y /=scale.y;

			return canvasPoint;
		}
		
}
