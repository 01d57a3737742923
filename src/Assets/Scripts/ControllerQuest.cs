/*
 * Shows the dialog for the controller's current quest and acts on the player's answer. Start picks
 * one of three GUI callbacks and a music track from the quest's state, then nearly freezes game
 * time. The description view offers the quest, the completed view removes it and the failed view
 * resets it. Each answer leaves through exit, to Port or Sail, and OnDisable then restores time.
 * The draw methods write scrollRect and scrollPosition during the GUI pass, and Update hands them
 * to the base scroll handling.
 */
using UnityEngine;

public class ControllerQuest : GuiControllerState {

	public Texture questBackground;

	public Texture slideBackground;

	private Rect scrollRect;

	private Vector2 scrollPosition;

	protected override void Start ()
	{
		base.Start();

		// The quest's state picks both the GUI callback and the music. A state other than these
		// three leaves gui unset here.
		if(quest.state == Quest.State.Failed) {
			print("Quest State Failed");


			this.gui = failedGui;

			Game.sharedGame.PlayMusic(quest.failMusic);

		} else if(quest.state == Quest.State.Completed) {



			print("Quest State Completed");

			this.gui = completedGui;

			Game.sharedGame.PlayMusic(quest.completeMusic);

		} else if(quest.state == Quest.State.Normal) {

			print("Quest State Normal");
			
			gui = descriptionGui;

			Game.sharedGame.PlayMusic(quest.descriptionMusic);
		}

		// A near-zero rather than zero time scale keeps the world almost frozen while the dialog
		// is open. OnDisable sets it back to 1.
		Time.timeScale = 0.0001f;
	}

	protected override void OnDisable ()
	{
		Time.timeScale = 1;

		// Leaving the state by any answer both unfreezes time and clears the controller's quest
		// reference.
		controller.quest = null;

		base.OnDisable ();
	}
	
	protected override void Update ()
	{
		base.Update ();

		// scrollRect is whatever the last draw method assigned, so scrolling applies to the panel
		// now on screen.
		updateScrollPosition(scrollRect, ref scrollPosition);
	}

	protected void descriptionGui(Rect bounds) {

		base.normalGui(bounds);

		// With a description slide, the quest is offered as a picture with only an accept button
		// and no decline, even when the quest is not mandatory.
		if(quest.descriptionSlide) {
			drawSlide(bounds, quest.descriptionSlide, quest.description);
			
			if(GUI.Button(bounds.Resize(1, 0, 200, 200), textureYes)) {
				PlayTap();
				
				// Saving right after accepting stores the accepted quest before the state switch.
				quest.Accept(controller);
				controller.Save();
				
				exit();
			}
		} else {
			drawQuest(bounds);
		}
	}

	protected void failedGui(Rect bounds) {
		drawQuestFailed(bounds);
	}

	protected void completedGui(Rect bounds) {

		if(quest.completeSlide) {

			drawSlide(bounds, quest.completeSlide, quest.completeMessage);

			if(GUI.Button(bounds.Resize(1, 0, 200, 200), textureYes)) {
				PlayTap();

				// Confirming the completion slide removes the finished quest from the controller.
				controller.DestroyQuest(quest);
				
				exit();
			}

		} else {
			drawQuestCompleted(bounds);
		}

	}


