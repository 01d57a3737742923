// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with coroutines and Invoke, run by Host.Frame.
using System;
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
	public bool useGUILayout = true;
	[NonSerialized] internal bool started;

	public static void print(object message) => Debug.Log(message);

	public Coroutine StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
	public void StopAllCoroutines() => Host.Stop(c => c.b == this);

	public void Invoke(string method, float time) => InvokeRepeating(method, time, -1);
	/// <summary>
	/// Queues any rate without the positive-rate check of Unity's InvokeRepeating, which throws for
	/// zero or less.
	/// </summary>
	public void InvokeRepeating(string method, float time, float rate) => Host.invokes.Add(new Host.Inv { b = this, m = method, t = Time.now + time, r = rate });
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
	internal float s;
	public WaitForSeconds(float seconds) => s = seconds;
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
	internal MonoBehaviour b;
	internal IEnumerator e;
	internal object w;
	internal double due;
	internal int frame;
	internal bool done;
}
