/*
 * Finds enemies for the Target on the same object among World's targets. An opponent must still be
 * alive, be in another group, have neither side at peace, and be within range. nearest keeps the
 * smallest squared distance. CheckTarget keeps a target that still qualifies and otherwise
 * replaces it with the nearest one, or null.
 */
using UnityEngine;

public class Radar : MonoBehaviour {

	public float range = 150;

	bool isOpponent (Target op) {
		Target me = GetComponent<Target>();
		return op && op.damage < op.life && op.group != me.group && !op.peace && !me.peace
			&& (op.position - me.position).sqrMagnitude < range * range;
	}

	public void EachOpponent (System.Action<Target> action) {
		foreach (Target op in World.sharedWorld.targets) {
			if (isOpponent(op)) {
				action(op);
			}
		}
	}

	Target nearest () {
		Target result = null;
		float min = float.MaxValue;
		EachOpponent(delegate(Target op) {
			float sqr = (op.position - transform.position).sqrMagnitude;
			if (sqr < min) {
				min = sqr;
				result = op;
			}
		});
		return result;
	}

	public bool HasOpponent () {
		return nearest();
	}

	public bool HasOpponentOnStrikeDistance (float distance) {
		Target op = nearest();
		return op && (op.position - transform.position).magnitude < distance;
	}

	public void CheckTarget (ref Target target) {
		if (!isOpponent(target)) {
			target = nearest();
		}
	}
}
