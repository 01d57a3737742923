/*
 * Emits smoke at this object's pose through one particle emitter shared by every Smoke with the
 * same source. The emitter is kept in a static dictionary and recreated if destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Smoke : MonoBehaviour {
	public ParticleEmitter emitterSource;
	ParticleEmitter instance;
	public int emission;

	Transform _transform, _instanceTransform;
	float time;

	static Dictionary<ParticleEmitter, ParticleEmitter> shares = new Dictionary<ParticleEmitter, ParticleEmitter>();

	// Use this for initialization
	protected void Start () {
		if(!shares.TryGetValue(emitterSource, out instance) || !instance) {
			instance = (ParticleEmitter)Instantiate(emitterSource);
			// The shared emitter survives scene loads, and its world-space particles stay where
			// they were emitted while it is moved between owners.
			DontDestroyOnLoad(instance.gameObject);
			instance.useWorldSpace = true;
			instance.emit = false;
			instance.GetComponent<ParticleAnimator>().autodestruct = false;
			shares[emitterSource] = instance;
		}

		_transform = transform;
		_instanceTransform = instance.transform;
	}
	
	// Update is called once per frame
	protected void Update () {
		if (emission > 0) {
			_instanceTransform.position = _transform.position;
			_instanceTransform.rotation = _transform.rotation;

			time -= Time.deltaTime;
			// Emits emission particles per second using a time accumulator. At 20 with a 0.1 s
			// frame, time goes −0.1, −0.05, 0, so two particles are emitted.
			while (time < 0) {
				instance.Emit(1);
				time += 1f/emission;
			}
		}
	}
}
