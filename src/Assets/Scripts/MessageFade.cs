/*
 * Counts time down each frame and uses it, clamped to 0..1, as the text's alpha, so with 4 the
 * text fades out over its last second and is then destroyed.
 */
using UnityEngine;

public class MessageFade : MonoBehaviour {

	public float time = 4;

	private Material material;

	protected void Start () {
		material = GetComponent<GUIText>().material;
	}

	protected void Update () {
		time -= Time.deltaTime;
		Color color = material.color;
		color.a = Mathf.Clamp01(time);
		material.color = color;
		if(time <= 0) {
			Destroy(gameObject);
		}
	}
}
