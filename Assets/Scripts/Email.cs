/*
 * Opens the mail client with a prefilled mailto link; subject and body are URL-escaped, with
 * spaces turned into %20 rather than '+'.
 */
using UnityEngine;

public class Email : MonoBehaviour {

	public void SendEmail(){
		string email = "support@studio.example";
		string subject = MyEscapeURL("Hungry Eaters Feedback");
		string body = MyEscapeURL("Hi,");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	string MyEscapeURL (string url) {
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
