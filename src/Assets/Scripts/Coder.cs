/*
 * Stores a game object's state as string keys in a Hashtable, which can be converted to and from
 * JSON text. Save records the name, position and rotation, then sends OnEncode so the object's
 * components can add their own keys. Encode adds a resource path, so Decode can later create the
 * object again from Resources. Load and Decode read the same keys back and send OnDecode. Both
 * then rebuild each entry under "children" recursively, and attach it under the object's
 * transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coder
{
	private readonly Hashtable hash;
	
	public Coder()
	{
		hash = new Hashtable();
	}
	
	public Coder(Hashtable hash)
	{
		this.hash = hash;
	}
	
	public static Coder Save(GameObject obj)
	{
		Coder coder = new Coder();
		coder.Encode("name", obj.gameObject.name);
		coder.Encode("position", obj.transform.position);
		coder.Encode("rotation", obj.transform.rotation);
		obj.SendMessage("OnEncode", coder, SendMessageOptions.DontRequireReceiver);
		return coder;
	}
	
	/// <summary>
	/// Only ResourceRef objects whose parent is exactly obj are stored: obj itself and deeper
	/// descendants are skipped, since each child's own OnEncode can save its children. The key is
	/// left out when nothing matches, and readers then fall back to an empty array.
	/// </summary>
	public static void SaveChildren(GameObject obj, Coder coder)
	{
		List<Hashtable> children = new List<Hashtable>();
		foreach (ResourceRef child in obj.GetComponentsInChildren<ResourceRef>())
		{
			if (child.transform.parent == obj.transform)
			{
				children.Add(Encode(child).hash);
			}
		}
		if (children.Count > 0)
		{
			coder.EncodeArray("children", children.ToArray());
		}
	}
	
	public static void Load(GameObject obj, string data)
	{
		// Numbers in the parsed JSON come back as double, and lists come back as ArrayList. That
		// is why the Decode methods below cast through double and ArrayList.
		Coder coder = new Coder((Hashtable) MiniJSON.JsonDecode(data));
		obj.name = coder.DecodeString("name");
		obj.transform.position = coder.DecodeVector3("position");
		obj.transform.rotation = coder.DecodeQuaternion("rotation");
		obj.SendMessage("OnDecode", coder, SendMessageOptions.DontRequireReceiver);
		foreach (Hashtable hash in coder.DecodeArray<Hashtable>("children", new Hashtable[0]))
		{
			Coder child = new Coder(hash);
			GameObject childObj = child.Decode();
			childObj.transform.parent = obj.transform;
		}
	}

	public static Coder Encode(ResourceRef res)
	{
		// Save has already sent OnEncode, so the resource path is added after the components' own
		// keys.
		Coder coder = Save(res.gameObject);
		coder.Encode("resource-path", res.path);
		return coder;
	}

	public Hashtable Hash
	{
		get
		{
			return hash;
		}
	}

	/// <summary>
	/// Instantiates the prefab at the stored resource path, then restores the name, position and
	/// rotation. Components get OnDecode before the children are created and attached.
	/// </summary>
	public GameObject Decode()
	{
		string path = DecodeString("resource-path");
		// The literal substring is stripped from the path before it is passed to Resources.Load.
		path = path.Replace("&#x2019;", string.Empty);
		
		Debug.Log(path);
		
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path,typeof(GameObject)));
		obj.name = DecodeString("name");
		obj.transform.position = DecodeVector3("position");
		obj.transform.rotation = DecodeQuaternion("rotation");
		obj.SendMessage("OnDecode", this, SendMessageOptions.DontRequireReceiver);

		foreach (Hashtable hash in DecodeArray<Hashtable>("children", new Hashtable[0]))
		{
			Coder child = new Coder(hash);
			GameObject childObj = child.Decode();
			childObj.transform.parent = obj.transform;
		}

		return obj;
	}
	
	public void Encode(string key, int value)
	{
		hash[key] = value;
	}

	public void Encode(string key, string value)
	{
		hash[key] = value;
	}
	
	public void Encode(string key, bool value)
	{
		hash[key] = value;
	}	

	public void Encode(string key, float value)
	{
		hash[key] = value;
	}
	
	public void Encode(string key, Coder coder)
	{
		hash[key] = coder.hash;
	}
	
	public void EncodeArray<T>(string key, T[] array)
	{
		hash[key] = array;
	}

	/// <summary>
	/// Stored as a plain float array so that it is written out as a JSON list. For example, (1, 2,
	/// 3) becomes [1, 2, 3], and after a round trip DecodeVector3 reads back 1.0, 2.0 and 3.0 as
	/// doubles.
	/// </summary>
	public void Encode(string key, Vector3 value)
	{
		hash[key] = new float[] { value.x ,  value.y , value.z };
	}
	
	public void Encode(string key, Quaternion value)
	{
		hash[key] = new float[] { value.x, value.y, value.z, value.w};
	}

	/// <summary>
	/// A missing key gives 0; DecodeBool and DecodeFloat likewise return false and 0. DecodeString
	/// gives null instead.
	/// </summary>
	public int DecodeInt(string key)
	{
		object obj = hash[key];
		if (obj != null)
		{
			return (int) (double) obj;
		}
		return 0;
		
	}

	public string DecodeString(string key)
	{
		return (string) hash[key];
	}

	public bool DecodeBool(string key)
	{
		object obj = hash[key];
		if (obj != null)
		{
			return (bool) obj;
		}
		else
		{
			return false;
		}
	}

	public float DecodeFloat(string key)
	{
		object obj = hash[key];
		if (obj != null)
		{
			return (float) (double) obj;
		}
		else
		{
			return 0;
		}
	}
	
	public T[] DecodeArray<T>(string key, T[] def)
	{
		// Each element goes through Convert.ChangeType into T. A missing key returns the caller's
		// default array unchanged.
		ArrayList array = (ArrayList) hash[key];
		if (array != null)
		{
			List<T> out_array = new List<T>();
			foreach (object value in array)
			{
				out_array.Add((T)Convert.ChangeType(value,typeof(T)));
			}
			return out_array.ToArray();
		}
		else
		{
			return def;
		}
	}
	
	public Coder DecodeCoder(string key)
	{
		object obj = hash[key];
		if (obj != null)
		{
			return new Coder((Hashtable) obj);
		}
		return null;
		
	}
				
	public Vector3 DecodeVector3(string key)
	{
		ArrayList array = (ArrayList) hash[key];
		if (array != null)
		{
			return new Vector3((float) (double) array[0], (float)(double) array[1], (float)(double) array[2]);
		}
		else
		{
			return Vector3.zero;
		}
	}
	
	public Quaternion DecodeQuaternion(string key)
	{
		ArrayList array = (ArrayList) hash[key];
		if (array != null)
		{
			return new Quaternion((float) (double) array[0], (float)(double) array[1], (float)(double) array[2], (float)(double) array[3]);
		}
		else
		{
			// A missing rotation falls back to identity rather than an all-zero quaternion.
			return Quaternion.identity;
		}
	}
}
