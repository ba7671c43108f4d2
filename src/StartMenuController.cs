/*
 * Runs the title screen and its recording menu through RecordingManager. Run resets the menu to
 * its collapsed state. OpenEPMenu toggles it open or closed and plays the matching animation.
 * UpdateRecordingUI runs when the menu opens and on every SettingsChanged event, and sets the face
 * cam and recording button pairs from support and enabled state. Disable animates the title out,
 * then deactivates it. The static DismissOverlay lets other code press the stored dismiss button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class StartMenuController : MonoBehaviour {

	public GameObject cameraButton;
	public GameObject socialVideosButton;
	public GameObject recordingButton;
	public GameObject recordingOffButton;
	public GameObject faceCamButton;
	public GameObject faceCamOffButton;
	public Animation anim;
	public Animation everyplayAnim;
	public GameObject dismissButton;

	/// <summary>
	/// It is static so DismissOverlay works without an instance; the first Start that finds it
	/// unset fills it.
	/// </summary>
	private static GameObject db;

	private bool doneInitialTitle = false;

	private bool epMenuOpen = false;

	private void Awake () {
		// Subscribed in Awake and removed in OnDestroy, so settings changes are seen for the whole
		// life of this object.
		RecordingManager.Instance.SettingsChanged += UpdateRecordingUI;
	}

	private void OnDestroy () {
		// Skips unsubscribing when RecordingManager.Instance is already null.
		if (RecordingManager.Instance != null)
			RecordingManager.Instance.SettingsChanged -= UpdateRecordingUI;
	}
	
	// Use this for initialization
	void Start () {
        if ( !db ) 
                db = dismissButton;
	}

	void UpdateRecordingUI()
	{
		// When unsupported, the whole camera UI is hidden and the per-feature buttons are left
		// untouched.
		if (!RecordingManager.Instance.IsEveryplaySupported())
		{
            everyplayAnim.gameObject.SetActive(false);
			cameraButton.SetActive(false);
			return;
		}
		cameraButton.SetActive(true);
		// With the menu closed, only the camera button is updated; the feature buttons keep
		// whatever Run or an earlier update set.
		if (!epMenuOpen)
			return;
		socialVideosButton.SetActive(true);
		// Each pair follows the same rule: unsupported hides both buttons, enabled shows the on
		// button, otherwise the off button is shown.
		if (!RecordingManager.Instance.IsFaceCamSupported())
		{
			faceCamButton.SetActive(false);
			faceCamOffButton.SetActive(false);
		}
		else if (RecordingManager.Instance.IsFaceCamEnabled())
		{
			faceCamButton.SetActive(true);
			faceCamOffButton.SetActive(false);
		}
		else
		{
			faceCamButton.SetActive(false);
			faceCamOffButton.SetActive(true);
		}

		if (!RecordingManager.Instance.IsRecordingSupported())
		{
			recordingButton.SetActive(false);
			recordingOffButton.SetActive(false);
		}
		else if (RecordingManager.Instance.IsRecordingEnabled())
		{
			recordingButton.SetActive(true);
			recordingOffButton.SetActive(false);
		}
		else
		{
			recordingButton.SetActive(false);
			recordingOffButton.SetActive(true);
		}


	}

	public void ToggleRecordingButton()
	{
		RecordingManager.Instance.ToggleRecording();
	}
	public void ToggleFaceCamButton()
	{
		RecordingManager.Instance.ToggleFaceCam();
	}
	public void OpenEPMenu()
	{
		if (!epMenuOpen)
		{
			epMenuOpen = true;
			// The buttons are refreshed before the in-animation plays, so the menu opens showing
			// current state.
			UpdateRecordingUI();
            everyplayAnim.Play("everyPlayuiIn");
		}
		else
		{
			epMenuOpen = false;
            everyplayAnim.Play("everyPlayuiOut");
		}

	}

	// Update is called once per frame
	void Update () {
	}

	public void Run() {
        
        // Run hides every feature button; they reappear only through OpenEPMenu.
        if ( !RecordingManager.Instance.IsEveryplaySupported() ) {
            everyplayAnim.gameObject.SetActive ( false );
            cameraButton.SetActive ( false );
        }
        else {
            cameraButton.SetActive ( true );
            socialVideosButton.SetActive ( false );
            recordingButton.SetActive ( false );
            recordingOffButton.SetActive ( false );
            faceCamButton.SetActive ( false );
            faceCamOffButton.SetActive ( false );
            everyplayAnim.gameObject.SetActive ( true );
        }
        // Reset here so the next OpenEPMenu call opens the menu.
        epMenuOpen = false;
	}

	public void RunWithIntro() {
		anim.Play("TitleIn");
		doneInitialTitle = true;
		Run();

		// The "Play" scene load starts right after TitleIn begins, without waiting for it to
		// finish.
		Application.LoadLevel("Play");
	}

	public void Dismiss() {
		Disable();
	}

	public void Disable() {
		anim.Play("TitleOut");
		StartCoroutine(SetInactiveTimed());
	}

	IEnumerator SetInactiveTimed() {
		// Deactivation waits 0.26 seconds after TitleOut starts.
		yield return new WaitForSeconds(0.26f);
		gameObject.SetActive(false);
	}

	public static void DismissOverlay () {

        // Does nothing until some Start has stored a dismiss button.
        if ( !db ) return;

        Debug.Log ( "dismiss" );
        PointerEventData pointer = new PointerEventData ( EventSystem.current );
        // Sends a submit event to the stored button, which runs its submit handler as if the
        // button had been pressed.
        ExecuteEvents.Execute ( db, pointer, ExecuteEvents.submitHandler );
	}
}
