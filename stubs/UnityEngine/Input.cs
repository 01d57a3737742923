// Stand-in for the Unity engine (UnityEngine): Input (keys, touches, tilt set by Host) and its enums.
namespace UnityEngine;

public static class Input
{
	public static bool GetKey(KeyCode key) => Host.held.Contains(key);
	public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
	public static bool GetKeyUp(KeyCode key) => Host.up.Contains(key);
	public static bool GetMouseButton(int button) => false;
	public static bool GetMouseButtonDown(int button) => false;
	public static bool GetMouseButtonUp(int button) => false;
	public static Vector3 mousePosition => Vector3.zero;
	public static Vector3 acceleration => Host.acceleration;
	public static DeviceOrientation deviceOrientation { get; set; }
	public static int touchCount => Host.touches.Count;
	public static Touch GetTouch(int i) => Host.touches[i];
	public static Touch[] touches => Host.touches.ToArray();
}

public struct Touch
{
	public int fingerId, tapCount;
	public Vector2 position, deltaPosition;
	public float deltaTime;
	public TouchPhase phase;
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor = 7, IPhonePlayer, Android = 11, LinuxPlayer = 13 }

public enum KeyCode
{
	None, Backspace = 8, Tab, Return = 13, Escape = 27, Space = 32,
	Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
	A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
	RightShift = 303, LeftShift, RightControl, LeftControl
}
