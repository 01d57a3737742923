using UnityEngine;

public class ControllerFail : GuiControllerState {
    public Texture slideBackground;
    private Vector2 scrollPosition;
    public Texture actor;

    protected override void Start() {
        base.Start();
        // Puts game time back to normal speed when the failure screen starts, so time-scaled
        // updates run while it is shown.
        Time.timeScale = 1;
    }

    protected override void OnDisable() {
        // Normal speed is restored again on leaving, before the base class cleanup runs.
        Time.timeScale = 1;        
        base.OnDisable();
    }
    
    protected override void normalGui(Rect bounds) {
        // Backdrop strip spans the full width of the bounds and is 160 pixels tall; the 128-pixel
        // portrait is placed inside a 10-pixel inset.
        GUI.DrawTexture(GUIHelper.Resize(bounds, 0, 1, bounds.width, 160), slideBackground);
        GUI.DrawTexture(GUIHelper.Resize(GUIHelper.Inset(bounds, 10), 0, 1, 128, 128), actor);
        GUILayout.BeginArea(GUIHelper.Resize(bounds, 1, 1, bounds.width - 150, 120));
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        GUILayout.Label("You died...", "questLabel");
        GUILayout.EndScrollView();
        GUILayout.EndArea();
        if (GUI.Button(GUIHelper.Resize(bounds, 1, 1, 200, 200), textureYes)) {
            PlayTap();
            // Restarts by loading scene index 1 from the build settings.
            Application.LoadLevel(1);
        }
    }
}
