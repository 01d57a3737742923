/*
 * Cinematic that, once floating, waits a delay and then eases its rotation toward a set value
 * while bobbing and sinking, and is destroyed below a waterline of -3.
 */
using UnityEngine;
using System.Collections;

public class Garbage : Cinematic
{
	public Quaternion rotation = Quaternion.identity;
	
	public override void Float()
	{
		base.Float();
		// Float starts sinking after 3 seconds; Deep lets a caller choose the delay.
		StartCoroutine(deepAction(3));	
	}
	
	public void Deep(float waitTime)
	{
		StartCoroutine(deepAction(waitTime));
	}
	
	private IEnumerator deepAction(float waitTime)
	{
		isFloating = true;
		float lifeTime = 0;
		Transform trans = transform;

		yield return new WaitForSeconds(waitTime);
		while (true)
		{
			// Lerp by deltaTime covers a fraction of the remaining turn each frame, so the turn
			// slows near the target rotation.
			trans.rotation = Quaternion.Lerp(trans.rotation, rotation, Time.deltaTime);
			waterline -= Time.deltaTime * 0.3f;
			if (waterline < -3)
			{
				Destroy(gameObject);
			}
			
			lifeTime += Time.deltaTime;
			float angle = Time.timeSinceLevelLoad + trans.position.x;
			Vector3 pos = trans.position;
			pos.y = Mathf.Sin(angle) * 0.3f + waterline;
			trans.position = pos;
			yield return new WaitForEndOfFrame();
		}		
	}	
}
