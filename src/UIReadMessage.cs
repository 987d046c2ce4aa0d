/*
 * Types the MSG text into the child Text one character at a time, then shows it whole and
 * activates difficulty if it is set. Calling startread while typing is in progress restarts it
 * from the beginning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIReadMessage : MonoBehaviour {
	Text infotext;
	bool isReading;
    string msg;
    public string MSG
    {
        get { return msg; }
        set { msg = value; }
    }
    public GameObject difficulty;
	// Use this for initialization
	void Awake () {
		infotext = GetComponentInChildren<Text>();
	}

	public void startread()
	{
		if (!isReading)
		{
			StartCoroutine(Readmsg());
			isReading = true;
		}
		else
		{
            StopAllCoroutines();
            StartCoroutine(Readmsg());
        }
	}
	
	public IEnumerator Readmsg()
	{
		int i = 0;
		float readspeed = 0.015f;
        if (ChangeLanguage.isOnClickBtn_Chinese)
        {
            readspeed = 0.03f;
        }
        int length = msg.Length;
		while( i < length)
		{
			// Remove(i) keeps the first i characters, so "abc" shows "", "a", "ab" and then the
			// full text, with one step every 0.015 s, or every 0.03 s in Chinese.
			infotext.text = msg.Remove( i);
			i ++;
			yield return new WaitForSeconds( readspeed);
		}
        infotext.text = msg;
        if (difficulty != null)
        {
            difficulty.SetActive(true);
        }
		isReading = false;
	}
}
