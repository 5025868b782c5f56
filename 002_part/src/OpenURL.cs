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
	/// Opens and_url whatever the platform.
	/// </summary>
	public void loadurl()
	{
		Application.OpenURL(and_url);
	}
}
