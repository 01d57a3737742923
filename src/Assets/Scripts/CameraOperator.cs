/*
 * Each LateUpdate glides the main camera's transform toward point, turns it toward a smoothed look
 * target, adds a bounce offset that decays to zero, and eases the field of view toward
 * fieldOfView.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraOperator : MonoBehaviour {
	
	public Vector3 look;
	public Vector3 point;
	public Vector3 bounce;
	public float fieldOfView;
	public float smoothTime = 1;

	private const float MAX_MAGNITUDE = 10000;

	private Transform trans;
	private Vector3 lookCurrent = Vector3.forward;
	private Vector3 lookVelocity;
	private Vector3 velocity;
	private Vector3 bounceVelocity;
	private float fieldOfViewSpeed;
	private Camera _camera;

	// Use this for initialization
	void Start () {
		useGUILayout = false;
		_camera = Camera.main;
		trans = Camera.mainCamera.transform;
	}

	public bool render {
		get { return _camera.enabled; }
		set { if (_camera) _camera.enabled = value; }
	}
	
	void LateUpdate() {
		// A camera more than 100 units from point (squared distance above 10000) jumps straight
		// there instead of gliding across.
		if ((trans.position - point).sqrMagnitude > MAX_MAGNITUDE) {
			trans.position = point;
		}
		// This shifts the camera by bounce scaled by 3 × deltaTime; the line below bounce shrinks
		// bounce toward zero over about 0.2 s.
		trans.position = Vector3.Lerp(trans.position, trans.position + bounce, 3 * Time.deltaTime);
		lookCurrent = Vector3.SmoothDamp(lookCurrent, look, ref lookVelocity, smoothTime);
		trans.position = Vector3.SmoothDamp(trans.position, point, ref velocity, smoothTime);
		// Aims at the smoothed look point rather than look itself, so target changes turn the
		// camera gradually.
		trans.rotation = Quaternion.LookRotation(lookCurrent - trans.position);
		bounce = Vector3.SmoothDamp(bounce, Vector3.zero, ref bounceVelocity, 0.2f);
		camera.fieldOfView = Mathf.SmoothDamp(camera.fieldOfView, fieldOfView, ref fieldOfViewSpeed, 1);
	}
}
