/*
 * Floating pickup: after Throw it falls ballistically with its collider off, splashes into Water,
 * then bobs on the surface for 60 seconds before sinking and being destroyed. A solid collider
 * touching its trigger sends OnCrateFinded upwards, and Harvest then pulls the crate to a
 * transform, repairs that Ship with life and moves count of good into its controller's hold. The
 * crate is destroyed only when both are used up; otherwise its trigger is enabled again.
 */
using UnityEngine;
using System.Collections;

public class Crate : MonoBehaviour
{
	public Good good;
	public float life;
	public int count;
	
	public AudioClip audioGet;
	
	private SphereCollider coll;
	private float waterline;
	
	// Use this for initialization
	private void Start () {
		useGUILayout = false;		
		gameObject.layer = 10; 
	}
  
	public virtual void Throw(Vector3 velocity)
	{
		StopAllCoroutines();
		StartCoroutine(throwAction(velocity));
		
	}
	
	private IEnumerator throwAction(Vector3 velocity)
    {
		Transform trans = transform;
		Vector3 rot = Random.onUnitSphere;
		
		SetCollider(false);
		
		while (trans.position.y >= 0)
        {
			velocity += Physics.gravity * Time.deltaTime;
			trans.position += velocity * Time.deltaTime;
			trans.RotateAround(rot, Time.deltaTime * 5);
			yield return new WaitForEndOfFrame();
		}		
		Water water = World.sharedWorld.water;
		water.Hit(trans.position);		
		StartCoroutine(deepAction(60));
	}
	
	private IEnumerator deepAction(float waitTime)
    {
		float lifeTime = 0;
		Transform trans = transform;
		
		SetCollider(true);
		
		yield return new WaitForSeconds(waitTime);
		while (true)
        {
			// Sinks 0.3 units per second; from waterline 0 it passes -3 after 10 seconds and is
			// destroyed.
			waterline -= Time.deltaTime * 0.3f;
			if (waterline < -3)
			{
				Destroy(gameObject);
			}
			
			lifeTime += Time.deltaTime;
			float angle = Time.timeSinceLevelLoad + trans.position.x;
			Vector3 pos = trans.position;
			// Adding x to the phase keeps crates at different positions from bobbing in step.
			pos.y = Mathf.Sin(angle) * 0.3f + waterline;
			trans.position = pos;
			yield return new WaitForEndOfFrame();
		}
	}

	
	public void Harvest(Transform target)
    {
		StartCoroutine(harvestAction(target));
	}
	
	private void SetCollider(bool value)
    {
		if (value)
        {
			if (!coll) {
				coll = gameObject.AddComponent<SphereCollider>();
				coll.isTrigger = true;
				coll.radius = 8;
			}
			gameObject.layer = 10;
		}
		else
        {
			gameObject.layer = 15;
		}
	}

	private IEnumerator harvestAction(Transform target)
    {
		// coll exists only after the crate has landed, so Harvest does nothing while it is still
		// in flight.
		if (coll)
        {
			SetCollider(false);
			Transform trans = transform;
			float speed = 0;
			while (target)
            {
				Vector3 delta = target.position - trans.position;
				// Speed grows by 4 units per second every second until the crate is within about
				// 0.7 units (squared distance 0.5).
				speed += Time.deltaTime * 4;
				trans.position += delta.normalized * speed * Time.deltaTime; 				
				if (delta.sqrMagnitude < 0.5) {
					break;
				}
				yield return new WaitForEndOfFrame();
			}
			
			if (target) {
				Ship ship = target.gameObject.GetParentComponent<Ship>();
				if(ship) {
									
					if (ship.damage > 0 && life > 0) {
						ship.Repair(life);
						life = 0;
					}
										
					if (count > 0 && ship.controller != null) {
						// count is cleared whenever Inc returns a positive value.
						if (ship.controller.hold.Inc(good, count) > 0) {
							count = 0;
						}
					}
					
					
				}
			}
		
			// If either part remains, e.g. an undamaged ship left life unused, the crate stays and
			// can be found again.
			if (life == 0 && count == 0) {
				Game.PlayClipAtPoint(audioGet,trans.position);
				Destroy(gameObject);
			}
			else {
				SetCollider(true);
			}
			
		}
	}
	
	private void OnTriggerEnter(Collider collider)
    {
		if (!collider.isTrigger) {
			collider.SendMessageUpwards("OnCrateFinded",this,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected void OnTargetEnter(Target tar)
    {
		tar.SendMessageUpwards("OnCrateFinded",this,SendMessageOptions.DontRequireReceiver);
	}
}
