/*
 * Runs the player's game session: it restores and saves the slot, owns the player's ship, tracks
 * level, points, skills and money, and switches between named state objects. Start loads the slot
 * first, then resumes sailing if a ship named MyShip exists or asks for a difficulty. Quests are
 * child objects that the controller polls every three seconds, rewards on completion and replaces
 * with their follow-up quest. Ship events (port entry, destruction, hits, fire) come in through
 * public methods and either change state or are forwarded to the active state object.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Hold))]
public class Controller : MonoBehaviour {
    public int level = -1;
    /// <summary>
    /// One counter per Skills value, indexed by the enum's integer value; ClearSkills and OnDecode
    /// both rebuild it with eight slots.
    /// </summary>
    public int[] skills = new int[8];
    static private Controller _sharedController;
    static public Controller sharedController {
        get { return _sharedController; }
    }
    public Ship ship;
    public Port port;

    public Ship sourceShip;
    public GUIText messageSource;
    public Quest quest;
    public Quest startQuestSource;
    public ControllerState[] states;
    private ControllerState currentState;

    /// <summary>
    /// Holds only the points earned past the current level; UpdateLevel subtracts each level's step
    /// as it is reached, and scores adds the cumulative cost back.
    /// </summary>
    public int points;
    public int skillPoints;
    public int moneys;
    public int difficult;
    public Transform startExplosionSource;

    /// <summary>
    /// Counts IncPoints calls since the last port entry; it is saved with the slot and reset to
    /// zero in ShipPortEnter.
    /// </summary>
    int crushTargetCount = 0;
    protected void Start () {
        _sharedController = this;
        // Loading runs before the search so that the lookup below sees whatever the save slot
        // restored.
        Load();
        Ship exist = GameObjectHelper.FindChildren<Ship>(gameObject, "MyShip");
        if (exist == null) {
            SetState("Difficult");
        }
        else
        {
          SetShip(exist);
          SetState("Sail");
          InvokeRepeating("AcceptQuests", 3, 3);
        }
        World.sharedWorld.NeedUpdate();
    }

    public Hold hold {
        get { return GetComponent<Hold>(); } 
    }

    //---------------------------------------

    protected void UpdateLevel() {
        // Each step costs the difference between two cumulative costs. Example: level 0 with 750
        // points pays 500 (level 1, 250 left), then 200 (level 2, 50 left), then stops because the
        // next step is 300; the player gains 6 skill points.
        int nextLevelCost = GetLevelCost(level + 1) - GetLevelCost(level);
        while (points >= nextLevelCost) {
            points -= nextLevelCost;
            level++;
            nextLevelCost = GetLevelCost(level + 1) - GetLevelCost(level);
            skillPoints += 3;
            Game.sharedGame.PlayBonus();
            Instantiate(startExplosionSource, ship.position, Quaternion.identity);
        }
    }
    
    public float pointsProgress {
        get {
            int thisLevelCost = GetLevelCost(level);
            int nextLevelCost = GetLevelCost(level + 1);
            // Share of the current step already earned; at level 2 with 150 points this gives 150
            // / (1000 - 700) = 0.5.
            return 1f * points / (nextLevelCost - thisLevelCost);
        }
    }
    
    public int GetSkill(Skills skill)
    {
      return skills[(int)skill];
    }

    public void ClearSkills()
    {
      skillPoints = 0;
      level = 0;
      skills = new int[8];
    }

    public void IncSkill(Skills skill)
    {
      // A skill rises only while unspent skill points remain; otherwise the call does nothing.
      if (skillPoints > 0)
      {
        skillPoints--;
        skills[(int)skill]++;
      }
    }

    public void IncPoints(int val) {
        crushTargetCount++;
        points += val;
        UpdateLevel();
    }
    
    public int scores {
        // Total points ever earned: the cumulative cost of the current level plus the leftover
        // points.
        get { return GetLevelCost(level) + points; }
    }

    static public int GetLevelCost(int level) {
        Assert.IsTrue(level >= 0);
        if (level == 0) {
            return 0;
        }
        // Cumulative cost, rounded to hundreds. Level 1 gives 500, level 2 gives 700, level 3
        // gives 500 * 1.96 = 980, rounded to 1000, and level 4 gives 1372, rounded to 1400.
        float cost = 500 * Mathf.Pow(1.4f, level - 1);
        return Mathf.RoundToInt(cost / 100) * 100;
    }
  
    //-----------------------------------
  
    public void OnEncode(Coder coder) {
        coder.Encode("level", level);
        coder.Encode("points", points);
        coder.Encode("skillPoints", skillPoints);
        coder.EncodeArray<int>("skills", skills);
        coder.Encode("money", moneys);
        coder.Encode("crushTargetCount", crushTargetCount);
        coder.Encode("difficult", difficult);
        // Child objects are written as well; OnDecode reads back only this component's own fields.
        Coder.SaveChildren(gameObject, coder);
    }

    public void OnDecode(Coder coder) {
        level = coder.DecodeInt("level");
        points = coder.DecodeInt("points");
        skillPoints = coder.DecodeInt("skillPoints");
        skills = coder.DecodeArray<int>("skills", new int[8]);
        moneys = coder.DecodeInt("money");
        crushTargetCount = coder.DecodeInt("crushTargetCount");
        difficult = coder.DecodeInt("difficult");
    }
    
    public void Save() {
        print("save");
        // Nothing is written while there is no ship. The slot title is the port title, or Sea at
        // sea, followed by the current abbreviated month and day.
        if (ship != null) {
            Coder coder = Coder.Save(gameObject);
            string data = MiniJSON.JsonEncode(coder.Hash);
            Game.SetSlotData(Game.sharedGame.slot, data);

            string prefix = "Sea";
            if (port != null) {
                prefix = port.title;
            }
      
            Game.SetSlotTitle(Game.sharedGame.slot, string.Format("{0} {1:MMM-dd}", prefix, System.DateTime.Now));
            System.GC.Collect();
        }
    }
    
    public void Load() {
        string data = Game.GetSlotData(Game.sharedGame.slot);
        if (!string.IsNullOrEmpty(data)) {
            Coder.Load(gameObject, data);
        }
        Resources.UnloadUnusedAssets();
    }

    public void SetShip(Ship value) {
        // The old ship is unlinked and destroyed before the new one is taken over, so at most one
        // player ship stays parented here.
        if (ship) {
            ship.controller = null;
            Destroy(ship.gameObject);
        }
        ship = value;
        if (ship) {
            // The ship loses its AI component and is renamed MyShip, the name Start searches for
            // after a load; the hold is resized to its cargo capacity.
            Destroy(ship.GetComponent<ShipAI>());
            ship.peace = false;
            ship.controller = this;
            ship.group = 2;
            ship.transform.parent = transform;
            ship.gameObject.name = "MyShip";
            hold.capacity = ship.cargoCapacity;
        }
    }

    public void ShowMessage(string text) {
        // Destroy other messages
        foreach (MessageFade messageFade in GetComponentsInChildren<MessageFade>()) {
            Destroy(messageFade.gameObject);
        }

        // The copy of messageSource is parented here so the next call finds and removes it,
        // leaving only one message on screen.
        GUIText newMessage = (GUIText)Instantiate(messageSource);
        newMessage.text = text;
        newMessage.transform.parent = transform;
    }

    protected void QuestCompleted(Quest quest) {
        print("Quest completed");
        IncPoints(quest.points);
        // A quest with a closing message or slide is kept in the Quest state for display;
        // otherwise it is replaced by its follow-up immediately.
        if (!string.IsNullOrEmpty(quest.completeMessage) || quest.completeSlide) {
            this.quest = quest;
            SetState("Quest");
        } else {
            DestroyQuest(quest);
        }
    }

    public void DestroyQuest(Quest quest) {
        print("Destroy quest");
        // The next quest's resource name and the parent are read before Destroy, and the follow-up
        // prefab is placed under the same parent.
        string nextQuest = quest.nextQuest;
        Transform questParent = quest.transform.parent;
        Destroy(quest.gameObject);
        if (!string.IsNullOrEmpty(nextQuest)) {
            Quest newQuest = (Quest)Instantiate(Resources.Load(nextQuest, typeof(Quest)));
            newQuest.transform.parent = questParent;
        }
    }
    
    public void ResetQuest(Quest quest) {
        // Failure reloads scene index 1; the quest argument is not used.
        Application.LoadLevel(1);
    }

    protected void QuestFailed(Quest quest) {
        if (!string.IsNullOrEmpty(quest.failMessage) || quest.failSlide) {
            this.quest = quest;
            print("Controller quest failed");
            SetState("Quest");
        } else {
            ResetQuest(quest);
        }
    }

    public void AcceptQuests() {
        // Polling is skipped while the Quest state is showing.
        if (currentState == null || currentState.name != "Quest") {
            foreach (Quest quest in GetComponentsInChildren<Quest>()) {
                if (quest.acceptation == Quest.AcceptationState.NotAccepted) {
                    print(quest.gameObject.name);
                    if (!string.IsNullOrEmpty(quest.description)) {
                        this.quest = quest;
                        // The loop breaks before Accept and Save, so a quest with a description
                        // stays NotAccepted here. Quests without one show their task, are
                        // accepted, and the slot is saved after each one.
                        SetState("Quest");
                        break;
                    } else {
                        ShowMessage(quest.task);
                    }
                    quest.Accept(this);
                    Save();
                }
            }
        }
    }
    
    public void BeginNewGame() {
        Time.timeScale = 1;
        // A new game starts at level 14 with the start quest, and the ship is placed at that
        // quest's position. The Quest state opens after 3 seconds, and polling begins after 5.
        level = 14;
        quest = (Quest)Instantiate(startQuestSource);
        quest.transform.parent = transform;
        SetShip((Ship)Instantiate(sourceShip, quest.transform.position, Quaternion.identity));
        SetState("Sail");
        Invoke("showQuestController", 3);
        InvokeRepeating("AcceptQuests", 5, 3);
    }
    
    private void showQuestController() {
        SetState("Quest");
    }

    public void OnTrade() {
    }

    protected void SetCurrentState(ControllerState newState) {
        // The previous state's object is destroyed, and the new one is attached at this object's
        // local origin. Passing null leaves no active state.
        if (newState != currentState) {
            if (currentState) {
              Destroy(currentState.gameObject);
            }
            currentState = newState;
        if (currentState) {
              currentState.controller = this;
              currentState.transform.parent = transform;
                  currentState.transform.localPosition = Vector3.zero;

            }
        }
    }
  
    public void SetState(string stateName) {
        // Asking for the state already shown does nothing; an unknown name throws.
        if (currentState == null || currentState.gameObject.name != stateName) {
          foreach (ControllerState newState in states) {
            if (newState.gameObject.name == stateName) {
                ControllerState instancedNewState = (ControllerState)Instantiate(newState);
                // Instantiate adds a clone suffix to the name, so the prototype name is restored
                // to keep the comparison above working.
                instancedNewState.name = stateName;
                SetCurrentState(instancedNewState);
                return;
            }
          }
          throw new UnityException("Invalid state name");
      }
    }

    public int GetShipPrice(Ship ship) {
        // Each Charisma point takes 5% off, compounding: price 1000 with Charisma 1 costs 950.
        return Mathf.RoundToInt(ship.price * Mathf.Pow(0.95f, GetSkill(Skills.Charisma)));
    }

    public void NewShip(Ship source) {
        Ship newShip = (Ship)Instantiate(source);
        if (ship) {
            newShip.transform.position = ship.transform.position;
            newShip.transform.rotation = ship.transform.rotation;
        }
        // The price is read from the new instance and subtracted before SetShip destroys the old
        // ship.
        moneys -= GetShipPrice(newShip);
        SetShip(newShip);
    }

    protected void OnDisable() {
        // Drops the state and ship and clears the shared reference, so sharedController returns
        // null after the component is disabled.
        SetCurrentState(null);
        SetShip(null);
        _sharedController = null;
    }

    public void ShipPortEnter(Port port) {
        this.port = port;
        // The slot is saved before entering the Port state and notifying quests.
        Save();
        crushTargetCount = 0;
        SetState("Port");
        foreach (Quest quest in GetComponentsInChildren<Quest>()) {
            quest.PortEntered();
        }
        System.GC.Collect();
    }
    
    public void TargetCrushed(Target target) {
        // Only the player's own ship matters. Each quest gets a flag set to true; if any quest
        // clears it, the method returns at once with no state and with all quests kept. Otherwise
        // every quest is destroyed and the Fail state opens.
        if (target == ship) {
            SetShip(null);
            SetCurrentState(null);
            foreach (Quest quest in GetComponentsInChildren<Quest>()) {
                bool failCheck = true;
                quest.ShipCrushed(ref failCheck);
                if (!failCheck)
                {
                  return;
                }
            }
            foreach (Quest quest in GetComponentsInChildren<Quest>()) {
                Destroy(quest.gameObject);
            }
            SetState("Fail");
        }
    }
  
    
    public void TargetDisposing(Target target) {
        // Same teardown as a crushed player ship, but with no quest checks and no Fail state,
        // whatever target is passed.
        SetShip(null);
        SetCurrentState(null);
    }

    public void ShipHited() {
        if (currentState) {
            // Forwarded to the active state; a state without a handler ignores it.
            currentState.SendMessage("ShipHited", SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public void ShipFired(Vector3 pos) {
        if (currentState) {
            currentState.SendMessage("ShipFired", pos, SendMessageOptions.DontRequireReceiver);
        }
    }
}
