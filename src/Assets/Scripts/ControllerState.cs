/*
 * Base behaviour for the game's states. It reads the ship, port, hold and quest through the shared
 * controller, caches the main camera's operator on Start and unloads unused assets when disabled.
 */
using UnityEngine;

public class ControllerState : MonoBehaviour {

	[HideInInspector]
	public Controller controller;

	protected CameraOperator oper;

	/// <summary>
	/// These getters need controller assigned before use.
	/// </summary>
	public Ship ship { get { return controller.ship; } }

	public Port port { get{ return controller.port; } }

	public Hold hold { get { return controller.hold; } }

	public Quest quest { get { return controller.quest; } }

	protected virtual void Start()
	{
		print(GetType() + " start");

		useGUILayout = false;

		oper = Camera.mainCamera.GetComponent<CameraOperator>();
	}

	protected virtual void Update()
	{
		iPhone.CheckLandscapeOrientation();
	}

	protected virtual void OnDisable()
	{
		print(GetType() + " disable");
		
		Resources.UnloadUnusedAssets();
	}

	protected void PlayTap() {
		Game.sharedGame.PlayTap();
	}
}
