// Stand-in for the Unity engine (UnityEngine): camera, renderers, meshes, colliders, particles, audio, GUIText.
using System;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
	public float fieldOfView = 60;
	public float aspect => (float)Screen.width / Screen.height;
	public static Camera main => Host.Scene().Where(g => g.active && g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c && c.enabled);
	public static Camera mainCamera => main;
	float tan => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
	public Vector3 WorldToViewportPoint(Vector3 p)
	{
		Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
		return new(0.5f + l.x / (l.z * tan * aspect) / 2, 0.5f + l.y / (l.z * tan) / 2, l.z);
	}
	public Vector3 ViewportToWorldPoint(Vector3 v) => transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * v.z * tan * aspect, (v.y - 0.5f) * 2 * v.z * tan, v.z);
}

public class Renderer : Component
{
	public bool enabled = true;
	Material mat;
	[NonSerialized] bool own;
	[NonSerialized] internal bool seen;
	public Material sharedMaterial { get => mat; set { mat = value; own = false; } }
	public Material material
	{
		get { if (!own) { mat = mat ? new Material(mat) : new Material(); own = true; } return mat; }
		set { mat = value; own = true; }
	}
}

public class MeshRenderer : Renderer { }

public class MeshFilter : Component
{
	Mesh m;
	[NonSerialized] bool own;
	public Mesh sharedMesh { get => m; set { m = value; own = false; } }
	public Mesh mesh
	{
		get { if (!own) { m = m ? m.Copy() : new Mesh(); own = true; } return m; }
		set { m = value; own = true; }
	}
}

public class Mesh : Object
{
	Vector3[] v = { }, n = { };
	Vector2[] u = { };
	Color[] c = { };
	int[] t = { };
	public Vector3[] vertices { get => (Vector3[])v.Clone(); set => v = (Vector3[])value.Clone(); }
	public Vector3[] normals { get => (Vector3[])n.Clone(); set => n = (Vector3[])value.Clone(); }
	public Vector2[] uv { get => (Vector2[])u.Clone(); set => u = (Vector2[])value.Clone(); }
	public Color[] colors { get => (Color[])c.Clone(); set => c = (Color[])value.Clone(); }
	public int[] triangles { get => (int[])t.Clone(); set => t = (int[])value.Clone(); }
	public void Clear() { v = n = new Vector3[0]; u = new Vector2[0]; c = new Color[0]; t = new int[0]; }
	internal Mesh Copy() => new() { name = name + " Instance", v = v, n = n, u = u, c = c, t = t };
}

public class Material : Object
{
	public Color color = Color.white;
	public Texture mainTexture;
	public Material() { }
	public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
}

public class Texture : Object { }

public class Collider : Component
{
	public bool isTrigger, enabled = true;
}

public class SphereCollider : Collider
{
	public float radius = 0.5f;
	public Vector3 center;
	internal Vector3 worldCenter => transform.TransformPoint(center);
	internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
}

public class ParticleEmitter : Component
{
	public bool emit = true, useWorldSpace;
	public int emitted;
	/// <summary>
	/// Emit only adds to a counter here and creates no particles, while Unity's emitter spawns
	/// them.
	/// </summary>
	public void Emit() => emitted++;
	public void Emit(int count) => emitted += count;
}

public class ParticleAnimator : Component
{
	public bool autodestruct;
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
	public AudioClip clip;
	public bool loop;
	float vol = 1;
	[NonSerialized] bool playing;
	public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
	public bool isPlaying => playing;
	/// <summary>
	/// Play only logs the clip name here and isPlaying never turns false, while Unity plays the
	/// sound and isPlaying goes false when a non-looping clip ends.
	/// </summary>
	public void Play() { if (clip) { playing = true; Host.Log?.Invoke("sound " + clip.name); } }
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { if (clip) Host.Log?.Invoke("sound " + clip.name); }
}

public class AudioListener : Behaviour { }

public class GUIText : Behaviour
{
	public string text;
	Material mat;
	public Material material { get => mat ??= new Material(); set => mat = value; }
}
