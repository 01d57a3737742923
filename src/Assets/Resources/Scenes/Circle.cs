/*
 * Builds a flat ring mesh in the XZ plane on this object at start, then removes the script,
 * leaving the added MeshFilter and MeshRenderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Circle : MonoBehaviour {

	public Material material;
	MeshFilter meshFilter;
	MeshRenderer meshRenderer;
	Mesh mesh;

	public float radius = 100;
	/// <summary>
	/// Width is split evenly around radius, so 100 and 3 put the inner edge at 98.5 and the outer
	/// edge at 101.5.
	/// </summary>
	public float width = 3;

	void createMeshObject () {
		meshFilter = gameObject.AddComponent<MeshFilter>();
		mesh = meshFilter.mesh;

		meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshRenderer.sharedMaterial = material;

		List<Vector3> vertices = new List<Vector3>(50);
		List<Vector2> uv = new List<Vector2>(50);
		List<Color> colors = new List<Color>(50);
		// Walks 21 angles from 2π down to 0 in 0.1π steps, and the -0.01 bound keeps the last one
		// despite float drift. Each angle adds inner, center and outer vertices, colored clear,
		// white and clear, so the band fades at both edges.
		for (float angle = Mathf.PI * 2; angle > -0.01f; angle -= Mathf.PI * 0.1f) {
			float y = Mathf.Sin(angle);
			float x = Mathf.Cos(angle);
			float path = -angle * 0.2f * radius;
			vertices.Add(new Vector3(y, 0, x) * (radius - width / 2));
			uv.Add(new Vector2(path, 0));
			colors.Add(Color.clear);
			vertices.Add(new Vector3(y, 0, x) * (radius));
			uv.Add(new Vector2(path, width * 0.25f));
			colors.Add(Color.white);
			vertices.Add(new Vector3(y, 0, x) * (radius + width / 2));
			uv.Add(new Vector2(path, width * 0.5f));
			colors.Add(Color.clear);
		}
		vertices.Add(vertices[0]); vertices.Add(vertices[1]); vertices.Add(vertices[2]);
		uv.Add(uv[0]); uv.Add(uv[1]); uv.Add(uv[2]);
		colors.Add(colors[0]); colors.Add(colors[1]); colors.Add(colors[2]);

		List<int> triangles = new List<int>(100);
		// Each step joins the previous ring of three vertices to the current one with two quads,
		// inner-to-center and center-to-outer, of two triangles each.
		for (int i = 3; i < vertices.Count - 3; i += 3) {
			triangles.Add(i + 0); triangles.Add(i - 2); triangles.Add(i - 3);
			triangles.Add(i + 0); triangles.Add(i + 1); triangles.Add(i - 2);

			triangles.Add(i + 1); triangles.Add(i - 1); triangles.Add(i - 2);
			triangles.Add(i + 1); triangles.Add(i + 2); triangles.Add(i - 1);
		}

		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.colors = colors.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
	}

	void Start () {
		createMeshObject();
		// remove script
		Destroy(this);
	}
}
