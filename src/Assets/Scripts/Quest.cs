/*
 * Holds a quest's texts, art, music and reward, and its progress. PortEntered and ShipCrushed act
 * only after Accept has run and while state is still Normal; they set Completed or Failed and send
 * QuestCompleted or QuestFailed up the hierarchy with the quest as argument. OnEncode and OnDecode
 * keep state and acceptation as ints.
 */
using UnityEngine;

public class Quest : MonoBehaviour {

	public enum State { Normal, Completed, Failed }

	public enum AcceptationState { NotAccepted, Accepted }

	public string title;
	public string description;
	public string task;
	public string completeMessage;
	public string failMessage;
	public string nextQuest;
	public int points;
	public bool mandatory;

	public Texture actor;
	public Texture completeActor;
	public Texture descriptionSlide;
	public Texture completeSlide;
	public Texture failSlide;

	public AudioClip descriptionMusic;
	public AudioClip completeMusic;
	public AudioClip failMusic;

	public State state;

	public AcceptationState acceptation;

	public void Accept(Controller controller) {
		acceptation = AcceptationState.Accepted;
	}

	public void Cancel() {
		Destroy(gameObject);
	}

	private bool active {
		get { return acceptation == AcceptationState.Accepted && state == State.Normal; }
	}

	public void PortEntered() {
		if(active) {
			state = State.Completed;
			SendMessageUpwards("QuestCompleted", this);
		}
	}

	public void ShipCrushed(ref bool failCheck) {
		// A crush fails the quest only if it has a failMessage or a failSlide; failing also sets
		// the caller's failCheck to false.
		if(active && (!string.IsNullOrEmpty(failMessage) || failSlide)) {
			state = State.Failed;
			failCheck = false;
			SendMessageUpwards("QuestFailed", this);
		}
	}

	public void OnEncode(Coder coder) {
		coder.Encode("state", (int)state);
		coder.Encode("acceptation", (int)acceptation);
	}

	public void OnDecode(Coder coder) {
		state = (State)coder.DecodeInt("state");
		acceptation = (AcceptationState)coder.DecodeInt("acceptation");
	}
}
