/*
 * Pushes every settled brick sideways and up with a force that swells and fades, and speeds the
 * "Dust" particles with it. Start records the phase and an 8 s duration and announces the wind,
 * and FixedUpdate applies the forces while the event is started. When not auto-started, Stop ends
 * the event after 8 s. With autoStart set, the wind begins 3 s after Start and is never stopped by
 * the timer.
 */
using UnityEngine;

public class Wind : InGameEvent
{
	public float horizontalForce = 8f;
	public float verticalForce = 10f;
	public bool autoStart;

	private float _startTime;
	private float _runningTime;
	private ParticleSystem _dust;

	void Start() {
		if (autoStart) {
			Invoke("_StartEvent", 3);
		}
	}
	
	protected override void _StartEvent() {
		base._StartEvent();
		_dust = GameObject.Find("Dust").GetComponent<ParticleSystem>();
		_runningTime = 8f;
		// The π/2 offset makes the sine start at -1, so mod begins at 0, peaks at 1 after π
		// seconds and repeats every 2π seconds.
		_startTime = Time.time + (Mathf.PI / 2f);
		Singleton<EventManager>.Instance.DispatchEvent(new ParticleEvent(ParticleEvent.WIND_START));
	}
	
	protected override void _StopEvent(bool natural) {		
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.DispatchEvent(new ParticleEvent(ParticleEvent.WIND_STOP));
		}
	}

	void FixedUpdate() {
		if (_started) {
			float mod = (Mathf.Sin(Time.time - _startTime) + 1) / 2;
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[_dust.particleCount];
			int lengthParticles = _dust.GetParticles(particles);
			for (int i = 0; i < lengthParticles; i++) {
				Vector3 velocity = particles[i].velocity;
				// Particle z speed follows the strength, e.g. size 0.1 at mod 1 gives 10*0.1 + 0.2
				// = 1.2.
				velocity.z = mod * 10 * particles[i].size + 0.2f;
				particles[i].velocity = velocity;
			}
			_dust.SetParticles(particles, particles.Length);
			foreach (Brick brick in Singleton<BrickManager>.Instance.bricks) {
				// The brick still being placed is not pushed; each other brick gets up to (8, 10,
				// 0) per physics step at full strength.
				if (brick != Singleton<BrickManager>.Instance.currentBrick) {
					brick.gameObject.rigidbody.AddForce(new Vector3(mod * horizontalForce, mod * verticalForce, 0f));
				}
			}
			_runningTime -= Time.deltaTime;
			if (_runningTime <= 0 && !autoStart) {
				Stop();
			}
		}
	}
}
