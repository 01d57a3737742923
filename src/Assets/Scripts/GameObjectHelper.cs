/*
 * Extension methods for finding components up or down the transform hierarchy, logging formatted
 * text, and ordering child components by object name.
 */
using System;
using UnityEngine;

public static class GameObjectHelper
{
	public static T GetParentComponent<T>(this GameObject obj) where T: Component
	{
		Transform tr = obj.transform;
		// Checks the object itself first, then each ancestor, returning the nearest match or null
		// past the root.
		while (tr != null)
		{
			T comp = (T)tr.GetComponent(typeof(T));
			if (comp != null)
			{
				return comp;
			}
			tr = tr.parent;
		}
		return null;
	}

	// in all children of specified object search component with specified name
	public static T FindChildren<T>(this GameObject obj, string name) where T: Component
	{
		// GetComponentsInChildren includes obj itself; with duplicate names the first one found is
		// returned.
		foreach (T x in obj.GetComponentsInChildren<T>())
		{
			if (x.gameObject.name == name)
			{
				return x;
			}
		}
		return null;		
	}
	  	
	public static T GetParentComponent<T>(this Component comp) where T: Component
	{
		if (comp != null)
		{
			return GetParentComponent<T>(comp.gameObject);				
		}
		else
		{
			return null;
		}
	}
	
	public static void WriteLine(this MonoBehaviour behav, string template, params object[] args)
	{
		MonoBehaviour.print(string.Format(template, args));
	}	
	
	public static T[] GetOrderedComponents<T>(this Component parent) where T: Component
	{
		T[] items = parent.GetComponentsInChildren<T>();
		
		string[] names = new string[items.Length];
		
		for (int i = 0; i < items.Length; i++) {
			names[i] = items[i].gameObject.name;
		}
		
		// Names act as sort keys for items, e.g. children named B, A, C come back in order A, B,
		// C.
		Array.Sort(names, items);
		return items;
		
	}
}
