// Stand-in for the Unity engine (UnityEngine): Input (keys, touches, tilt set by Host) and its enums.
namespace UnityEngine;

public static class Input
{
	public static bool GetKey(KeyCode key) => Host.held.Contains(key);
	public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
	public static bool GetKeyUp(KeyCode key) => Host.up.Contains(key);
	public static Vector3 acceleration => Host.acceleration;
	/// <summary>
	/// Settable here, unlike Unity, where deviceOrientation is read-only; here it reads Unknown
	/// until something assigns it.
	/// </summary>
	public static DeviceOrientation deviceOrientation { get; set; }
	public static int touchCount => Host.touches.Count;
	public static Touch GetTouch(int i) => Host.touches[i];
}

public struct Touch
{
	public Vector2 position, deltaPosition;
	public TouchPhase phase;
}

public enum TouchPhase { Moved = 1, Stationary }
public enum DeviceOrientation { Unknown, LandscapeLeft = 3, LandscapeRight }
public enum ScreenOrientation { LandscapeLeft = 3, LandscapeRight }
public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

public enum KeyCode
{
	Backspace = 8, Tab, Return = 13, Escape = 27, Space = 32,
	Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
	A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	UpArrow = 273, DownArrow, RightArrow, LeftArrow
}
