/*
 * Shows a 0..1 progress value by scaling the object along x. Start records the starting x scale as
 * full width, and each change to progress rescales the object.
 */
using UnityEngine;

public class Bar : MonoBehaviour {
	private Transform _transform;
	private float maxScaleX;
	private float _progress = 0.5f;

	protected void Start () {
		_transform = transform;
		maxScaleX = _transform.localScale.x;
		updateProgress();
	}

	private void updateProgress () {
		var scale = _transform.localScale;
		scale.x = Mathf.Lerp(0, maxScaleX, _progress);
		_transform.localScale = scale;
	}

	public float progress {
		get { return _progress; }
		set {
			if (progress != value) {
				// The value is clamped, so 1.4 gives full width and -0.2 gives zero width.
				_progress = Mathf.Min(Mathf.Max(0,value), 1);
				updateProgress();
			}
		}
	}
}
