/*
 * Puts a popup message component on a new GameObject; when the popup calls back, it runs
 * OnComplete, dispatches "complete" and destroys itself.
 */
using UnityEngine;

public class WP8Message : WP8PopupBase {

    /// <summary>
    /// Starts as an empty action so the callback never invokes null.
    /// </summary>
    public System.Action OnComplete = () => {    };
    static System.Action rr;

    public WP8Message () {}
    public static WP8Message Create(string title, string message) {
        WP8Message dialog =  new GameObject ("WP8Message").AddComponent<WP8Message>();
      
        dialog.title = title;
        dialog.message = message;
        dialog.init ();


        return dialog;
    }

    


    public void init() {
    
    }

    public void onPopUpCallBack() {
        OnComplete();
        dispatch("complete");
        Object.Destroy (gameObject);
    }

    
}
