// Stand-in for the Unity engine (UnityEngine): Component and Behaviour, forwarding to their GameObject.
using System;

namespace UnityEngine;

public class Component : Object
{
	[NonSerialized] internal GameObject go;
	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public override string name { get => go.name; set => go.name = value; }
	public string tag { get => go.tag; set => go.tag = value; }
	public Renderer renderer => go.renderer;
	public Camera camera => go.camera;
	public Collider collider => go.collider;
	public ParticleEmitter particleEmitter => go.particleEmitter;
	public GUIText guiText => go.guiText;
	public AudioSource audio => go.audio;
	public bool CompareTag(string t) => go.tag == t;

	public Component GetComponent(Type t) => go.GetComponent(t);
	public T GetComponent<T>() where T : Component => go.GetComponent<T>();
	public Component GetComponent(string t) => go.GetComponent(t);
	public Component[] GetComponents(Type t) => go.GetComponents(t);
	public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
	public Component GetComponentInChildren(Type t) => go.GetComponentInChildren(t);
	public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
	public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => go.GetComponentsInChildren<T>(includeInactive);

	public void SendMessage(string m, object arg = null, SendMessageOptions o = 0) => go.SendMessage(m, arg, o);
	public void SendMessage(string m, SendMessageOptions o) => go.SendMessage(m, o);
	public void SendMessageUpwards(string m, object arg = null, SendMessageOptions o = 0) => go.SendMessageUpwards(m, arg, o);
	public void SendMessageUpwards(string m, SendMessageOptions o) => go.SendMessageUpwards(m, o);
	public void BroadcastMessage(string m, object arg = null, SendMessageOptions o = 0) => go.BroadcastMessage(m, arg, o);
	public void BroadcastMessage(string m, SendMessageOptions o) => go.BroadcastMessage(m, o);
}

public class Behaviour : Component
{
	public bool enabled = true;
}
