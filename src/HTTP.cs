/*
 * Sends a GET request to url when the component starts, then logs the result once it completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HTTP : MonoBehaviour
{
    public string url = "http://203.0.113.113/game/index.php/Home/Game/storage";

    IEnumerator Start()
    {
        WWW getData = new WWW(url);
        yield return getData;

        // On success error is null, so the response text is logged; on failure only the error is
        // logged.
        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
        }
    }

    IEnumerator SendPost(string _url, WWWForm _wForm)
    {
        WWW getData = new WWW(_url,_wForm); 
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
        }
    }
}
