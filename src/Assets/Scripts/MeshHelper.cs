/*
 * Lazily turns a Mesh into a graph of vertices welded by position, with edges taken from its
 * triangles. GetVertices builds the graph on its first call and returns the cached array after
 * that.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MeshHelper {
	readonly Mesh mesh;
	Vertex[] vertices;

	public class Vertex { 
		public Vector3 pos;
		public Vector3 normal;
		public List<Vertex>edges = new List<Vertex>();
	}

	public MeshHelper(Mesh mesh) {
		this.mesh = mesh;
	}

	public Vertex[] GetVertices() {
		if (vertices == null) {
			createVertices();
		}
		return vertices;
	}

	void createVertices () {
		Dictionary<Vector3, Vertex> dict = new Dictionary<Vector3, Vertex>();
		for (int i = 0; i < mesh.vertices.Length; i++) {
			Vertex vert = new Vertex();
			vert.pos = mesh.vertices[i];
			vert.normal = mesh.normals[i];
			// Vertices that share a position collapse into one entry, and the last index keeps its
			// normal.
			dict[vert.pos] = vert;
		}
		for (int i = 0; i < mesh.triangles.Length; i += 3) {
			links(dict, mesh.triangles[i + 0], mesh.triangles[i + 1]);
			links(dict, mesh.triangles[i + 1], mesh.triangles[i + 2]);
			links(dict, mesh.triangles[i + 0], mesh.triangles[i + 2]);
		}
		vertices = new Vertex[dict.Count];
		dict.Values.CopyTo(vertices, 0);
	}

	void links (Dictionary<Vector3, Vertex> dict, int a, int b) {
		Vector3 pos1 = mesh.vertices[a];
		Vector3 pos2 = mesh.vertices[b];
		Vertex vert1 = dict[pos1];
		Vertex vert2 = dict[pos2];
		// Only the first vertex of each pair gets the edge, and the same edge can be added more
		// than once when triangles share it.
		vert1.edges.Add(vert2);
	}
}
