/*
 * Event-dispatching base that holds the title and message text for popups.
 */
using UnityEngine;

public class WP8PopupBase : UnionAssets.FLE.EventDispatcher {

    public string title;
    public string message;
}
