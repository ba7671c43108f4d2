/*
 * Opens the default mail client with a feedback subject naming appName and an empty body.
 */
using UnityEngine;

public class SendEmailToSupport : MonoBehaviour {
	
	public string appName = "appName";
	
	
	public void SendEmail()
	{
		string email = "support@studio.example";
		string subject = MyEscapeURL("Feedback on "+ appName);
		string body = MyEscapeURL("");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }
	
	
	string MyEscapeURL (string url)
	{
		// EscapeURL writes spaces as '+', so this turns "Feedback on X" into "Feedback%20on%20X"
		// for the mailto link.
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
