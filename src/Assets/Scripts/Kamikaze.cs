/*
 * Steers a Ship onto a collision course with its radar target. On start it gives the child Bomb
 * the ship's group and arms it, then every 0.4 seconds it aims at a predicted intercept point.
 * When the bomb explodes, BombExploded reaches this component and crushes the ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Ship))]
public class Kamikaze : MonoBehaviour
{
	private Transform _transform;
	private Ship ship;
	private Target target;
			
	protected void Start()
    {
		ship = GetComponent<Ship>();
		_transform = transform;
		
		Bomb c = GetComponentInChildren<Bomb>();
		c.group = ship.group;
		c.Cock();
		
		StartCoroutine(fightTask());
	}		
	
	protected void Update()
	{	
	}
	
	private IEnumerator fightTask()
	{	
		yield return new WaitForSeconds(0.1f);
		while (true)
		{
			ship.radar.CheckTarget(ref target);

		    if (target)
            {
				Vector3 myPos = _transform.position;
				Vector3 tarPos = target.position;
				Vector3 tarVel = target.GetVelocity();
				// The intercept speed is three times the faster of the two speeds, which keeps the
				// lead point near the target.
				float sp = Mathf.Max(ship.GetSpeed(), tarVel.magnitude)*3;
				
				tarPos = Ballistics.GetCollision(tarPos, tarVel, myPos, sp);
				
				Vector3 localTarget = _transform.InverseTransformPoint(tarPos);
				Vector3 localCurrent = Vector3.forward;
				ship.turnSpeed = calculateTurnSpeed(localCurrent, localTarget);
				
			}
			else
			{
				ship.turnSpeed = 0;
			}
			
			yield return new WaitForSeconds(0.4f);
		}
	}

	protected void BombExploded(Bomb bomb)
	{
		ship.Crush();
	}
	
	private float calculateTurnSpeed(Vector3 current, Vector3 target)
	{
		// find in plane x,z
		float agamma = Mathf.Atan2(current.x, current.z);
		float bgamma = Mathf.Atan2(target.x,target.z);
		// current is always forward, so agamma is 0 and the result is twice the target's bearing
		// in the x,z plane; a target 45 degrees to the right gives about 1.57.
		float gamma = bgamma - agamma;
		return gamma * 2;
	}
}
