// Stand-in for the Unity engine (UnityEngine): GUI and GUILayout, recording what is drawn instead of drawing.
namespace UnityEngine;

public class GUISkin : Object { }

public class GUIStyle
{
	public string name;
	public static implicit operator GUIStyle(string name) => new() { name = name };
}

public class GUIContent
{
	public string text;
	public Texture image;
	public GUIContent(string text = "", Texture image = null) { this.text = text; this.image = image; }
	public GUIContent(Texture image) : this("", image) { }
	internal string Name => string.IsNullOrEmpty(text) && image ? image.name : text;
}

public sealed class GUILayoutOption { }

public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

public static class GUI
{
	public static GUISkin skin;
	public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
	public static bool enabled = true;
	public static int depth;
	public static Matrix4x4 matrix = Matrix4x4.identity;

	static void Draw(string kind, string what) { if (what != null) Host.drawn.Add(kind + " " + what); }
	static string N(Texture t) => t ? t.name : null;
	static bool Press(string s) { Draw("button", s); return enabled && s != null && Host.clicks.Remove(s); }
	static void Content(GUIContent c) { if (!string.IsNullOrEmpty(c.text)) Draw("label", c.text); Draw("image", N(c.image)); }

	public static void Label(Rect r, string text, GUIStyle style = null) => Draw("label", text);
	public static void Label(Rect r, Texture image, GUIStyle style = null) => Draw("image", N(image));
	public static void Label(Rect r, GUIContent content, GUIStyle style = null) => Content(content);
	public static void Box(Rect r, string text, GUIStyle style = null) { if (!string.IsNullOrEmpty(text)) Draw("label", text); }
	public static void Box(Rect r, Texture image, GUIStyle style = null) => Draw("image", N(image));
	public static void Box(Rect r, GUIContent content, GUIStyle style = null) => Content(content);
	public static void DrawTexture(Rect r, Texture image, ScaleMode mode = ScaleMode.StretchToFill, bool alphaBlend = true, float imageAspect = 0) => Draw("image", N(image));
	public static bool Button(Rect r, string text, GUIStyle style = null) => Press(text);
	public static bool Button(Rect r, Texture image, GUIStyle style = null) => Press(N(image));
	public static bool Button(Rect r, GUIContent content, GUIStyle style = null) => Press(content.Name);
	public static bool RepeatButton(Rect r, string text, GUIStyle style = null) => Press(text);
	public static bool RepeatButton(Rect r, Texture image, GUIStyle style = null) => Press(N(image));
	public static bool Toggle(Rect r, bool value, string text, GUIStyle style = null) => value;
	public static float HorizontalSlider(Rect r, float value, float left, float right) => value;
	public static float VerticalSlider(Rect r, float value, float top, float bottom) => value;
	public static void BeginGroup(Rect r, GUIStyle style = null) { }
	public static void EndGroup() { }
}

public static class GUILayout
{
	static readonly Rect R = default;
	static GUILayoutOption O => new();
	public static GUILayoutOption Width(float w) => O;
	public static GUILayoutOption Height(float h) => O;
	public static GUILayoutOption MinWidth(float w) => O;
	public static GUILayoutOption MaxWidth(float w) => O;
	public static GUILayoutOption MinHeight(float h) => O;
	public static GUILayoutOption MaxHeight(float h) => O;
	public static GUILayoutOption ExpandWidth(bool e) => O;
	public static GUILayoutOption ExpandHeight(bool e) => O;

	public static void BeginArea(Rect r, GUIStyle style = null) { }
	public static void EndArea() { }
	public static Vector2 BeginScrollView(Vector2 position, params GUILayoutOption[] o) => position;
	public static void EndScrollView() { }
	public static void BeginHorizontal(params GUILayoutOption[] o) { }
	public static void EndHorizontal() { }
	public static void BeginVertical(params GUILayoutOption[] o) { }
	public static void EndVertical() { }
	public static void Space(float pixels) { }
	public static void FlexibleSpace() { }

	public static void Label(string text, params GUILayoutOption[] o) => GUI.Label(R, text);
	public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) => GUI.Label(R, text);
	public static void Label(Texture image, params GUILayoutOption[] o) => GUI.Label(R, image);
	public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] o) => GUI.Label(R, image);
	public static void Box(string text, params GUILayoutOption[] o) => GUI.Box(R, text);
	public static void Box(Texture image, params GUILayoutOption[] o) => GUI.Box(R, image);
	public static bool Button(string text, params GUILayoutOption[] o) => GUI.Button(R, text);
	public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) => GUI.Button(R, text);
	public static bool Button(Texture image, params GUILayoutOption[] o) => GUI.Button(R, image);
	public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] o) => GUI.Button(R, image);
	public static bool Toggle(bool value, string text, params GUILayoutOption[] o) => GUI.Toggle(R, value, text);
}
