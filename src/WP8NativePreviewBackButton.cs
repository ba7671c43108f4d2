/*
 * Draws a green Back button at the top right on every scene except the one it started in, and
 * reloads that scene when pressed.
 */
using UnityEngine;

public class WP8NativePreviewBackButton : WPNFeaturePreview {

    string initalSceneName = "scene";

    public static WP8NativePreviewBackButton Create() {
        return new GameObject("BackButton").AddComponent<WP8NativePreviewBackButton>();
    }
    //------------------------------------------
    // INITIALIZE
    //------------------------------------------

    void Awake() {
        // Keeps the button across scene loads; the starting scene's name is captured only once,
        // here.
        DontDestroyOnLoad(gameObject);
        initalSceneName = Application.loadedLevelName;
    }
    //------------------------------------------
    // GUI
    //------------------------------------------

    void OnGUI() {

        float w = 120f;
      
        // With w = 120 the button is at x = width - 144, y = 24, and is 120 by 48.
        float x = Screen.width - w*1.2f;
        float   y = w*0f + w*0.2f;


        if (Application.loadedLevelName.Equals(initalSceneName) == false) {

            Color c = GUI.color;

            GUI.color = Color.green;
            if (GUI.Button(new Rect(x, y, w, w*0.4f), "Back")) {
                Application.LoadLevel(initalSceneName);

            }

            GUI.color = c;
        }
    }
}
