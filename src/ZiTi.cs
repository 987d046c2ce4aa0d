/*
 * At start, sets this object's Text font size from the screen height and makes the text bold.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZiTi : MonoBehaviour {

	void Start () {
        gameObject.GetComponent<Text>().fontSize = Screen.height * 0;
        gameObject.GetComponent<Text>().fontStyle = FontStyle.Bold;
	}
}
