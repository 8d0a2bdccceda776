using UnityEngine;

public class ParticleAnimator : MonoBehaviour {

	double lastTime;
	ParticleSystem particle;

	void Awake(){
		particle = GetComponent<ParticleSystem> ();
	}

	// Use this for initialization
	void Start () {
		lastTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		// Real time keeps advancing while Time.timeScale is zero, so the effect still plays during
		// pause.
		float deltaTime = Time.realtimeSinceStartup - (float)lastTime;
		// Advances by the elapsed seconds without restarting the system.
		particle.Simulate (deltaTime,true, false);
		lastTime = Time.realtimeSinceStartup;
	}
}
