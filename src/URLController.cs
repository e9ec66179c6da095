/*
 * Passes a URL straight through to Unity's Application.OpenURL.
 */
using UnityEngine;


public class URLController
{
	
	public URLController(){
		
	}

    public static void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
