// Stand-in for the Unity engine (UnityEngine): Object, with Instantiate (hierarchy copy) and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	static int ids;
	int id = ++ids;
	internal bool dead;
	public virtual string name { get; set; } = "";
	public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.dead;
	public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !a && !b;
	public static bool operator !=(Object a, Object b) => !(a == b);
	public override bool Equals(object o) => o is Object x ? this == x : o == null && !this;
	public override int GetHashCode() => id;
	public override string ToString() => name + " (" + GetType() + ")";

	public static void Destroy(Object o) { if (o) Host.destroys.Add(o); }
	public static void DontDestroyOnLoad(Object o) { if (o is Component c) o = c.gameObject; if (o is GameObject g) g.transform.root.gameObject.keep = true; }
	public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
	public static Object[] FindObjectsOfType(Type t) => Host.Scene().Where(g => g.active).SelectMany(g => g.comps.Prepend<Object>(g)).Where(t.IsInstanceOfType).ToArray();

	public static Object Instantiate(Object o, Vector3 position, Quaternion rotation)
	{
		Object c = Instantiate(o);
		Transform t = c is GameObject g ? g.transform : ((Component)c).transform;
		t.position = position;
		t.rotation = rotation;
		return c;
	}

	public static Object Instantiate(Object o)
	{
		if (o is not GameObject && o is not Component)
		{
			// Other objects get a shallow MemberwiseClone, so their reference fields stay shared
			// with the source, unlike Unity, which copies them through serialization.
			Object x = (Object)o.MemberwiseClone();
			x.id = ++ids;
			x.name = o.name + "(Clone)";
			return x;
		}
		GameObject src = o as GameObject ?? ((Component)o).gameObject;
		var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		Transform root = Copy(src.transform, null, map);
		foreach (var (a, b) in map) if (a is Component) CopyFields(a, b, map);
		root.localPosition = src.transform.position;
		root.localRotation = src.transform.rotation;
		root.name = src.name + "(Clone)";
		return map[o];
	}

	static Transform Copy(Transform s, Transform parent, Dictionary<Object, Object> map)
	{
		GameObject o = s.gameObject, g = new(o.name) { tag = o.tag, layer = o.layer, isStatic = o.isStatic, active = o.active };
		map[o] = g;
		map[s] = g.transform;
		foreach (Component c in o.comps.Skip(1)) map[c] = g.Add((Component)Activator.CreateInstance(c.GetType(), true));
		g.transform.par = parent;
		parent?.kids.Add(g.transform);
		foreach (Transform k in s.kids) Copy(k, g.transform, map);
		return g.transform;
	}

	// Unity's serialization: engine state, and the scripts' public or [SerializeField] fields
	static void CopyFields(Object a, Object b, Dictionary<Object, Object> map)
	{
		for (Type t = a.GetType(); t != typeof(Object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
					&& (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
					f.SetValue(b, Map(f.GetValue(a), map));
	}

	static object Map(object v, Dictionary<Object, Object> map)
	{
		if (v is Object o) return map.TryGetValue(o, out Object c) ? c : v;
		if (v is Array a)
		{
			Array n = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
			return n;
		}
		if (v is IList l && v.GetType().IsGenericType)
		{
			IList n = (IList)Activator.CreateInstance(v.GetType());
			foreach (object x in l) n.Add(Map(x, map));
			return n;
		}
		// Any other reference, such as a plain class instance or a Dictionary, is returned as is,
		// so clone and source share it, unlike Unity, which deep-copies [Serializable] class
		// fields and does not copy a Dictionary at all.
		return v;
	}
}
