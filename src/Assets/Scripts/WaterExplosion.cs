/*
 * Splash effect that starts at 0.1 scale, notifies the world and plays a sound. It then grows by
 * one unit per second in x and y until life runs out and it destroys itself.
 */
using UnityEngine;

public class WaterExplosion : MonoBehaviour {
	public float life = 4;
	private Transform trans;
	private Material circleMaterial;

	public AudioClip audioSplash;
	void Start () {
		trans = transform;
		trans.localScale = new Vector3(0.1f, 0.1f, 1);
		World.sharedWorld.Splash(trans.position);
		Game.PlayClipAtPoint(audioSplash, trans.position);
	}

	// Update is called once per frame
	void Update () {
		trans.localScale += new Vector3(1, 1, 0) * Time.deltaTime;
		life -= Time.deltaTime;
		if (life <= 0) {
			Destroy(gameObject);
		}
	}
}
