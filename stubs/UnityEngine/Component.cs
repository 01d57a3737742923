// Stand-in for the Unity engine (UnityEngine): Component and Behaviour, forwarding to their GameObject.
using System;

namespace UnityEngine;

public class Component : Object
{
	[NonSerialized] internal GameObject go;
	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public override string name { get => go.name; set => go.name = value; }
	public Renderer renderer => go.renderer;
	public Camera camera => go.camera;
	public ParticleEmitter particleEmitter => go.particleEmitter;

	public Component GetComponent(Type t) => go.GetComponent(t);
	public T GetComponent<T>() where T : Component => go.GetComponent<T>();
	public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
	public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
	public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();

	public void SendMessage(string m, object arg = null, SendMessageOptions o = 0) => go.SendMessage(m, arg, o);
	public void SendMessage(string m, SendMessageOptions o) => go.SendMessage(m, o);
	public void SendMessageUpwards(string m, object arg = null, SendMessageOptions o = 0) => go.SendMessageUpwards(m, arg, o);
}

public class Behaviour : Component
{
	/// <summary>
	/// This is a plain field in this stub. In Unity, setting enabled also calls OnEnable or
	/// OnDisable.
	/// </summary>
	public bool enabled = true;
}
