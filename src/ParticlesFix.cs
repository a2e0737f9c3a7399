/*
 * While timeScale is zero, advances the active particle system by unscaled frame time, then calls
 * Play once time resumes.
 */
using UnityEngine;

public class ParticlesFix : MonoBehaviour {

	ParticleSystem ps;
	bool wasPaused;

	void Awake() {
		ps = GetComponent<ParticleSystem>();
	}

	void Update() {
		if (ps != null && ps.gameObject.activeSelf && Time.timeScale == 0) {
			ps.Simulate(Time.unscaledDeltaTime , true, false);
			wasPaused = true;
		} else if (wasPaused) {
			ps.Play(true);
			wasPaused = false;
		}
	}
}
