/*
 * Static shortcuts that show or hide the preloader through WP8PopUps.PopUp.
 */
using UnityEngine;

public class WP8NativeUtils  {

    public static void ShowPreloader() {
        WP8PopUps.PopUp.ShowPreLoader(100);
    }

    public static void HidePreloader() {
        WP8PopUps.PopUp.HidePreLoader();
    }
}
