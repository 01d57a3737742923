/*
 * Static guard helpers that throw when a condition fails: the null checks throw
 * NullReferenceException, and the boolean checks throw UnityException with a fixed text.
 */
using System;
using UnityEngine;

public static class Assert
{
	public static void IsNotNull(object obj)
	{
		if (obj == null)
		{
			throw new NullReferenceException();
		}
	}
	
	public static void IsNotNull(object obj, string message)
	{
		if (obj == null)
		{
			throw new NullReferenceException(message);
		}
	}
	
	public static void IsTrue(bool val)
	{
		if (!val)
		{
			throw new UnityException("True value required");
		}
	}
	
	public static void IsTrue(bool val, string message)
	{
		if (!val)
		{
			// The caller's text follows the fixed prefix, e.g. "True value required. bad index".
			throw new UnityException("True value required. " + message);
		}
	}
	
	public static void IsFalse(bool val)
	{
		if (val)
		{
			throw new UnityException("False value required");
		}
	}
}
