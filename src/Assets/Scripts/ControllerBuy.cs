/*
 * Shows a shipyard screen for buying ships at the current port. Start takes the port's ship list
 * and moves oper's point and look to the first ship. Compose draws one of four screens, depending
 * on selectedShip: browsing, a level block, a purchase confirmation, or a full-game notice.
 * Confirming calls Controller.NewShip and returns to the Shipyard state.
 */
using UnityEngine;

public class ControllerBuy : GuiControllerState {
    private Ship selectedShip;
    public Texture wallpaper;
    public Texture textureExit;
    public Texture textureBuy;
    public Texture textureNext;
    public Texture texturePrev;
    /// <summary>
    /// Index into ships; the prev and next buttons keep it between 0 and ships.Length - 1.
    /// </summary>
    private int currentShip;
    private ShipFake[] ships;

    protected override void Start() {
        base.Start();
        ships = port.ships;
        setCurrentShip(0);
    }
    
    protected override void OnDisable() {
        base.OnDisable();
    }

    protected override void Compose(Rect bounds) {
        GUI.Label(GUIHelper.Resize(GUIHelper.Inset(bounds, 10), 0, 0, 200, 80), string.Format("$ {0}", controller.moneys), "labelTitle");
        // Nothing but the money label is drawn if the index is out of range, for example when the
        // port has no ships.
        if (currentShip >= 0 && currentShip < ships.Length) {
            Ship visibleShip = ships[currentShip].shipSource;
            
            // A null selectedShip means browsing; choosing Buy sets it and moves on to one of the
            // confirmation screens below.
            if (selectedShip == null) {
                GUI.DrawTexture(GUIHelper.Resize(bounds, 1, 0, 401, 482), wallpaper);
                GUI.Label(GUIHelper.Resize(bounds, 1, 0, 360, 100), visibleShip.title, "labelTitle");
                Rect rect = new Rect(bounds.xMax - 320, 100, 320, 300);
                // Speed is shown multiplied by 4 as knots, the required level is shown plus one,
                // and the price is already reduced by Charisma.
                GUI.Label(rect, string.Format("Armor:\t {0:#,##0}\nSpeed:\t {1:#,##0} Knots\nCapacity:\t {2:#,##0}\nCannons:\t {3:#,##0}\nPower:\t {4:#,##0}\nRequired level:\t{5}\nPrice:\t {6:#,##0}$",
                    visibleShip.life, 
                    visibleShip.speed * 4,
                    visibleShip.cargoCapacity,
                    visibleShip.cannonCount,
                    visibleShip.cannonDamage,
                    visibleShip.requiredLevel + 1,
                    controller.GetShipPrice(visibleShip)
                ));
                float textureSize = 200;
                // The button is drawn only after the index check passes, so the first ship has no
                // Prev button and the last has no Next.
                if (currentShip > 0 && GUI.Button(new Rect(0, bounds.yMax - textureSize, textureSize, textureSize), texturePrev)) {
                    setCurrentShip(currentShip - 1);
                    PlayTap();
                }
                if (currentShip < ships.Length - 1 && GUI.Button(new Rect(300, bounds.yMax - textureSize, textureSize, textureSize), textureNext)) {
                    setCurrentShip(currentShip + 1);
                    PlayTap();
                }
                if (GUI.Button(new Rect(bounds.xMax - textureSize, bounds.yMax - textureSize, textureSize, textureSize), textureExit)) {
                    PlayTap();
                    exit();
                }
                if (Input.GetKey(KeyCode.Escape)) {
                    PlayTap();
                    exit();
                }
                // The Buy button appears only when the player can afford the discounted price.
                if (controller.moneys >= controller.GetShipPrice(visibleShip) && GUI.Button(new Rect(bounds.xMax - textureSize * 2, bounds.yMax - textureSize, textureSize, textureSize), textureBuy)) {
                    selectedShip = visibleShip;
                    PlayTap();
                }
            } else if (selectedShip.requiredLevel > controller.level) {
                GUI.DrawTexture(bounds, textureQuest);
                string message = "You can not control this ship, yet...";
                GUI.Label(new Rect(100, 100, bounds.xMax - 200, bounds.yMax - 350), message, "LabelTitle");
                float size = 200;
                if (GUI.Button(new Rect((bounds.xMax - size) / 2, bounds.yMax - size, size, size), textureYes)) {
                    PlayTap();
                    selectedShip = null;
                }
            } else if (!selectedShip.availableInFullGame || Game.IsFullVersion()) {
                GUI.DrawTexture(bounds, textureQuest);
                string message = string.Format("A you sure want to buy {0} for {1}$?", selectedShip.title, controller.GetShipPrice(selectedShip));
                GUI.Label(new Rect(100, 100, bounds.xMax - 200, bounds.yMax - 350), message, "LabelTitle");
                float size = 200;
                if (GUI.Button(new Rect(200, bounds.yMax - size, size, size), textureYes)) {
                    PlayTap();
                    buyShip(selectedShip);
                }
                if (GUI.Button(new Rect(bounds.xMax - 200 - size, bounds.yMax - size, size, size), textureNo)) {
                    PlayTap();
                    selectedShip = null;
                }
            } else {
                GUI.DrawTexture(bounds, textureQuest);
                string message = string.Format("{0} is only available in the full game.", selectedShip.title);
                GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 200), message, "LabelTitle");
                float size = 200;
                if (GUI.Button(new Rect((bounds.xMax - size) / 2, bounds.yMax - size, size, size), textureYes)) {
                    PlayTap();
                    selectedShip = null;
                }
                if (Input.GetKey(KeyCode.Escape)) {
                    PlayTap();
                    selectedShip = null;
                }
            }
        }
    }

    private void setCurrentShip(int value) {
        currentShip = value;
        Transform selectedTransform = ships[currentShip].transform;
        // Places oper's point 5 units ahead of the ship, 3 to its left and 2 up, and its look 2
        // units to the left and 1 up.
        oper.point = selectedTransform.position + selectedTransform.forward * 5 - selectedTransform.right * 3 + new Vector3(0, 2, 0);
        oper.look = selectedTransform.position - selectedTransform.right * 2 + Vector3.up;
    }

    private void exit() {
        controller.SetState("Shipyard");
    }

    private void buyShip(Ship source) {
        // NewShip instantiates the prefab, subtracts the price and replaces the player's ship; the
        // screen then goes back to the Shipyard state.
        controller.NewShip(source);
        exit();
    }
}
