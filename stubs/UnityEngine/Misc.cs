// Stand-in for the Unity engine (UnityEngine): Time, Screen, Application, Physics, Resources, PlayerPrefs, Debug, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class Time
{
	internal static double now, level;
	public static float timeScale = 1;
	/// <summary>
	/// Fixed at 0.02 seconds times timeScale, unlike Unity, which reports the measured length of
	/// the last frame.
	/// </summary>
	public static float deltaTime => 0.02f * timeScale;
	public static float time => (float)now;
	public static float timeSinceLevelLoad => (float)level;
	public static int frameCount { get; internal set; }
}

public static class Screen
{
	/// <summary>
	/// Width and height are fixed at 1024 by 768, unlike Unity, which reports the real screen or
	/// window size.
	/// </summary>
	public static int width => 1024;
	public static int height => 768;
	public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true;
}

public static class Application
{
	public static RuntimePlatform platform => Host.platform;
	public static void LoadLevel(int level) => Host.pending = level;
}

public static class Physics
{
	public static Vector3 gravity = new(0, -9.81f, 0);
}

public static class Resources
{
	public static Object Load(string path) => Host.Resource(path);
	public static Object Load(string path, Type type)
	{
		Object o = Load(path);
		GameObject g = o as GameObject ?? (o as Component)?.gameObject;
		return typeof(Component).IsAssignableFrom(type) && g ? g.GetComponent(type) : type == typeof(GameObject) ? g : type.IsInstanceOfType(o) ? o : null;
	}
	public static void UnloadUnusedAssets() { }
}

public static class PlayerPrefs
{
	static Dictionary<string, object> d = new();
	internal static string file;
	internal static void Load(string path)
	{
		file = path;
		d.Clear();
		if (path != null && File.Exists(path))
			foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
				d[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.TryGetInt32(out int i) ? (object)i : p.Value.GetSingle();
	}
	/// <summary>
	/// Every SetInt or SetString writes the whole file at once, unlike Unity, which holds changes
	/// in memory until Save or quit.
	/// </summary>
	static void Set(string key, object v) { d[key] = v; Save(); }
	public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(d, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })); }
	public static int GetInt(string key) => d.GetValueOrDefault(key) is int i ? i : 0;
	public static string GetString(string key) => d.GetValueOrDefault(key) as string ?? "";
	public static void SetInt(string key, int v) => Set(key, v);
	public static void SetString(string key, string v) => Set(key, v);
}

public static class Debug
{
	public static void Log(object message) => Host.Log?.Invoke(message + "");
	public static void LogError(object message) => Host.Log?.Invoke("error: " + message);
}

public class UnityException : Exception
{
	public UnityException(string message) : base(message) { }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
	public Type[] types;
	public RequireComponent(params Type[] types) => this.types = types;
}

public sealed class HideInInspector : Attribute { }
public sealed class SerializeField : Attribute { }
