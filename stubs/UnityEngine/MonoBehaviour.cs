// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with coroutines and Invoke, run by Host.Frame.
using System;
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
	public bool useGUILayout = true;
	[NonSerialized] internal bool started;

	public static void print(object message) => Debug.Log(message);

	public Coroutine StartCoroutine(IEnumerator routine) => Host.Run(this, routine, null);
	public Coroutine StartCoroutine(string method, object arg = null) => Host.Run(this, (IEnumerator)Host.Invoke(this, Host.Method(GetType(), method), arg), method);
	public void StopCoroutine(string method) => Host.Stop(c => c.b == this && c.name == method);
	public void StopAllCoroutines() => Host.Stop(c => c.b == this);

	public void Invoke(string method, float time) => InvokeRepeating(method, time, -1);
	public void InvokeRepeating(string method, float time, float rate) => Host.invokes.Add(new Host.Inv { b = this, m = method, t = Time.now + time, r = rate });
	public void CancelInvoke() => Host.invokes.RemoveAll(i => i.b == this);
	public void CancelInvoke(string method) => Host.invokes.RemoveAll(i => i.b == this && i.m == method);
	public bool IsInvoking() => Host.invokes.Exists(i => i.b == this);
	public bool IsInvoking(string method) => Host.invokes.Exists(i => i.b == this && i.m == method);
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
	internal string name;
	internal object w;
	internal double due;
	internal int frame;
	internal bool done;
}
