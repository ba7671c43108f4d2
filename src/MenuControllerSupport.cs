using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Drives a menu from a gamepad: Action1 submits the highlighted item, Action2 submits the back
/// button, and the sticks or D-pad move the highlight.
/// </summary>
public class MenuControllerSupport : MonoBehaviour {

    /// <summary>
    /// Degrees; an item counts as lying in the pushed direction only if its bearing is within this
    /// angle.
    /// </summary>
    const float maxAngleDiff = 30;
    const float inputThreshold = 0.1f;

    // Data
    public MenuSelectionItem firstMenuItem;
    public MenuSelectionItem backButton;

    // State
    MenuSelectionItem selectedMenuItem;
    /// <summary>
    /// True while a direction is held, so one push moves the highlight one step instead of one step
    /// per frame.
    /// </summary>
    bool isPressed = false;
	
    void OnEnable() {
        MenuSelectionItem[] items = GetComponentsInChildren<MenuSelectionItem>();
        foreach (MenuSelectionItem i in items) {
            i.UnHighlight();
        }
        // The highlight only appears when a controller is attached, so touch users never see one.
        if (InControl.InputManager.ActiveDevice.IsAttached && firstMenuItem != null){
            selectedMenuItem = firstMenuItem;
            selectedMenuItem.Highlight();
        }
    }

    void ProcessControllerInput(){
        InControl.InputDevice device = InControl.InputManager.ActiveDevice;
        if (device.Action1.WasPressed){
            // This treats action1 like a submit button (for counterparts). 
            if (selectedMenuItem != null){
                PointerEventData data = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(selectedMenuItem.gameObject, data, ExecuteEvents.submitHandler);
                // After submitting, the highlight jumps to the counterpart, if one is set.
                if (selectedMenuItem.counterpart != null){
                    selectedMenuItem.UnHighlight();
                    selectedMenuItem = selectedMenuItem.counterpart;
                    selectedMenuItem.Highlight();
                }
            }
        } else if (device.Action2.WasPressed){
            if (backButton != null){
                PointerEventData data = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(backButton.gameObject, data, ExecuteEvents.submitHandler);
            }
        }
        Vector2 vec;
        // Both sticks and a half-weighted D-pad are summed, so any of them can navigate. A full
        // D-pad press, 0.5, still clears the 0.1 threshold.
        vec = device.LeftStick.Vector + device.RightStick.Vector + device.DPad.Vector * 0.5f;
        // Both axes below the threshold counts as released, which re-arms navigation.
        if (Mathf.Abs(vec.x) < inputThreshold && Mathf.Abs(vec.y) < inputThreshold){
            if (vec.magnitude != 0){
                Debug.Log(vec.x + ", " + vec.y);
            }
            isPressed = false;
            return;
        }
        
        // The selected item is always the last thing to accept an input, so check that first to ensure
        // that we don't override something like a slider's value
        if (selectedMenuItem != null && selectedMenuItem.ConsumeInput(vec)){
            return; // Reset menu navigation (i.e. we are done)
        }

        // Prevent inputs for too long, unless they were released
        if (device.LeftStick.WasReleased || device.RightStick.WasReleased || device.DPad.WasReleased){
            isPressed = false;
        }
        if (isPressed){
            return;
        }

        Interact(vec);

        isPressed = true;

    }

    void Interact(Vector2 dir){
        MenuSelectionItem[] items= GetComponentsInChildren<MenuSelectionItem>();
        if (items.Length == 0){
            return;
        }
        // With nothing selected, the first push only picks a starting item and does not move.
        if (selectedMenuItem == null){ // Defaults to first element if defined
            if (firstMenuItem != null){
                selectedMenuItem = firstMenuItem;
            } else {
                // If the first element isn't defined, fall back to the first item found
                selectedMenuItem = items[0];
            }
        }
        else {
            MenuSelectionItem hintItem = null;

            List<MenuSelectionItem> hints;
            // The dominant axis decides the direction; a tie goes to vertical.
            if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y)) {
                // compare x fields
                if (dir.x < 0){
                    hints = selectedMenuItem.leftHints;
                } else {
                    hints = selectedMenuItem.rightHints;
                }
            } else {
                // compare y fields
                if (dir.y < 0){
                    hints = selectedMenuItem.bottomHints;
                } else {
                    hints = selectedMenuItem.topHints;
                }
            }

            if (hints != null){
                foreach (MenuSelectionItem i in hints){
                    // The first active hint is taken, so hint order sets the priority.
                    if (i.isActiveAndEnabled){
                        hintItem = i;
                        break; // we just want the first valid item
                    } 
                }
            }

            MenuSelectionItem closestItem = null;
            if (hintItem != null) { // if one has a direction hint, use that
                closestItem = hintItem;
            } else { // otherwise, sort by distance and direction away from the selected Item
                Vector2 curPos = selectedMenuItem.transform.position;
                // Items further than 1000 units away are never picked by the search.
                float minDistance = 1000;
                foreach (MenuSelectionItem i in items){
                    if (i == selectedMenuItem || !i.isActiveAndEnabled){ // comparing with self not allowed!
                        continue;
                    }
                    Vector2 itemRelDistance = new Vector2(i.transform.position.x, i.transform.position.y) - curPos;
                    float angleDiff = Mathf.Abs(Vector2.Angle(dir, itemRelDistance));
                    if (angleDiff < maxAngleDiff){
                        if (itemRelDistance.magnitude < minDistance){
                            closestItem = i;
                            minDistance = itemRelDistance.magnitude;
                        }
                    }
                }
            }
            // With no candidate in that direction, the selection stays where it is.
            if (closestItem != null){
                selectedMenuItem = closestItem;
            }
        }
        foreach (MenuSelectionItem i in items){
            if (i == selectedMenuItem){
                i.Highlight();
            } else {
                i.UnHighlight();
            }
        }
    }

	// Update is called once per frame
	void Update () {
        ProcessControllerInput();
	}
}
