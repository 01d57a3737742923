/*
 * Bomb flies ballistically after Throw until it reaches height zero, reports the splash to the
 * scene's Water, then arms a trigger sphere and explodes after 20 seconds or on touching a solid
 * collider. Cock arms it at once with a larger radius. Explode spawns the effect, sends
 * BombExploded to its parents and destroys the bomb.
 */
using System;
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour
{
	public GameObject sender;
	private SphereCollider coll;
	public GameObject explosionSource;

	public int group;
	public float power = 200;
	
	// Use this for initialization
	private void Start () {
		useGUILayout = false;		
		gameObject.layer = 10; 
	}
  
  	public virtual void Throw(Vector3 velocity)
	{
		// Stopping running coroutines keeps a second Throw from driving two flight loops at once.
		StopAllCoroutines();
		StartCoroutine(throwAction(velocity));
	}
	
	private IEnumerator throwAction(Vector3 velocity)
    {
		Transform trans = transform;
		Vector3 rot = UnityEngine.Random.onUnitSphere;
		
		// Gravity is integrated by hand each frame instead of by a Rigidbody; the loop ends as
		// soon as y drops below zero.
		while (trans.position.y >= 0)
        {
			velocity += Physics.gravity * Time.deltaTime;
			trans.position += velocity * Time.deltaTime;
			trans.RotateAround(rot, Time.deltaTime * 5);
			yield return new WaitForEndOfFrame();
		}		
		Water water = (Water)FindObjectOfType(typeof(Water));
		water.Hit(trans.position);		
		StartCoroutine(deepAction(20));
	}
	
	public void Cock()
	{
		SetCollider(true);
		coll.radius = 3;
	} 
	
	private IEnumerator deepAction(float waitTime)
    {
		SetCollider(true);
		yield return new WaitForSeconds(waitTime);		
		Explode();
	}
	
	private void SetCollider(bool value)
    {
		if (value)
        {
			// The collider is created once; later calls only switch the layer, so a radius of 3
			// set by Cock is kept.
			if (!coll)
            {
				coll = gameObject.AddComponent<SphereCollider>();
				coll.isTrigger = true;
				coll.radius = 2;
			}
			gameObject.layer = 10;
		}
		else
        {
			gameObject.layer = 15;
		}
	}
	
	public void Explode()
    {
		Instantiate(explosionSource, transform.position, Quaternion.identity);
		gameObject.SendMessageUpwards("BombExploded", this, SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
	
	private void OnTriggerEnter(Collider collider)
    {
		if (!collider.isTrigger)
        {
			Target tar = collider.GetParentComponent<Target>();
			// && binds tighter than ||, so a group 0 bomb explodes on any solid collider, while
			// any other group needs a Target of a different group.
			if (tar != null && tar.group != group || group == 0)
            {
				collider.SendMessageUpwards("BombHit", this,SendMessageOptions.DontRequireReceiver);
				Explode();
			}	
		}
	}	
}
