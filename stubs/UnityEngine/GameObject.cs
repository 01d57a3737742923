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

	public GameObject(string name = "New Game Object", params Type[] components)
	{
		this.name = name;
		Add(new Transform());
		Host.objects.Add(this);
		foreach (Type t in components) AddComponent(t);
	}

	public GameObject gameObject => this;
	public Transform transform => (Transform)comps[0];
	public Renderer renderer => GetComponent<Renderer>();
	public Camera camera => GetComponent<Camera>();
	public Collider collider => GetComponent<Collider>();
	public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
	public GUIText guiText => GetComponent<GUIText>();
	public AudioSource audio => GetComponent<AudioSource>();

	public static GameObject Find(string name) => Host.Scene().Find(g => g.active && g.name == name);
	public static GameObject FindWithTag(string tag) => Host.Scene().Find(g => g.active && g.tag == tag);
	public bool CompareTag(string t) => tag == t;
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
	public Component GetComponent(string t) => comps.Find(c => c && c.GetType().Name == t);
	public Component[] GetComponents(Type t) => comps.Where(c => c && t.IsInstanceOfType(c)).ToArray();
	public T[] GetComponents<T>() where T : Component => GetComponents(typeof(T)).Cast<T>().ToArray();
	public Component GetComponentInChildren(Type t) => GetComponentsInChildren(t).FirstOrDefault();
	public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T));
	public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => Tree().Where(g => includeInactive || g.active).SelectMany(g => g.GetComponents(t)).ToArray();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

	public void SendMessage(string m, object arg = null, SendMessageOptions o = 0) => Check(Host.Send(this, m, arg), m, o);
	public void SendMessage(string m, SendMessageOptions o) => SendMessage(m, null, o);
	public void SendMessageUpwards(string m, object arg = null, SendMessageOptions o = 0)
	{
		bool r = false;
		for (Transform t = transform; t; t = t.parent) r |= Host.Send(t.gameObject, m, arg);
		Check(r, m, o);
	}
	public void SendMessageUpwards(string m, SendMessageOptions o) => SendMessageUpwards(m, null, o);
	public void BroadcastMessage(string m, object arg = null, SendMessageOptions o = 0) => Check(Tree().ToList().Aggregate(false, (r, g) => Host.Send(g, m, arg) | r), m, o);
	public void BroadcastMessage(string m, SendMessageOptions o) => BroadcastMessage(m, null, o);
	static void Check(bool received, string m, SendMessageOptions o)
	{
		if (!received && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
	}
}
