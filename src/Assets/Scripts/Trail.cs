/*
 * Builds a ribbon mesh behind a moving object from a linked list of points, with the newest point
 * first. Start creates a child "Trail" object holding the mesh. Each UpdateTrail call either drags
 * the newest point along with the object or pins it and adds a new one, then ages every point,
 * cuts the list after the first expired one and rebuilds the strip while visible. Detached nodes
 * go to a static pool that every Trail instance shares.
 */
using UnityEngine;

public class Trail : MonoBehaviour {
	
	public float  minWidth = 0.7f;
	public float  maxWidth = 3.0f ;
	
	public Material material;
	
	const float maxAngle = 20f;
	const float minVertexDistance = 1;
	const float maxVertexDistance = 3;

	private float path = 0;
	Vector3 prevousPosition = new Vector3();
	GameObject trailObj;
	Mesh mesh;
	Transform _transform, trailTransform;
	Point start;

	/// <summary>
	/// A pool of points for reuse, chained through next.
	/// </summary>
	static Point frees = null;
	/// <summary>
	/// Takes a node from the pool when one exists and resets it. Otherwise it allocates a new node.
	/// The node is prepended, so it becomes the new head.
	/// </summary>
	static Point createPoint(Transform trans, float path, Point next) {
		Point point;
		if (frees != null) {
			point = frees;
			frees = point.next;
			point.update(trans, path);
			point.next = next;
			point.right = trans.right;
			return point;
		} else {
			return new Point(trans, path, next);
		}
	}

	/// <summary>
	/// Cuts the list after point. The node that followed is pushed onto the pool, its next link is
	/// overwritten, and nodes beyond it are no longer referenced from here.
	/// </summary>
	static void clearNext(Point point) {
		if (point.next != null) {
			Point next = frees;
			frees = point.next;
			frees.next = next;
			point.next = null;
		}
	}

	void Start () {
		_transform = transform;
		trailObj = new GameObject("Trail");
		trailTransform = trailObj.transform;
		trailTransform.parent = _transform;
		trailTransform.localPosition = Vector3.zero;
		trailTransform.localRotation = Quaternion.identity;
		trailTransform.localScale = Vector3.one;
		MeshFilter filter = (MeshFilter)trailObj.AddComponent(typeof(MeshFilter));
		mesh = filter.mesh;
		trailObj.AddComponent(typeof(MeshRenderer));
		trailObj.renderer.sharedMaterial = material;
		
		prevousPosition = _transform.position;
	}
	
	/// <summary>
	/// UpdateTrail returns early until Start has set _transform.
	/// </summary>
	public void UpdateTrail (float deltaTime, bool isVisible) {
		if (_transform == null) {
			return;
		}
		path += (_transform.position - prevousPosition).magnitude;
		// Wrapping the distance keeps the UV coordinate small; the texture repeats every 4 units,
		// since uv is path × 0.25.
		if (path > 1000) {
			path -= 1000;
		}
		prevousPosition = _transform.position;
		// The first call creates two points at the same spot, so start.next exists below.
		if (start == null) {
			start = createPoint(_transform, path, start);
		}
		if (start.next == null) {
			start = createPoint(_transform, path, start);
		}

		bool createNew = false;
		// This is a squared distance: the newest point is pinned beyond 3 units from the previous
		// one, or beyond 1 unit if the object has turned more than 20° since that point was
		// created.
		float distance = (start.next.position - _transform.position).sqrMagnitude;
		if (distance > minVertexDistance) {
			if (distance > maxVertexDistance * maxVertexDistance) {
				createNew = true;
			} else if (Vector3.Angle(_transform.right, start.right) > maxAngle) {
				createNew = true;
			}
		}
		
		if (createNew) {
			start = createPoint(_transform, path, start);
		} else {
			start.update(_transform, path);
		}

		int pointsCount = 0;
		for (Point point = start; point != null; point = point.next) {
			// Life drops by 0.5 per second, so a point reaches 0 after 2 s and triggers the cut
			// below 0.2 once 2.4 s have passed.
			point.life -= deltaTime * 0.5f;
			if (point.life < -0.2f) {
				clearNext(point);
			}
			pointsCount++;
		}

		// A strip needs at least two points.
		if (pointsCount < 2) return;
		mesh.Clear();
		
		if (isVisible) {
			updateMesh(pointsCount);
		}
	}

	/// <summary>
	/// Each point gives two vertices offset by half the width along its right vector. Consecutive
	/// pairs form a quad of two triangles, using 6 indices per segment.
	/// </summary>
	void updateMesh(int pointsCount) {
		Vector3[] vertices = new Vector3[pointsCount * 2];
		Vector2[] uv = new Vector2[pointsCount * 2];
		int[] triangles = new int[(pointsCount - 1) * 6];
		
		Color[] colors = new Color[pointsCount * 2];
		
		Point current = start;
		int counter = 0;
		
		Matrix4x4 mat = trailTransform.worldToLocalMatrix;
		while (current != null) {
			// As life falls from 1 to 0, the colour fades from white to clear and the width grows
			// from minWidth to maxWidth; at life 0.5 the width is 1.85 with half alpha.
			var color = Color.Lerp(Color.white, Color.clear, 1 - current.life);
			colors[counter * 2] = color;
			colors[counter * 2 + 1] = color;
			
			var width = Mathf.Lerp(minWidth * 1, maxWidth, 1 - current.life);
			var vect = current.right * 0.5f * (width);

			// Points are stored in world space, but the mesh sits under the trail child, so each
			// position is converted into that object's local space.
			vertices[counter * 2] 		= mat.MultiplyPoint(current.position - vect);
			vertices[counter * 2 + 1] 	= mat.MultiplyPoint(current.position + vect);
			
			float uvPath = current.path * 0.25f;
			uv[counter * 2] 	 = new Vector2(uvPath, 0);
			uv[counter * 2 + 1] = new Vector2(uvPath, 1);
			
			if (counter > 0) {
				int i = (counter - 1) * 6;
				int j = (counter) * 2;
				
				// With j = 2, the triangles are (0,1,2) and (3,2,1), covering the quad between
				// points 0 and 1.
				triangles[i] = j - 2;
				triangles[i + 1] = j - 1;
				triangles[i + 2] = j;
				
				triangles[i + 3] = j + 1;
				triangles[i + 4] = j;
				triangles[i + 5] = j - 1;
			}
			current = current.next;
			counter++;
		}
		
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;
	}

	/// <summary>
	/// A trail vertex that records position, side direction, remaining life and travelled path.
	/// update leaves right unchanged, so the turn test compares against the direction at creation.
	/// </summary>
	class Point {
		public float path;
		public Vector3 right;
		public Point next;
		public float life = 1;
		public Vector3 position = Vector3.zero;

		public Point (Transform trans, float aPath, Point next) {
			this.next = next;
			position = trans.position;
			position.y += 0.01f;
			right = trans.right;
			life = 1;
			path = aPath;
		}
		public void update (Transform trans, float aPath) {
			position = trans.position;
			position.y += 0.01f;
			life = 1;
			path = aPath;
		}
	}
}
