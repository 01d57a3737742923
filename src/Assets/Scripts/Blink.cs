/*
 * Fades the material alpha from 0 up to 1 and back down, taking about a second each way, in a loop
 * while the object is visible. Each time it becomes visible again, the fade restarts from
 * transparent.
 */
using UnityEngine;
using System.Collections;

public class Blink : MonoBehaviour {

	IEnumerator blink () {

		var mat = renderer.material;
		var color = mat.color;
		var alpha = 0f;
		color.a = alpha;
		while(true) {
			while (alpha < 1f) {
				alpha += Time.deltaTime;
				color.a = alpha;
				mat.color = color;
				yield return new WaitForEndOfFrame();
			}
			while(alpha > 0f) {
				alpha -= Time.deltaTime;
				color.a = alpha;
				mat.color = color;
				yield return new WaitForEndOfFrame();
			}
		}
	}

	protected void OnBecameVisible() {
		StartCoroutine(blink());
	}

	protected void OnBecameInvisible() {
		StopAllCoroutines();
	}
}
