/*
 * Animates an object thrown into water. Throw moves it in a hand-integrated ballistic arc until it
 * drops below y = 0, passes the landing point to the scene's Water object, then starts an endless
 * bobbing float around waterline.
 */
using UnityEngine;
using System.Collections;

public class Cinematic : MonoBehaviour {

	public GameObject waterExplosion;
	public bool isFloating;
	public float waterline;

	// Use this for initialization
	void Start () {
		useGUILayout = false;
	}

	public virtual void Throw(Vector3 velocity) {
		// Stopping first cancels any flight or float in progress, so a floating object can be
		// thrown again.
		StopAllCoroutines();
		StartCoroutine(throwAction(velocity));
	}

	IEnumerator throwAction(Vector3 velocity) {
		Transform trans = transform;
		Vector3 rot = Random.onUnitSphere;
		// Velocity gains gravity each frame before it moves the position.
		while (trans.position.y >= 0) {
			velocity += Physics.gravity * Time.deltaTime;
			trans.position += velocity * Time.deltaTime;
			trans.RotateAround(rot, Time.deltaTime * 5);
			yield return new WaitForEndOfFrame();
		}
		Water water = (Water)FindObjectOfType(typeof(Water));
		water.Hit(trans.position);
		Float();
	}

	public virtual void Float() {
		StartCoroutine(floatAction());
	}

	IEnumerator floatAction() {
		isFloating = true;
		float lifeTime = 0;
		Transform trans = transform;
		while (true) {
			lifeTime += Time.deltaTime;
			// Adding x to the phase makes objects at different positions bob out of step. Height
			// swings ±0.3 around waterline, roll swings ±20 degrees, and yaw drifts slowly through
			// ±180.
			var angle = Time.timeSinceLevelLoad + trans.position.x;
			Vector3 pos = trans.position;
			pos.y = Mathf.Sin(angle) * 0.3f + waterline;
			trans.position = pos;
			Vector3 euler = trans.eulerAngles;
			euler.z = Mathf.Cos(angle) * 20;
			euler.y = Mathf.Sin(lifeTime / 20) * 180;
			trans.eulerAngles = euler;
			yield return new WaitForEndOfFrame();
		}
	}
}
