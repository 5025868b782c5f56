using UnityEngine;

public class OpenURL : MonoBehaviour {
	public string ios_url;
	public string wp8_url;
	public string and_url;
	public string else_url;

    
    public OpenURL()
    {
        ios_url = "URL";
        wp8_url = "URL";
        and_url = "URL";
        else_url = "URL";
    }

  
	/// <summary>
	/// Opens the url of the platform the game was built for.
	/// </summary>
	public void loadurl()
	{
#if UNITY_IOS
		Application.OpenURL(ios_url);
#elif UNITY_WP8
		Application.OpenURL(wp8_url);
#elif UNITY_ANDROID
		Application.OpenURL(and_url);
#else
		Application.OpenURL(else_url);
#endif
	}
}
