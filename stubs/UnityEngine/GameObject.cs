// Stand-in for the Unity engine (UnityEngine): GameObject, a named bag of components in the scene or a prefab.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
	internal List<Component> comps = new();
	internal bool prefab, keep;
	public string tag = "Untagged";
	public int layer;
	public bool isStatic, active = true;

	public GameObject(string name = "New Game Object")
	{
		this.name = name;
		Add(new Transform());
		Host.objects.Add(this);
	}

	public GameObject gameObject => this;
	public Transform transform => (Transform)comps[0];
	public Renderer renderer => GetComponent<Renderer>();
	public Camera camera => GetComponent<Camera>();
	public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

	public void SetActiveRecursively(bool v) { foreach (GameObject g in Tree()) g.active = v; }
	internal IEnumerable<GameObject> Tree() => transform.kids.SelectMany(k => k.gameObject.Tree()).Prepend(this);

	internal Component Add(Component c) { c.go = this; comps.Add(c); return c; }
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type t)
	{
		foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
			foreach (Type x in r.types) if (!GetComponent(x)) AddComponent(x);
		return Add((Component)Activator.CreateInstance(t, true));
	}

	public Component GetComponent(Type t) => comps.Find(c => c && t.IsInstanceOfType(c));
	public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
	public Component[] GetComponents(Type t) => comps.Where(c => c && t.IsInstanceOfType(c)).ToArray();
	public T[] GetComponents<T>() where T : Component => GetComponents(typeof(T)).Cast<T>().ToArray();
	public Component GetComponentInChildren(Type t) => GetComponentsInChildren(t).FirstOrDefault();
	public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T));
	/// <summary>
	/// Each object's own active flag is checked here, so an active child under an inactive parent
	/// still counts; Unity skips every object that is inactive in the hierarchy.
	/// </summary>
	public Component[] GetComponentsInChildren(Type t) => Tree().Where(g => g.active).SelectMany(g => g.GetComponents(t)).ToArray();
	public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren(typeof(T)).Cast<T>().ToArray();

	public void SendMessage(string m, object arg = null, SendMessageOptions o = 0) => Check(Host.Send(this, m, arg), m, o);
	public void SendMessage(string m, SendMessageOptions o) => SendMessage(m, null, o);
	public void SendMessageUpwards(string m, object arg = null, SendMessageOptions o = 0)
	{
		bool r = false;
		for (Transform t = transform; t; t = t.parent) r |= Host.Send(t.gameObject, m, arg);
		Check(r, m, o);
	}
	static void Check(bool received, string m, SendMessageOptions o)
	{
		if (!received && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
	}
}
