/*
 * Holds a reference to a Ship; Port lists these in its ships array.
 */
using UnityEngine;

public class ShipFake : MonoBehaviour {

	public Ship shipSource;
}
