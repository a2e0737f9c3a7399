/*
 * Turns a wheel around z in two ways. Dragging follows the pointer's angle, and SetSpeed starts a
 * spin whose speed moves 0.1 toward zero each frame, after which the wheel eases to the nearest
 * 60-degree step. Setting wheelAngle accumulates the turn in soundAngle per sector and normalizes
 * the angle into -180..180 before applying it.
 */
using UnityEngine;

public class WheelScript : MonoBehaviour
{
	public int sectors = 6;
	public float wheelAngle
	{
		get
		{
			return transform.eulerAngles.z;
		}
		set
		{
			//sound
			soundAngle += value - wheelAngle;
			if (soundAngle >= 360)
			{
				soundAngle -= 360;
			}
			while (soundAngle < -180)
			{
				soundAngle += 360;
			}


			// soundAngle holds the turn since the last sector boundary. Once it reaches one sector
			// (60 degrees with 6 sectors), one sector is taken back off in the direction of
			// travel.
			if (Mathf.Abs(soundAngle) >= 360f / sectors)
			{
				soundAngle -= 360f/sectors * Mathf.Sign(soundAngle);
			}

			// For example, 270 becomes -90 and -200 becomes 160.
			while (Mathf.Abs(value) >= 180) { value -= 360 * Mathf.Sign(value); }

			transform.eulerAngles = Vector3.forward * value;
		}
	}

	float soundAngle = 0;

	void Start()
	{
	}
	float startAngle;
	float curAngle;
	float prevAngle;
	float deltaAngle;

	public void Drag()
	{
		curAngle = GetTouchAngle();
		wheelAngle = curAngle - startAngle;
	}

	public void BeginDrag()
	{
		startAngle = prevAngle = GetTouchAngle();
		// Stores the pointer angle minus the current wheel angle, so Drag turns the wheel relative
		// to the grab point instead of jumping.
		startAngle -= wheelAngle;
	}

	public void EndDrag()
	{
	}

	public float speed;
	bool isRotate = false;

	public void SetSpeed(float speed)
	{
		isRotate = true;
		this.speed = speed;
	}

	void EndRotate() {
	}

	// Update is called once per frame
	void Update()
	{


		if (Mathf.Abs(speed) > 0.01f)
		{
			// время между двумя фрэймами
			transform.Rotate(0, 0, -speed * Time.unscaledDeltaTime);
			// Speed steps 0.1 toward zero per frame and clamps at zero, so a speed of 5 stops
			// after about 50 frames.
			speed = speed > 0 ? Mathf.Max(0f, speed - 0.1f) : Mathf.Min(0f, speed + 0.1f);
		}
		else
		{
			// округляем угол до ближайшего сектора
			if (Mathf.Abs(Mathf.Round(transform.eulerAngles.z / 60) * 60 - transform.eulerAngles.z) * Time.unscaledDeltaTime > 0.001f)
			{
				// Turns by the gap to the nearest multiple of 60 times the frame time, so the snap
				// slows as it closes. At 70 degrees and 0.02 s per frame, it turns -0.2.
				transform.Rotate(0, 0, (Mathf.Round(transform.eulerAngles.z / 60) * 60 - transform.eulerAngles.z) * Time.unscaledDeltaTime);
			}
			else
			{
				if (isRotate)
				{
					// isRotate is set by SetSpeed and cleared once the wheel settles, so EndRotate
					// runs once per spin.
					isRotate = false;
					EndRotate();
				}
			}
		}
	}

	private Vector3 _temp;
	private float _offset;
	float GetTouchAngle() {
		_temp = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		if (_temp.x < 0) {
			_offset = 180;
		}
		else {
			_offset = 0;
		}
		// Atan converted to degrees gives -90..90. Adding 180 when x is negative covers the left
		// half, so results range from -90 to 270.
		return 57.2957795f * Mathf.Atan(_temp.y / _temp.x) + _offset;
	}
}
