using UnityEngine;

public class ControllerHelp : GuiControllerState {
    public Texture[] images;
    public string[] infos;
    public Texture textureExit;
    /// <summary>
    /// Scroll area recorded during the GUI pass so Update can apply scroll input to the same
    /// region; it stays empty until the first GUI pass.
    /// </summary>
    private Rect scrollRect;
    private Vector2 scrollPosition;
    
    protected override void Update() {
        base.Update();
        // scrollPosition is passed by ref so the helper can write the new offset back before the
        // next GUI pass reads it.
        updateScrollPosition(scrollRect, ref scrollPosition);
    }
    
    protected override void normalGui(Rect bounds) {
        base.normalGui(bounds);
        GUI.DrawTexture(bounds, textureQuest);
        // Must match the area rectangle opened below, or scroll input would be applied to a
        // different region than the one drawn.
        scrollRect = GUIHelper.Inset(bounds, 80, 100, 80, 80);
        GUILayout.BeginArea(GUIHelper.Inset(bounds, 80, 100, 80, 80));
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        // infos is indexed in parallel with images, so it needs at least as many entries as
        // images.
        for (int i = 0; i < images.Length; i++) {
            GUILayout.BeginHorizontal();
            GUILayout.Label(images[i], GUILayout.Width(150), GUILayout.Height(150));
            GUILayout.Space(20);
            GUILayout.Label(infos[i]);
            GUILayout.EndHorizontal();
        }
        GUILayout.EndScrollView();
        GUILayout.EndArea();
        // A 200-pixel square exit button, right-aligned to the bounds at a fixed height of 460.
        if (GUI.Button(new Rect(bounds.xMax - 200, 460, 200, 200), textureExit)) {
            PlayTap();
            controller.SetState("Port");
        }
        // Escape, which the Android back button also sends, leaves the same way as the exit
        // button.
        if (Input.GetKey(KeyCode.Escape)) {
            PlayTap();
            controller.SetState("Port");
        }
    }
}
