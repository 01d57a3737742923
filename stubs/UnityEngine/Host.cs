// Stand-in for the Unity engine (UnityEngine): Host, the scene, the frame loop and the calls a host drives it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
	internal class Inv { public MonoBehaviour b; public string m; public double t; public float r; }
	internal static List<GameObject> objects = new();
	internal static List<Object> destroys = new();
	internal static List<Coroutine> routines = new();
	internal static List<Inv> invokes = new();
	internal static HashSet<KeyCode> held = new(), down = new(), up = new(), pressed = new(), released = new();
	internal static List<string> clicks = new(), nextClicks = new();
	internal static int pending = -1;
	static Dictionary<string, Object> resources = new();
	static Dictionary<int, Action> levels = new();
	static HashSet<(SphereCollider, SphereCollider)> touching = new();
	static Dictionary<(Type, string), MethodInfo> methods = new();

	public static Vector3 acceleration { get; set; }
	public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
	public static List<Touch> touches { get; } = new();
	public static List<string> drawn { get; private set; } = new();
	public static Action<string> Log;
	public static string PlayerPrefsFile { get => PlayerPrefs.file; set => PlayerPrefs.Load(value); }

	public static void Reset()
	{
		foreach (GameObject g in objects.ToList()) if (!g.transform.par) Kill(g);
		foreach (var c in new IList[] { objects, destroys, routines, invokes, clicks, nextClicks, touches }) c.Clear();
		foreach (var k in new[] { held, down, up, pressed, released }) k.Clear();
		resources.Clear();
		levels.Clear();
		touching.Clear();
		drawn = new();
		pending = -1;
		Time.frameCount = 0;
		Time.now = Time.level = 0;
		Time.timeScale = 1;
		Random.seed = 0;
		PlayerPrefsFile = null;
		platform = RuntimePlatform.WindowsPlayer;
		acceleration = Vector3.zero;
		Input.deviceOrientation = DeviceOrientation.Unknown;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		GUI.skin = null;
		GUI.enabled = true;
	}

	public static GameObject MarkPrefab(GameObject obj) { foreach (GameObject g in obj.Tree()) g.prefab = true; return obj; }
	public static void RegisterResource(string path, Object obj) => resources[path] = obj;
	internal static Object Resource(string path) => resources.GetValueOrDefault(path);
	public static void RegisterLevel(int level, Action build) => levels[level] = build;
	public static void Press(KeyCode key) { held.Add(key); pressed.Add(key); }
	public static void Release(KeyCode key) { held.Remove(key); released.Add(key); }
	public static void Click(string name) => nextClicks.Add(name);
	public static List<GUIText> GUITexts() => Scene().Where(g => g.active).SelectMany(g => g.comps.OfType<GUIText>()).Where(t => t && t.enabled).ToList();

	public static void LoadLevel(int level)
	{
		pending = -1;
		foreach (GameObject g in Scene()) if (!g.transform.par && !g.keep) Kill(g);
		Destroys();
		Time.level = 0;
		levels[level]();
	}

	public static void Frame()
	{
		Time.frameCount++;
		Time.now += Time.deltaTime;
		Time.level += Time.deltaTime;
		(down, pressed, up, released, clicks, nextClicks) = (pressed, new(), released, new(), nextClicks, new());
		for (var bs = Behaviours(); bs.Exists(b => Live(b) && !b.started); bs = Behaviours()) bs.ForEach(b => Begin(b));
		Triggers();
		foreach (MonoBehaviour b in Behaviours()) if (Begin(b)) Call(b, "Update");
		Routines(false);
		foreach (Inv i in invokes.ToList())
			if (!i.b) invokes.Remove(i);
			else if (invokes.Contains(i) && Time.now >= i.t - 1e-5)
			{
				if (i.r < 0) invokes.Remove(i); else i.t += i.r;
				Call(i.b, i.m);
			}
		foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Call(b, "LateUpdate");
		// OnBecameVisible goes once to each enabled renderer here, with no camera test; Unity
		// sends it only when some camera sees the renderer, and again after it has left view.
		foreach (Renderer r in Scene().Where(g => g.active).SelectMany(g => g.comps.OfType<Renderer>()).Where(r => r.enabled && !r.seen).ToList())
		{
			r.seen = true;
			Send(r.go, "OnBecameVisible", null);
		}
		drawn = new();
		foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Call(b, "OnGUI");
		Routines(true);
		Destroys();
		if (pending >= 0) LoadLevel(pending);
	}

	internal static List<GameObject> Scene() => objects.FindAll(g => !g.prefab);
	static List<MonoBehaviour> Behaviours() => Scene().SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
	static bool Live(MonoBehaviour b) => b && b.enabled && b.go.active && !b.go.prefab;
	static bool Begin(MonoBehaviour b)
	{
		if (Live(b) && !b.started) { b.started = true; Call(b, "Start"); }
		return Live(b);
	}

	static void Triggers()
	{
		var cs = Scene().Where(g => g.active).SelectMany(g => g.comps.OfType<SphereCollider>()).Where(c => c.enabled).ToList();
		var now = new HashSet<(SphereCollider, SphereCollider)>();
		var msgs = new List<(SphereCollider a, SphereCollider b, string m)>();
		for (int i = 0; i < cs.Count; i++)
			for (int j = i + 1; j < cs.Count; j++)
			{
				SphereCollider a = cs[i], b = cs[j];
				// Only sphere overlaps are tested here, with no Rigidbody needed and no
				// OnTriggerStay sent; Unity needs a Rigidbody on one side, handles every collider
				// shape and sends OnTriggerStay while the contact lasts.
				if (a.go != b.go && (a.isTrigger || b.isTrigger) && (a.worldCenter - b.worldCenter).magnitude < a.worldRadius + b.worldRadius && now.Add((a, b)) && !touching.Contains((a, b)))
					msgs.Add((a, b, "OnTriggerEnter"));
			}
		foreach (var (a, b) in touching) if (a && b && !now.Contains((a, b))) msgs.Add((a, b, "OnTriggerExit"));
		touching = now;
		foreach (var (a, b, m) in msgs) { Send(a.go, m, b); Send(b.go, m, a); }
	}

	static void Destroys()
	{
		while (destroys.Count > 0)
		{
			List<Object> due = destroys;
			destroys = new();
			due.ForEach(Kill);
		}
	}

	static void Kill(Object o)
	{
		if (!o) return;
		if (o is GameObject g)
		{
			var all = g.Tree().ToList();
			foreach (GameObject x in all) foreach (MonoBehaviour b in x.comps.OfType<MonoBehaviour>().ToList()) Disable(b);
			g.transform.par?.kids.Remove(g.transform);
			foreach (GameObject x in all) { x.dead = true; x.comps.ForEach(c => c.dead = true); objects.Remove(x); }
			return;
		}
		if (o is MonoBehaviour m) Disable(m);
		o.dead = true;
		(o as Component)?.go.comps.Remove((Component)o);
	}
	static void Disable(MonoBehaviour b) { if (Live(b)) Call(b, "OnDisable"); }

	internal static MethodInfo Method(Type t, string name)
	{
		if (!methods.TryGetValue((t, name), out MethodInfo m))
			for (Type x = t; m == null && x != typeof(MonoBehaviour); x = x.BaseType)
				m = methods[(t, name)] = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == name && i.GetParameters().Length < 2);
		return m;
	}
	internal static object Invoke(MonoBehaviour b, MethodInfo m, object arg) => m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length > 0 ? new[] { arg } : null, null);
	internal static bool Call(MonoBehaviour b, string name, object arg = null)
	{
		MethodInfo m = Method(b.GetType(), name);
		if (m == null) return false;
		try { if (Invoke(b, m, arg) is IEnumerator e) b.StartCoroutine(e); }
		catch (Exception e) { Debug.LogError(e); }
		return true;
	}
	internal static bool Send(GameObject g, string name, object arg)
	{
		bool r = false;
		foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToList()) if (b) r |= Call(b, name, arg);
		return r;
	}

	internal static Coroutine Run(MonoBehaviour b, IEnumerator e)
	{
		Coroutine c = new() { b = b, e = e };
		routines.Add(c);
		Step(c);
		return c;
	}
	internal static void Stop(Predicate<Coroutine> p) { foreach (Coroutine c in routines.FindAll(p)) c.done = true; routines.RemoveAll(p); }
	static void Step(Coroutine c)
	{
		bool more = false;
		try { more = c.e.MoveNext(); } catch (Exception x) { Debug.LogError(x); }
		if (!more) { c.done = true; routines.Remove(c); routines.FindAll(p => p.w == c && !p.done).ForEach(Step); return; }
		c.w = c.e.Current;
		c.frame = Time.frameCount;
		if (c.w is WaitForSeconds s) c.due = Time.now + s.s;
	}
	static void Routines(bool endOfFrame)
	{
		foreach (Coroutine c in routines.ToList())
			if (c.done) continue;
			else if (!c.b || !c.b.go.active) Stop(x => x == c);
			else if (endOfFrame ? c.w is WaitForEndOfFrame : c.w is not WaitForEndOfFrame && c.frame < Time.frameCount
				&& (c.w is WaitForSeconds ? Time.now >= c.due - 1e-5 : c.w is not Coroutine k || k.done))
				Step(c);
	}
}
