/*
 * Patrols a route around its start point and chases and fires at any opponent the radar keeps. The
 * goal is the target's position or else the current route point, which advances cyclically once
 * the ship is within four times its speed. Steering sets turnSpeed to the goal's bearing in
 * degrees, clamped to ±30.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Ship))]
public class ShipAI : MonoBehaviour {

	public float routeRadius = 50;

	private Ship ship;
	private Transform trans;
	private List<Vector3> route;
	private int point;
	private Target target;

	void Start () {
		ship = GetComponent<Ship>();
		trans = transform;
		route = PathHelper.RouteAroundPoint(trans.position, routeRadius);
	}

	void Update () {
		ship.radar.CheckTarget(ref target);
		Vector3 goal = route[point];
		if (target) {
			goal = target.position;
			ship.Fire();
		} else if ((goal - trans.position).magnitude < ship.GetSpeed() * 4) {
			point = (point + 1) % route.Count;
		}
		Vector3 local = trans.InverseTransformPoint(goal);
		ship.turnSpeed = Mathf.Clamp(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg, -30, 30);
	}
}
