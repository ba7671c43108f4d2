/*
 * Persistent singleton that holds recording settings, runs queued operations on the main thread
 * from Update, and shares the death-camera image. Instance finds the scene object lazily.
 * ShareScreenshot copies the DeathCamera render texture into a Texture2D and passes it, with a
 * fixed message, to the share call for the requested type. Its recording and face-cam support
 * queries all return false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class RecordingManager : MonoBehaviour
{
	private delegate void MainQueueDelegate();//handles calls from non-main threads uses push and update
	/// <summary>
	/// Filled by PushToMainQueue and emptied each frame by Update. The list is created in Start, so
	/// a push before Start has no list to add to.
	/// </summary>
	private List<MainQueueDelegate> mainQueue;
	public delegate void SettingsChangedDelegate();
	public SettingsChangedDelegate SettingsChanged;
	
	private bool hasNewRecording;
	private bool deviceCanRecord;
	private bool enableRecording = true;
	private bool enableFaceCam;
	private int lastScore;
	private DeathState lastDeath;
	
	private static RecordingManager _instance;
	
	public static RecordingManager Instance
	{
		get
		{
			if(_instance == null)
			{
				// The search runs only while the cached reference is null; later calls reuse the
				// component found.
				_instance = (RecordingManager) FindObjectOfType(typeof(RecordingManager));
			}
			return _instance;
		}
	}
	
	
	void Start () {
		// Keeps the manager and its queue alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
		mainQueue = new List<MainQueueDelegate>();
	}
	
	void OnDestroy()
	{
	}
	
	private void PushToMainQueue(MainQueueDelegate operation)
	{
		// Null operations are dropped, so Update never invokes a null delegate.
		if(operation != null)
		{
			mainQueue.Add(operation);	
		}
	}
	
	public bool IsEveryplaySupported()
	{
		return false;
	}
	public bool IsFaceCamSupported()
    {
		return false;
	}
	public bool IsRecordingSupported()
    {
		return false;
	}
	public void ToggleFaceCam()
	{

	}
	private void RequestFaceCamPermission()
	{
		
	}
	
	public bool IsFaceCamEnabled()
	{
		return enableFaceCam;
	}
	public void ToggleRecording()
	{

	}
	
	public bool IsRecordingEnabled()
	{
		return enableRecording;
	}
	
	public void StartFaceCam()
    {

	}
	
	private void startFaceCam()
    {

    }
	
	public void StopFaceCam()
    {

    }
	
	private void stopFaceCam()
    {

	}
	
	public void StartRecording()
	{
		
	}
	
	private void startRecording()
	{
		
	}
	
	void Update() {
		if(mainQueue.Count > 0)
		{
			// Runs queued operations in push order, then clears them all. An operation that pushes
			// another while this loop runs would change the list mid-enumeration and throw.
			foreach(MainQueueDelegate del in mainQueue)
			{
				del();	
			}
			mainQueue.Clear();
		}
	}
	
	public void PauseRecording()
	{
	}
	
	void pauseRecording()
	{
	}
	
	public void ResumeRecording()
	{
	}
	
	void resumeRecording()
	{
	}
	
	public void StopRecording(int sessionScore, DeathState howDied)
	{
	}
	
	void stopRecording()
	{
	}
	
	public bool HasNewRecording()
	{
		return hasNewRecording;
	}
	
	public void TakeScreenshot(DeathCamera cam)
	{
		// The capture itself is left to the given camera.
		cam.TakeScreenshot();
	}

	public void ShareScreenshot(ShareType shareType = ShareType.GENERAL)
	{					
		Camera cam = DeathCamera.Instance.camera;
		RenderTexture target = cam.targetTexture;
		// Without a render target there is nothing to read, so it logs and shares nothing.
		if (target == null)
		{
			Debug.Log("DeathCamera: target is null!");
			return;
		}

		Texture2D texture = new Texture2D(target.width, target.height, TextureFormat.ARGB32, true);
		Rect srcRect = new Rect(0, 0, target.width, target.height);

		// ReadPixels copies from the active render texture, so the camera's target is made active
		// only for the read and reset afterward; Apply uploads the copied pixels to the texture.
		RenderTexture.active = cam.targetTexture;
		texture.ReadPixels(srcRect, 0, 0, true);
		texture.Apply();
		RenderTexture.active = null;
            
		// The same message body with this store link is sent for each share type; types other than
		// the three handled send nothing.
		string androidUrl = "https://play.google.com/store/apps/details?id=com.garsarel.jurassichopper";

		if(shareType == ShareType.GENERAL)	
		{
			UM_ShareUtility.ShareMedia("Jurassic Hopper", "I just died in 'Jurassic Hopper!'" 
			                                        + System.Environment.NewLine  
				                                    + "#JurassicHopper"
				                                    + System.Environment.NewLine
				                                    + androidUrl
				                                    , texture);
		}
		else if(shareType == ShareType.FACEBOOK)
		{
			UM_ShareUtility.FacebookShare("I just died in 'Jurassic Hopper!'" 
				                                    + System.Environment.NewLine  
				                                    + "#JurassicHopper"
				                                    + System.Environment.NewLine
				                                    + androidUrl
				                                    , texture);
		}
		else if(shareType == ShareType.TWITTER)
		{
			UM_ShareUtility.TwitterShare("I just died in 'Jurassic Hopper!'" 
				                                    + System.Environment.NewLine  
				                                    + "#JurassicHopper"
				                                   	+ System.Environment.NewLine
				                                    + androidUrl
				                                    , texture);
		}
	}
}
