// Stand-in for the Unity engine (UnityEngine): GUI and GUILayout, recording what is drawn instead of drawing.
namespace UnityEngine;

public class GUISkin : Object { }

public class GUIStyle
{
	/// <summary>
	/// Any name gives an empty style here; Unity looks the name up in the current skin.
	/// </summary>
	public static implicit operator GUIStyle(string name) => new();
}

public sealed class GUILayoutOption { }

public static class GUI
{
	public static GUISkin skin;
	public static bool enabled = true;

	internal static void Draw(string kind, string what) { if (what != null) Host.drawn.Add(kind + " " + what); }
	static string N(Texture t) => t ? t.name : null;
	static bool Press(string s) { Draw("button", s); return enabled && s != null && Host.clicks.Remove(s); }

	public static void Label(Rect r, string text, GUIStyle style = null) => Draw("label", text);
	public static void Label(Rect r, Texture image) => Draw("image", N(image));
	public static void DrawTexture(Rect r, Texture image) => Draw("image", N(image));
	public static bool Button(Rect r, string text) => Press(text);
	public static bool Button(Rect r, Texture image) => Press(N(image));
	/// <summary>
	/// True only on a frame with a queued click of that name here; Unity's RepeatButton stays true
	/// every frame it is held.
	/// </summary>
	public static bool RepeatButton(Rect r, Texture image) => Press(N(image));
}

public static class GUILayout
{
	static readonly Rect R = default;
	static GUILayoutOption O => new();
	public static GUILayoutOption Width(float w) => O;
	public static GUILayoutOption Height(float h) => O;

	public static void BeginArea(Rect r) { }
	public static void EndArea() { }
	public static Vector2 BeginScrollView(Vector2 position) { GUI.Draw("scroll", position.ToString()); return position; }
	public static void EndScrollView() { }
	public static void BeginHorizontal() { }
	public static void EndHorizontal() { }
	public static void Space(float pixels) { }
	public static void FlexibleSpace() { }

	public static void Label(string text) => GUI.Label(R, text);
	public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) => GUI.Label(R, text);
	public static void Label(Texture image, params GUILayoutOption[] o) => GUI.Label(R, image);
	public static bool Button(string text, GUIStyle style) => GUI.Button(R, text);
	public static bool Button(Texture image, params GUILayoutOption[] o) => GUI.Button(R, image);
}
