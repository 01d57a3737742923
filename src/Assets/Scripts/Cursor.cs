/*
 * Draws a pooled indicator for each of the first ten targets, stopping at the first null. A target
 * inside the main camera's view gets a life bar just below it, scaled by its life. A target
 * outside the view gets an arrow marker pinned to the screen edge, pointing away from the center.
 * Each is tinted by group and peace. Unused pool slots are hidden every LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cursor : MonoBehaviour {

	public Transform markerSource;

	public Transform lifebarSource;

	public Material alliesMaterial;

	public Material neutralMaterial;
	
	public Material enemiesMaterial;

	public List<Target> targets;
	
	private Transform[] markers;
	
	private Transform[] lifebars;

	private static Vector3 viewportCenter = new Vector3(0.5f, 0.5f, 10);

	private Camera mainCamera;

	public Camera guiCamera;

	private Vector3 guiCameraCenter;

	private Vector3 lifebarScale;

	protected void Start()
    {
		lifebarScale = lifebarSource.localScale;

		mainCamera = Camera.main;
		guiCameraCenter = guiCamera.ViewportToWorldPoint(viewportCenter);

		// Ten markers and ten life bars are made once, so at most ten targets are ever shown.
		markers = new Transform[10];
		lifebars = new Transform[10];

		for(int a = 0; a < 10; a++) {
			markers[a] = (Transform)Instantiate(markerSource);
			markers[a].gameObject.layer = 31;
			markers[a].parent = transform;

			lifebars[a] = (Transform)Instantiate(lifebarSource);
			lifebars[a].gameObject.layer = 31;
			lifebars[a].parent = transform;
		}
	}

	protected void LateUpdate() {
		updateMarkers();
	}

	private Vector3 trunkViewport(Vector3 point) {

		// A point behind the camera is mirrored through the viewport center so its marker lands on
		// the matching edge.
		if(point.z < 0) {
			point = viewportCenter * 2 - point;
		}

		Vector3 ve = point - viewportCenter;
		
		Vector3 vr;
		
		// The offset is scaled until its larger axis reaches 0.5. From (1.5, 0.7), the offset
		// (1.0, 0.2) is divided by 2, giving (0.5, 0.1), which lands on the edge at (1.0, 0.6).
		float xa = Mathf.Abs(ve.x / 0.5f);
		float ya = Mathf.Abs(ve.y / 0.5f);
		if(Mathf.Abs(xa) > Mathf.Abs(ya)) {
			vr = ve / xa;
		} else {
			vr = ve / ya;
		}
		
		vr.z = 0;
		
		return vr + viewportCenter;
	}

	private Material getMaterial(Target target) {
		
		if(target.group == 2) {
			return alliesMaterial;
		}

		if(target.peace) {
			return neutralMaterial;
		}

		return enemiesMaterial;
	}

	private void updateMarkers() {

		int index = 0;
		if(targets != null) {
			// The loop stops at the first null target, so any targets after it get no indicator.
			for(; index < markers.Length && index < targets.Count && targets[index] != null; index++) {

				Vector3 viewPosition = mainCamera.WorldToViewportPoint(targets[index].position);

				if(viewPosition.z > 0 && viewPosition.x > 0 && viewPosition.x < 1 && viewPosition.y > 0 && viewPosition.y < 1) {
					markers[index].gameObject.SetActiveRecursively(false);
					lifebars[index].gameObject.SetActiveRecursively(true);

					// Moving down 0.05 of the viewport places the life bar below the target's
					// position.
					viewPosition.y -= 0.05f;

					Vector3 guiPosition = guiCamera.ViewportToWorldPoint(viewPosition);
					lifebars[index].position = guiPosition;

					Vector3 scale = lifebarScale;
					scale.x *= targets[index].GetLifeProgress();
					lifebars[index].localScale = scale;

					lifebars[index].renderer.sharedMaterial = getMaterial(targets[index]);

				} else {
					markers[index].gameObject.SetActiveRecursively(true);
					lifebars[index].gameObject.SetActiveRecursively(false);

					Vector3 guiPosition = guiCamera.ViewportToWorldPoint(trunkViewport(viewPosition));
					
					Vector3 dir = guiPosition - guiCameraCenter;
					
					markers[index].position = guiPosition;
					markers[index].rotation = Quaternion.LookRotation(dir);

					markers[index].renderer.sharedMaterial = getMaterial(targets[index]); 
				}
			}
		}
		// Whatever slots the loop left unused, or all ten when targets is null, are hidden.
		for(; index < markers.Length; index++) {
			markers[index].gameObject.SetActiveRecursively(false);
			lifebars[index].gameObject.SetActiveRecursively(false);
		}
	}
}
