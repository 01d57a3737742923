/*
 * Builds ten random waypoints on a circle of the given radius around a point.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PathHelper 
{
	public static List<Vector3> RouteAroundPoint(Vector3 point, float radius)
	{
		List<Vector3> resut = new List<Vector3>(10);
		for (int i = 0; i < 10; i++)
		{
			// Angles span only 0 to π, so every point lies on the half circle with x ≥ point.x.
			float angle = Random.Range(0, Mathf.PI);
			Vector3 p = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle)) * radius + point;
			resut.Add(p);
		}
		return resut;
	}
}
