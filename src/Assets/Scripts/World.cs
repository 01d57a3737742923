/*
 * Scene-wide registry, looked up by type and cached while it exists. Targets call NeedUpdate when
 * they start and when they are disabled, and the next Update rebuilds targets from every Target in
 * the scene. Each frame that list is handed to the Cursor, if there is one. Splash and Boom spawn
 * their effects only when the prefabs are set.
 */
using UnityEngine;
using System.Collections.Generic;

public class World : MonoBehaviour {

	public Water water;
	public GameObject splashSource;
	public GameObject boomSource;

	public List<Target> targets = new List<Target>();

	private bool needUpdate = true;

	static World _sharedWorld;
	public static World sharedWorld {
		get {
			if (!_sharedWorld) {
				_sharedWorld = (World)FindObjectOfType(typeof(World));
			}
			return _sharedWorld;
		}
	}

	public static float timeScale {
		get { return Time.timeScale; }
		set { Time.timeScale = value; }
	}

	public void NeedUpdate () {
		needUpdate = true;
	}

	void Update () {
		if (needUpdate) {
			needUpdate = false;
			targets.Clear();
			foreach (Target target in FindObjectsOfType(typeof(Target))) {
				targets.Add(target);
			}
		}
		Cursor cursor = (Cursor)FindObjectOfType(typeof(Cursor));
		if (cursor) {
			cursor.targets = targets;
		}
	}

	public void Splash (Vector3 position) {
		if (splashSource) {
			Instantiate(splashSource, position, Quaternion.identity);
		}
	}

	public void Boom (Vector3 position) {
		if (boomSource) {
			Instantiate(boomSource, position, Quaternion.identity);
		}
	}
}
