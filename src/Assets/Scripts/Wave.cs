/*
 * Adds a foam strip around an object lying in water. Shortly after Start, createMeshObject takes
 * the object's MeshFilter mesh and clamps its vertices to y ≥ 0. It then links the vertices near
 * the waterline into a graph, walks that graph's outline from the lowest node, and extrudes the
 * outline into a flat strip on a child object. The strip is cached per source mesh in a static
 * dictionary, so later objects sharing that mesh reuse it. Missile hits are passed to
 * World.sharedWorld.Boom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Wave : MonoBehaviour {

	const float EPSILON = 0.05f;

	static Dictionary<Mesh, Mesh> meshes = new Dictionary<Mesh, Mesh>();

	MeshFilter sourceMesh;
	public Material material;
	Mesh mesh;
	MeshFilter meshFilter;
	MeshRenderer meshRenderer;
	float lifeTime;

	void Start () {
		// Invoke calls createWaves by name after 0.1 s, so renaming that method breaks the call.
		gameObject.layer = 8;
		gameObject.isStatic = true;
		Invoke("createWaves", 0.1f);
	}

	void createWaves () {
		createMeshObject();		
	}

	protected void MissileHit(Missile missile) {
		World.sharedWorld.Boom(missile.position);
	}

	class Node {
		public Vector3 pos;
		public Vector3 normal;
		int linksCount;
		Node[] links = new Node[4];

		/// <summary>
		/// The link array starts at 4 and doubles when full.
		/// </summary>
		public void AddLink(Node node) {
		 	if (linksCount > links.Length - 1) {
				System.Array.Resize(ref links, links.Length * 2);
			}
			links[linksCount++] = node;
		}

		public Node GetLinkedNode(int index) {
			return links[index];
		}

		public int linkedNodeCount { get { return linksCount; } }

		/// <summary>
		/// Among links where cross(normal, dir).y is positive, meaning one turning side about the
		/// vertical, picks the lowest one. Returns null if none qualify.
		/// </summary>
		public Node Next() {
			float minY = 100000000;
			Node node = null;
			for (int k = 0; k < linksCount; k++) {
				Node current = links[k];
				Vector3 dir = current.pos - pos;
				if (Vector3.Cross(normal, dir).y > 0) {
					var curPos = current.pos;
					if (curPos.y < minY) {
						node = current;
						minY = curPos.y;
					}
				}
			}
			return node;
		}
	}

	void links (Node[] nodes, int a, int b) {
		// Vertices above the waterline have no node, so their edges are dropped. Links are added
		// in both directions.
		if (nodes[a] != null && nodes[b] != null) {
			nodes[a].AddLink(nodes[b]);
			nodes[b].AddLink(nodes[a]);
		}
	}

	ICollection<Node> getNodes (Mesh mesh) {
		Vector3[] vertices = mesh.vertices;
		Node[] nodes = new Node[vertices.Length];
		int[] indices = mesh.triangles;

		Dictionary<Vector3, Node> dictPos = new Dictionary<Vector3, Node>();
		for (int i = 0; i < vertices.Length; i++) {
			// Only vertices below 0.1 become nodes, and vertices at the same position share one
			// node. The returned array can therefore hold nulls and repeated references.
			if (vertices[i].y < 0.1f) {
				Node node;
				if (!dictPos.TryGetValue(vertices[i], out node)) {
					node = new Node();
					node.pos = vertices[i];
					node.normal = mesh.normals[i];
					dictPos[node.pos] = node;
				}
				nodes[i] = node;
			}
		}
		dictPos.Clear();
		for (int i = 0; i < indices.Length; i += 3) {
			links(nodes, indices[i], indices[i + 1]);
			links(nodes, indices[i + 1], indices[i + 2]);
			links(nodes, indices[i], indices[i + 2]);
		}
		return nodes;
	}

	Node lowestNode (ICollection<Node> nodes) {
		float minY = 100000000;
		Node node = null;
		foreach (var graph in nodes) {
			if (graph != null && graph.pos.y < minY) {
				node = graph;
				minY = graph.pos.y;
			}
		}
		return node;
	}

	Node[] getContour (ICollection<Node> nodes) {
		List<Node>contour = new List<Node>(100);
		Dictionary<Node, Node>dict = new Dictionary<Node, Node>();
		// Follows Next from the lowest node, using dict as a visited set, until Next is null or
		// returns a visited node. The first node is then appended again to close the loop.
		Node current = lowestNode(nodes);
		bool isFind = false;
		do {
			contour.Add(current);
			dict.Add(current, current);
			isFind = true;
			Node next = current.Next();
			if (next != null) {
				if (!dict.ContainsKey(next)) {
					current = next;
					isFind = false;
				}
			}
		} while (!isFind);
		contour.Add(contour[0]);
		return contour.ToArray();
	}

	void updateSourceMesh (Mesh mesh) {
		Vector3[] vertices = mesh.vertices;
		for (int i = 0; i < vertices.Length; i++) {
			// Clamps the shared source mesh in place, so every object using that mesh sees the
			// change.
			vertices[i].y = Mathf.Max(0, vertices[i].y);
		}
		mesh.vertices = vertices;
	}

	void createMeshObject () {
		MeshFilter source = gameObject.GetComponent<MeshFilter>();
		if (source) {
			Mesh sourceMesh = source.sharedMesh;
			var objWave = new GameObject();
			objWave.name = "Waves";
			objWave.transform.parent = transform;
			objWave.transform.localPosition = Vector3.zero;
			objWave.transform.localScale = Vector3.one;
			objWave.transform.localRotation = Quaternion.identity;
			objWave.isStatic = gameObject.isStatic;
			objWave.AddComponent<MeshRenderer>().sharedMaterial = material;
			meshFilter = objWave.AddComponent<MeshFilter>();

			Mesh waterMesh;

			if (meshes.TryGetValue(source.sharedMesh, out waterMesh)) {
				meshFilter.sharedMesh = waterMesh;
				return;
			}
			updateSourceMesh( sourceMesh );

			mesh = new Mesh();
			mesh.name = gameObject.name + " Waves";
			List<Vector3> vertices = new List<Vector3>(100);
			List<Vector2> uv = new List<Vector2>(100);

			List<Color> colors = new List<Color>(100);
			Node[] contours = getContour(getNodes(sourceMesh));


			float path = 0;
			for (int i = 0; i < contours.Length; i++) {
				var node = contours[i];
				// Each outline point yields two vertices at y 0.02: a white one a unit inside
				// along the flattened normal and a clear one six units outside. u drops by 0.2 per
				// unit walked.
				var pos = node.pos; pos.y = 0.02f;
				var normal = node.normal;
				normal.y = 0;
				normal.Normalize();
				if (i > 0) {
					path -= (pos - contours[i - 1].pos).magnitude * 0.2f;
				}

				vertices.Add(pos - normal);
				uv.Add(new Vector2(path, 0));
				colors.Add(Color.white);

				vertices.Add(pos + normal * 6);
				uv.Add(new Vector2(path, 3));
				colors.Add(Color.clear);
			}
			// Each pair i, i+1 is joined to the previous pair i-2, i-1 by two triangles. Slots
			// that are not written stay zero.
			int[] triangles = new int[vertices.Count * 6];
			for (int i = 2; i < vertices.Count - 1; i += 2) {
				
				int f = (i - 1) * 6;
					triangles[f] = (i);
					triangles[f + 1] = (i - 2);
					triangles[f + 2] = (i - 1);
					
					triangles[f + 3] = (i);
					triangles[f + 4] = (i - 1);
					triangles[f + 5] = (i + 1);
			}

			mesh.Clear();
			mesh.vertices = vertices.ToArray(); 
			mesh.colors = colors.ToArray();
			mesh.uv = uv.ToArray();
			mesh.triangles = triangles;
			// Caching under the source mesh lets other objects with that mesh take the early
			// return above.
			meshes[source.sharedMesh] = mesh;
			meshFilter.sharedMesh = mesh;
		}
	}
}
