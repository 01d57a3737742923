/*
 * Missile whose hit replaces any Fire already burning on the target with a new one lasting 10
 * seconds and dealing half the missile's power per second.
 */
using UnityEngine;

public class Carcass : Missile
{
	public Fire fireSource;
	
	protected override void Start()
    {
		base.Start();
	}
	
	public override void Apply(Target target)
    {
		base.Apply(target);
		foreach (Fire f in target.GetComponentsInChildren<Fire>())
		{
			Destroy(f.gameObject);
		}
		
		Fire fire = (Fire)Instantiate(fireSource);
		fire.target = target;
		fire.sender = sender;
		fire.lifetime = 10;
		fire.damagePerSecond = power * 0.5f;
        fire.transform.parent = target.transform;
    	fire.transform.localPosition = Vector3.zero;
	}
}
