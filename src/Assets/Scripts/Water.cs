/*
 * Spawns the water explosion at the hit point lowered to sea level, using the prefab's own
 * rotation.
 */
using UnityEngine;

public class Water : MonoBehaviour {

	public WaterExplosion explosionSource;

	public void Hit (Vector3 position) {
		position.y = 0;
		Instantiate(explosionSource, position, explosionSource.transform.rotation);
	}
}
