/*
 * Data for a port: the title shown in its menu and the ships listed there, empty by default.
 */
using UnityEngine;

public class Port : MonoBehaviour {

	public string title = "Port";
	public ShipFake[] ships = new ShipFake[0];
}
