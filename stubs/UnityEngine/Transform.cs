// Stand-in for the Unity engine (UnityEngine): Transform, local position/rotation/scale in a hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
	Vector3 lp, ls = Vector3.one;
	Quaternion lr = Quaternion.identity;
	[NonSerialized] internal Transform par;
	[NonSerialized] internal List<Transform> kids = new();

	internal Transform() { }
	public Vector3 localPosition { get => lp; set => lp = value; }
	public Quaternion localRotation { get => lr; set => lr = value; }
	public Vector3 localScale { get => ls; set => ls = value; }
	public Vector3 position { get => par ? par.TransformPoint(lp) : lp; set => lp = par ? par.InverseTransformPoint(value) : value; }
	public Quaternion rotation { get => par ? par.rotation * lr : lr; set => lr = par ? Quaternion.Inverse(par.rotation) * value : value; }
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 lossyScale => par ? Vector3.Scale(par.lossyScale, ls) : ls;
	public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
	public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
	public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
	public Matrix4x4 localToWorldMatrix => par ? par.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls) : Matrix4x4.TRS(lp, lr, ls);
	public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

	public Transform parent
	{
		get => par;
		set
		{
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			if (par != value) { par?.kids.Remove(this); value?.kids.Add(this); par = value; }
			position = p;
			rotation = r;
			ls = Div(s, par ? par.lossyScale : Vector3.one);
			// Unlike Unity's parent setter, this one also passes the child's GameObject to
			// Host.MarkPrefab when the new parent's GameObject is flagged as prefab.
			if (value && value.go.prefab) Host.MarkPrefab(go);
		}
	}
	public Transform root => par ? par.root : this;
	public int childCount => kids.Count;
	public int GetChildCount() => kids.Count;
	public Transform GetChild(int i) => kids[i];
	public Transform Find(string path)
	{
		Transform t = this;
		foreach (string n in path.Split('/')) if ((t = t.kids.Find(k => k.name == n)) == null) break;
		return t;
	}

	public Vector3 TransformPoint(Vector3 p) { p = lp + lr * Vector3.Scale(ls, p); return par ? par.TransformPoint(p) : p; }
	public Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(lr) * ((par ? par.InverseTransformPoint(p) : p) - lp), ls);
	public Vector3 TransformDirection(Vector3 d) => rotation * d;
	static Vector3 Div(Vector3 a, Vector3 b) => new(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

	public void Rotate(Vector3 eulers) => lr *= Quaternion.Euler(eulers);
	public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
	public void Translate(Vector3 v) => position += TransformDirection(v);
	public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle, axis) * rotation;
	public void LookAt(Vector3 p, Vector3 up) { if (p != position) rotation = Quaternion.LookRotation(p - position, up); }
}
