/*
 * Math helpers: Berrier is a dead zone, e.g. 5 with barier 2 gives 3 and 1 gives 0.
 */
using System;
using UnityEngine;

public static class Mathx 
{
	public static float Berrier(float value, float barier)
	{
		if (value > barier)
		{
			return value - barier;
		}
		else if (value < -barier)
		{
			return value + barier;		
		}
		else
		{
			return 0;
		}
	}

	public static int RandomSign
	{
		get
		{
			// Integers run from -999 to 999, so 999 of 1999 values give 1.
			if (UnityEngine.Random.Range(-999,1000) > 0)
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}
	}
}
