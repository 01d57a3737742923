/*
 * A cargo hold counting each Good by its enum index, with the total capped by capacity: Inc adds
 * what fits, Dec takes one if there is any, and OnEncode/OnDecode save and restore the counts.
 */
using UnityEngine;

public class Hold : MonoBehaviour {

	public int capacity = 20;
	public int[] goods = GoodHelper.EmptyGoods();

	public int Inc (Good good, int count) {
		int free = capacity;
		foreach (int n in goods) {
			free -= n;
		}
		// Example: with capacity 20 and 15 items held, Inc(Good.Knippel, 8) adds and returns 5.
		count = Mathf.Min(count, free);
		if (count <= 0) {
			return 0;
		}
		goods[(int)good] += count;
		return count;
	}

	public bool Dec (Good good) {
		if (goods[(int)good] > 0) {
			goods[(int)good]--;
			return true;
		}
		return false;
	}

	public void OnEncode (Coder coder) {
		coder.EncodeArray("goods", goods);
	}

	public void OnDecode (Coder coder) {
		goods = GoodHelper.ConvertGoods(coder.DecodeArray("goods", goods));
	}
}
