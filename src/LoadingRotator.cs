/*
 * Turns its transform around z in fixed negative steps while enabled, one full turn per loopTime
 * split into sectors steps.
 */
using UnityEngine;
using TemplateExtensions;

public class LoadingRotator : MonoBehaviour {

	public float loopTime = .75f;

	public int sectors = 9;

	float currentAngle;
	float deltaAngle;
	Quaternion q;

	void OnEnable() {
		q = transform.rotation;
		currentAngle = q.eulerAngles.z;
		// With 9 sectors each step is 40 degrees, repeated every loopTime/9 seconds.
		deltaAngle = 360f / sectors;

		this.InvokeActionRepeating(0, loopTime / sectors, Rotate, true);
	}

	void OnDisable() {
		this.CancelInvokeActionRepeating();
	}

	void Rotate() {
		currentAngle -= deltaAngle;
		q.eulerAngles = currentAngle * Vector3.forward;
		transform.rotation = q;
	}
}
