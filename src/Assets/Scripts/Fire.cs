/*
 * Damage-over-time effect parented to a Target, dealing damagePerSecond scaled by frame time until
 * lifetime runs out.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
	public Target target;
	public GameObject sender;
	
	public float lifetime = 10;
	public float damagePerSecond = 10;
	
	private void Start()
	{
		if (target)
		{
			transform.parent = target.transform;
			transform.localPosition = Vector3.zero;
		}
    }
	
	private void Update()
	{
		// A destroyed sender compares equal to null in Unity; this turns it into a real null
		// before Damage.
		if (!sender) sender = null;
		if (target)
		{
			target.Damage(damagePerSecond * Time.deltaTime, sender);			
		}
		lifetime -= Time.deltaTime;
		if (lifetime < 0)
		{
			// Children are detached and their emitters stopped so existing particles finish
			// instead of vanishing with the fire.
			while (transform.childCount > 0)
			{
				Transform t = transform.GetChild(0);
				t.parent = null;
				t.particleEmitter.emit = false;
			}
			Destroy(gameObject);
		}
	}
}