	private void drawQuest(Rect bounds) {

		// A null or destroyed quest compares false, so nothing is drawn for it.
		if(quest)
		{
			GUI.DrawTexture(bounds, questBackground);

			scrollRect = bounds.Inset(80, 90, 80, 80);

			GUILayout.BeginArea(scrollRect);
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);

			GUILayout.BeginHorizontal();

			if(quest.actor) {
				GUILayout.Label(quest.actor, GUILayout.Width(128), GUILayout.Height(128));
			}

			GUILayout.Label(quest.title, "LabelTitle", GUILayout.Height(128));
			
			GUILayout.EndHorizontal();

			GUILayout.Label(quest.description);
			GUILayout.Space(20);
			GUILayout.Label(string.Format("Objective: {0}", quest.task));
			GUILayout.Space(20);
			GUILayout.Label(string.Format("Reward: {0}", quest.points));
			GUILayout.Space(20);
			
			GUILayout.BeginHorizontal();
			
			GUILayout.FlexibleSpace();
			
			if(GUILayout.Button(textureYes, GUILayout.Width(200))) {
				PlayTap();
				
				quest.Accept(controller);
				controller.Save();
				
				exit();
				// Leaving from inside the nested layout still has to close the horizontal group,
				// the scroll view and the area in reverse order. Otherwise the GUILayout begin/end
				// pairs would be unbalanced for this pass.
				GUILayout.EndHorizontal();
				GUILayout.EndScrollView();
				GUILayout.EndArea();
				return;
			}

			GUILayout.FlexibleSpace();

			// Mandatory quests get no decline button, so the only way out is to accept.
			if(!quest.mandatory) {

				if(GUILayout.Button(textureNo, GUILayout.Width(200)))
				{
					PlayTap();

					quest.Cancel();

					exit();
					GUILayout.EndHorizontal();
					GUILayout.EndScrollView();
					GUILayout.EndArea();
					return;
				}

				GUILayout.FlexibleSpace();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
	}

	private void drawQuestCompleted(Rect bounds) {

		GUI.DrawTexture(bounds, questBackground);
		
		scrollRect = bounds.Inset(80, 90, 80, 80);
		
		GUILayout.BeginArea(scrollRect);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		
		GUILayout.BeginHorizontal();
		
		// The completion portrait falls back to the quest's normal actor when no completeActor is
		// set.
		Texture actor = quest.completeActor;
		
		if(!actor) {
			actor = quest.actor;
		}
		
		if(actor) {
			GUILayout.Label(actor, GUILayout.Width(128), GUILayout.Height(128));
		}
		
		GUILayout.Label(quest.title, "LabelTitle", GUILayout.Height(128));
		
		GUILayout.EndHorizontal();
		
		GUILayout.Label(quest.completeMessage);

		GUILayout.Space(20);
		GUILayout.BeginHorizontal();
		
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button(textureYes, GUILayout.Width(200))) {
			PlayTap();
			
			controller.DestroyQuest(quest);
			
			exit();
		}
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();

	}

	private void drawQuestFailed(Rect bounds) {
		
		GUI.DrawTexture(bounds, questBackground);
		
		scrollRect = bounds.Inset(80, 90, 80, 80);
		
		GUILayout.BeginArea(scrollRect);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		
		GUILayout.BeginHorizontal();
		
		if(quest.actor) {
			GUILayout.Label(quest.actor, GUILayout.Width(128), GUILayout.Height(128));
		}
		
		GUILayout.Label(quest.title, "LabelTitle", GUILayout.Height(128));
		
		GUILayout.EndHorizontal();
		
		GUILayout.Label(quest.failMessage);
		
		GUILayout.Space(20);
		GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button(textureYes, GUILayout.Width(200))) {
			PlayTap();
			
			// Confirming a failure resets the quest through the controller instead of destroying
			// it.
			controller.ResetQuest(quest);
			
			exit();
		}

		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		
	}

	private void drawSlide(Rect bounds, Texture slide, string message) {
		
		GUI.DrawTexture(bounds, slide);

		GUI.DrawTexture(bounds.Resize(0, 1, bounds.width, 160), slideBackground);

		GUI.DrawTexture(bounds.Inset(10).Resize(0, 1, 128, 128), quest.actor);

		// The text box is 140 tall and 150 narrower than bounds, so it fits inside the 160-tall
		// slideBackground strip.
		Rect r = bounds.Resize(1, 1, bounds.width - 150, 140);

		scrollRect = bounds.Resize(0, 1, bounds.width, 250);

		GUILayout.BeginArea(r);
		
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		GUILayout.Label(message, "questLabel");
		
		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
		
	}
	

	/// <summary>
	/// Every answer returns to Port when controller.port is set, and to Sail otherwise.
	/// </summary>
	private void exit() {
		if(controller.port) {
			controller.SetState("Port");
		} else {
			controller.SetState("Sail");
		}
	}
}
